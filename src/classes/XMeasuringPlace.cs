using System.Collections.Generic;
using System.Windows.Documents;

namespace evrario.classes
{
    /// <summary>
    /// Common data of one measuring place; Id is set after loading and is used as the key in button
    /// Tags.
    /// </summary>
    class XMeasuringPlace
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Work { get; set; }
        public string Subdivision { get; set; }
        public string Workplace { get; set; }
        public string Date { get; set; }
        public string Duration { get; set; }

        public string ConcentrationMax { get; set; }
        public string ConcentrationAvg { get; set; }

        public string ProductionControlProtocol { get; set; }
        public string TemperatureViolation { get; set; }

        public XMeasurementConditions MeasurementConditions { get; set; }

        public List<XMeasuringToolReference> MeasuringTools;

        public List<XWorker> Workers;
    }
}
