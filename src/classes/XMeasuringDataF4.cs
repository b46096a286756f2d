/*
 * Loads one measurement record: it first reads the base measuring-place data and then its own
 * fields from child elements. isMSData records whether any measuring-system detail was present.
 */
using System;
using System.Xml.Linq;

namespace evrario.classes
{
    class XMeasuringDataF4 : XMeasuringPlace
    {
        /// <summary>
        /// A record counts as measuring-system data only if load later finds one of the three
        /// related elements.
        /// </summary>
        public XMeasuringDataF4()
        {
            isMSData = false;
        }

        public String DateTime { get; set; }
        public String Value { get; set; }
        public String ValueMax { get; set; }
        public String MeasurementDuration { get; set; }
        public String FactorSource { get; set; }
        public Boolean isMSData { get; set; }
        public String MeasuringSystemConfiguration { get; set; }
        public String MeteorologicalConditions { get; set; }
        public String MicrophonePosition { get; set; }
        /// <summary>
        /// Calls the base load on the same element first, then reads its own children. Unknown
        /// names are ignored, and a repeated name overwrites the earlier value. Fields with no
        /// element stay null.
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
                    case "DateTime":
                        DateTime = elt.Value;
                        break;
                    case "Value":
                        Value = elt.Value;
                        break;
                    case "ValueMax":
                        ValueMax = elt.Value;
                        break;
                    case "MeasurementDuration":
                        MeasurementDuration = elt.Value;
                        break;
                    case "MeasuringSystemConfiguration":
                        MeasuringSystemConfiguration = elt.Value;
                        // Any one of MeasuringSystemConfiguration, MeteorologicalConditions or
                        // MicrophonePosition is enough to set the flag. The flag is never cleared
                        // again during the loop.
                        isMSData = true;
                        break;
                    case "MeteorologicalConditions":
                        MeteorologicalConditions = elt.Value;
                        isMSData = true;
                        break;
                    case "MicrophonePosition":
                        MicrophonePosition = elt.Value;
                        isMSData = true;
                        break;
                }
            }
            
        }
    }
}
