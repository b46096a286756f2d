/*
 * Holds one chemical agent read from an XML element: its code, maximum and average concentrations,
 * norm values, working conditions, normative acts and measuring places. The constructor fills in
 * "-" to mean "no value", and XFactor1 checks for it before appending an average after a slash.
 * load then overwrites only the fields whose child elements are present.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace evrario.classes
{
    class XChemicalAgent
    {
        public XChemicalAgent()
        {
            NormativeActs = new List<string>();


            ConcentrationMax = "-";
            ConcentrationAvg = "-";
            NormValueMax = "-";
            NormValueAvg = "-";
            type = "ChemicalAgent";
        }

        /// <summary>
        /// Stays null until load runs, so code that walks it, such as the numbering of measuring
        /// places in XFactor1, needs load to run first.
        /// </summary>
        public List<XMeasuringPlaceF1> MeasuringPlaces;

        public string Kod { get; set; }
        public string type { get; set; }

        public string ConcentrationMax { get; set; }
        public string ConcentrationAvg { get; set; }
        public string NormValueMax { get; set; }
        public string NormValueAvg { get; set; }

        public string WorkingConditions { get; set; }

        public List<string> NormativeActs { get; set; }

        public void load(XElement elt_com,string node)
        {
            // Set before the loop so that the "NormValue" case can already tell an Enzyme from the
            // other agent kinds.
            type = node;

            MeasuringPlaces = new List<XMeasuringPlaceF1>();
            
            foreach (XElement elt in elt_com.Elements())
            {
                string elt_name = elt.Name.ToString();

                switch (elt_name)
                {
                    case "Kod":
                        Kod = elt.Value;
                        break;
                    case "ConcentrationMax":
                        ConcentrationMax = util.get_sign(elt) + elt.Value;
                        break;
                    case "ConcentrationAvg":
                        ConcentrationAvg = util.get_sign(elt) + elt.Value;
                        break;                        
                    case "NormValueMax":
                        NormValueMax = elt.Value;
                        break;
                    case "NormValueAvg":
                        NormValueAvg = elt.Value;
                        break;
                    case "NormValue":
                        // A single NormValue counts as the maximum for an Enzyme and as the
                        // average for any other element name. So, with no NormValueMax given, an
                        // Enzyme shows the value alone while other agents show "-/value".
                        if (type == "Enzyme")
                        {
                            NormValueMax = elt.Value;
                            break;
                        }
                        else
                        {
                            NormValueAvg = elt.Value;
                            break;
                        }
                    case "WorkingConditions":
                        WorkingConditions = elt.Value;
                        break;
                    case "NormativeAct":
                        // Acts accumulate on the list made by the constructor; child names not
                        // listed in the switch fall through and are ignored.
                        NormativeActs.Add(elt.Value);
                        break;
                    case "MeasuringPlace":
                        XMeasuringPlaceF1 mp = new XMeasuringPlaceF1();
                        // The place joins the list before it parses its own element.
                        MeasuringPlaces.Add(mp);
                        mp.load(elt);
                        break;
                }
            }
        }
    }
}
