/*
 * Reads one measuring place of a chemical or aerosol factor from its XML element, with the
 * measurement conditions nested as their own object. Defaults set in the constructors survive for
 * every element absent from the file. A reader therefore sees "-" for missing concentrations and
 * conditions, "" for a missing protocol, and null for a missing name, date or duration.
 */
using System.Xml.Linq;

namespace evrario.classes
{
    /// <summary>
    /// Measuring place of a chemical agent or an aerosol. "-" marks a concentration or a
    /// condition absent from the file; the factor documents test for it.
    /// </summary>
    class XMeasuringPlaceF1 : XMeasuringPlace
    {
        public XMeasuringPlaceF1()
        {
            ConcentrationMax = "-";
            ConcentrationAvg = "-";
            ProductionControlProtocol = "";
            // Created here so that load can fill it in place; it is non-null even when the file
            // has no MeasurementConditions element.
            MeasurementConditions = new XMeasurementConditions();
        }

        public string Name { get; set; }
        public string Date { get; set; }
        public string Duration { get; set; }

        public string ConcentrationMax { get; set; }
        public string ConcentrationAvg { get; set; }

        public string ProductionControlProtocol { get; set; }

        public XMeasurementConditions MeasurementConditions { get; set; }

        /// <summary>
        /// Base fields come first, then each known child. Unknown children are ignored, and a
        /// repeated child overwrites the earlier value.
        /// </summary>
        public new void load(XElement elt_com)
        {
            base.load(elt_com);
            string name;
            foreach (XElement elt in elt_com.Elements())
            {
                name = elt.Name.ToString();
                switch (name)
                {
                    case "Name":
                        Name = elt.Value;
                        break;
                    case "Date":
                        Date = elt.Value;
                        break;
                    case "Duration":
                        Duration = elt.Value;
                        break;
                    case "ConcentrationMax":
                        // The value is prefixed with whatever util.get_sign returns for this
                        // element, so the stored text is that prefix followed by the element's
                        // text.
                        ConcentrationMax = util.get_sign(elt) + elt.Value;
                        break;
                    case "ConcentrationAvg":
                        ConcentrationAvg = util.get_sign(elt) + elt.Value;
                        break;
                    case "ProductionControlProtocol":
                        ProductionControlProtocol = elt.Value;
                        break;
                    case "MeasurementConditions":
                        // Loads into the existing object, so a repeated MeasurementConditions
                        // element only overwrites the fields it contains.
                        MeasurementConditions.load(elt);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Air temperature, pressure and humidity during the measurement, "-" when not given.
    /// </summary>
    class XMeasurementConditions
    {
        public XMeasurementConditions()
        {
            AirTemperature = "-";
            AtmospherePressure = "-";
            AirHumidity = "-";
        }

        public string AirTemperature { get; set; }
        public string AtmospherePressure { get; set; }
        public string AirHumidity { get; set; }

        /// <summary>
        /// Only fields whose child element is present change; the others keep "-". A repeated child
        /// overwrites the earlier value.
        /// </summary>
        public void load(XElement elt_com)
        {
            string name;
            foreach (XElement elt in elt_com.Elements())
            {
                name = elt.Name.ToString();
                switch (name)
                {
                    case "AirTemperature":
                        AirTemperature = elt.Value;
                        break;
                    case "AtmospherePressure":
                        AtmospherePressure = elt.Value;
                        break;
                    case "AirHumidity":
                        AirHumidity = elt.Value;
                        break;
                }
            }
        }
    }
}
