/*
 * Extends the base measuring place with name, date, time behaviour, value, duration and factor
 * source, all read as raw strings from child elements after the base data.
 */
using System;
using System.Xml.Linq;

namespace evrario.classes
{
    class XMeasuringPlaceF4:XMeasuringPlace
    {
        public String Name { get; set; }
        public String Date { get; set; }
        public String TimeBehavior { get; set; }
        public String Value { get; set; }
        public String Duration { get; set; }
        public String FactorSource { get; set; }
        /// <summary>
        /// Calls the base load on the same element first. Unknown children are ignored, a repeated
        /// child overwrites the earlier value, and a missing one leaves its property null.
        /// </summary>
        public void load(XElement elt_com)
        {
            base.load(elt_com);
            String elt_name;
            foreach (XElement elt in elt_com.Elements())
            {
                elt_name = elt.Name.ToString();
                switch (elt_name)
                {
                    case "Name":
                        Name = elt.Value;
                        break;
                    case "Date":
                        Date = elt.Value;
                        break;
                    case "TimeBehavior":
                        TimeBehavior = elt.Value;
                        break;
                    case "Value":
                        Value = elt.Value;
                        break;
                    case "Duration":
                        Duration = elt.Value;
                        break;
                    case "FactorSource":
                        FactorSource = elt.Value;
                        break;
                }
            }

        }
    }
}
