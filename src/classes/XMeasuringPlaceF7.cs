/*
 * Adds eight text fields to a measuring place and fills them from same-named child elements, after
 * the base class has read the same element.
 */
using System.Xml.Linq;

namespace evrario.classes
{
    class XMeasuringPlaceF7 : XMeasuringPlace
    {
        public string Name { get; set; }

        public string Date { get; set; }
        public string TimeBehavior { get; set; }

        public string ValueX { get; set; }

        public string ValueY { get; set; }

        public string ValueZ { get; set; }

        public string Duration { get; set; }

        public string FactorSource { get; set; }

        public void load(XElement elt_com)
        {
            base.load(elt_com);
            // Values are stored as raw text. Unknown children are ignored, a repeated child
            // overwrites the earlier value, and fields with no matching child stay null.
            foreach (XElement elt in elt_com.Elements())
            {
                string elt_name = elt.Name.ToString();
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
                    case "ValueX":
                        ValueX = elt.Value;
                        break;
                    case "ValueY":
                        ValueY = elt.Value;
                        break;
                    case "ValueZ":
                        ValueZ = elt.Value;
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
