/*
 * Builds a fixed set of fourteen factor objects, then passes each child of a conditions element to
 * every factor whose Name matches the child's name. Two special elements also create extra factor
 * objects: a high-pressure one, and for each of its children a diver or caisson one. Each is
 * filled by load_kut2 and given the Action "Просмотр". Every call of load_kuts appends such
 * objects again, so factors holds the constructor's fourteen followed by these in document order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Controls;

namespace evrario.classes
{
    class XConditions
    {
        public XConditions()
        {
            // XFactor1 to XFactor14 are added in this order, and their position in factors is the
            // order in which later loops visit them.
            factors = new List<XFactor>();
            factors.Add(new XFactor1());
            factors.Add(new XFactor2());
            factors.Add(new XFactor3());
            factors.Add(new XFactor4());
            factors.Add(new XFactor5());
            factors.Add(new XFactor6());
            factors.Add(new XFactor7());
            factors.Add(new XFactor8());
            factors.Add(new XFactor9());
            factors.Add(new XFactor10());
            factors.Add(new XFactor11());
            factors.Add(new XFactor12());
            factors.Add(new XFactor13());
            factors.Add(new XFactor14());
        }

        public List<XFactor> factors { get; set; }

        public void load_kuts(XElement elt_com)
        {
            foreach (XElement elt in elt_com.Elements())
            {
                string elt_name = elt.Name.ToString();

                if (elt_name == "AirGasHighPressureSpecificity")
                {
                    XFactor1102 high_pressure = new XFactor1102();
                    // The new factor is added here, before the loop over factors below starts, so
                    // it takes part in that loop without the list changing during enumeration.
                    factors.Add(high_pressure);
                    high_pressure.load_kut2(elt);
                    high_pressure.Action = "Просмотр";
                }

                if (elt_name == "DiverAndCaissonSpecificity")
                {
                    // Children other than DiverSpecificity and CaissonSpecificity are skipped.
                    foreach (XElement elt2 in elt.Elements())
                    {
                        string child_name = elt2.Name.ToString();

                        if (child_name == "DiverSpecificity")
                        {
                            // The constructor argument, 1 or 2, is the only thing that separates
                            // the diver object from the caisson one.
                            XFactor1096 diver = new XFactor1096(1);
                            factors.Add(diver);
                            diver.load_kut2(elt2);
                            diver.Action = "Просмотр";
                        }

                        if (child_name == "CaissonSpecificity")
                        {
                            XFactor1096 caisson = new XFactor1096(2);
                            factors.Add(caisson);
                            caisson.load_kut2(elt2);
                            caisson.Action = "Просмотр";
                        }
                    }
                }

                // New factor objects have their own Name; if it matches elt_name they also get
                // load_kut after load_kut2.
                foreach (XFactor factor in factors)
                {
                    // Several factors with the same Name each receive the element; an element that
                    // matches no Name is ignored.
                    if (elt_name == factor.Name)
                    {
                        factor.load_kut(elt);
                    }
                }

            }

        }
    }
}
