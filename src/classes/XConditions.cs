using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Controls;

namespace evrario.classes
{
    /// <summary>
    /// The fixed factors are always present, in this order; the special-work factors are added only
    /// when their elements appear.
    /// </summary>
    class XConditions
    {
        public XConditions()
        {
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

        /// <summary>
        /// Each child is matched by name against every factor, including those added earlier in
        /// this loop. A repeated special element adds another factor each time.
        /// </summary>
        public void load_kuts(XElement elt_com)
        {
            foreach (XElement elt in elt_com.Elements())
            {
                string sKod2 = elt.Name.ToString();

                if (sKod2 == "AirGasHighPressureSpecificity")
                {
                    XFactor1102 f17 = new XFactor1102();
                    factors.Add(f17);
                    f17.load_kut2(elt);
                    f17.Action = "Просмотр";
                }

                if (sKod2 == "DiverAndCaissonSpecificity")
                {
                    foreach (XElement elt2 in elt.Elements())
                    {
                        string sKod = elt2.Name.ToString();

                        if (sKod == "DiverSpecificity")
                        {
                            XFactor1096 f16d = new XFactor1096(1);
                            factors.Add(f16d);
                            f16d.load_kut2(elt2);
                            f16d.Action = "Просмотр";
                        }

                        if (sKod == "CaissonSpecificity")
                        {
                            XFactor1096 f16c = new XFactor1096(2);
                            factors.Add(f16c);
                            f16c.load_kut2(elt2);
                            f16c.Action = "Просмотр";
                        }
                    }
                }

                // New factor objects have their own Name; if it matches sKod2 they also get
                // load_kut after load_kut2.
                foreach (XFactor ff in factors)
                {
                    if (sKod2 == ff.Name)
                    {
                        ff.load_kut(elt);
                    }
                }

            }

        }
    }
}
