/*
 * Holds one microclimate parameter read from XML: its measured value, norm bounds,
 * working-conditions class, dose fields, normative acts, per-height measurements, and the
 * measuring tools and workers tied to it. load walks the child elements of one element and fills
 * members by element name, ignoring names it does not know. Workers and tools are matched by their
 * Id attribute against the organization and laboratories held in util.Attestation, and an element
 * whose lookup finds nothing adds nothing. GetMicroValue turns the per-height entries into one
 * display string, or falls back to Value.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace evrario.classes
{
    enum micro_params
    { 
        AirTemperature, 
        AirSpeed, 
        AirHumidity, 
        ThermalLoadIndex, 
        HeatRadiationIntensity
    };

    class XMicroParam
    {
        public List<XMeasuringTool> MeasuringTools { get; set; }
        public List<XWorker> Workers { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string NormValue { get; set; }
        public string NormValueMin { get; set; }
        public string NormValueMax { get; set; }
        public string WorkingConditions { get; set; }
        public List<string> NormativeActs { get; set; }
        public List<XMicroValue> MicroValues{ get; set; }

        public string DoseValue { get; set; }
        public string DoseNormValue { get; set; }
        public string DoseWorkingConditions { get; set; }

        /// <summary>
        /// Lists start empty so load can append without null checks, and NormValue defaults to "-"
        /// for parameters whose XML has no NormValue element; Value, NormValueMin, NormValueMax and
        /// WorkingConditions stay null until loaded.
        /// </summary>
        public XMicroParam(string name)
        {
            Name = name;
            NormativeActs = new List<string>();
            MicroValues = new List<XMicroValue>();
            MeasuringTools = new List<XMeasuringTool>();
            Workers = new List<XWorker>();
            DoseValue = "";
            DoseNormValue = "";
            DoseWorkingConditions = "";

            NormValue = "-";
        }

        /// <summary>
        /// Children are handled in document order: a repeated scalar element overwrites the earlier
        /// one, while repeated list elements append, so calling load twice doubles the list
        /// contents.
        /// </summary>
        public void load(XElement elt_com)
        {
            foreach( XElement elt in elt_com.Elements())
            {
                string n = elt.Name.ToString();
                switch(n)
                {
                    case "Value":
                        // The text of util.get_sign for this element is placed in front of the raw
                        // element text.
                        Value = util.get_sign(elt)
                            + elt.Value;
                        break;
                    case "NormValue":
                        NormValue = elt.Value ;
                        break;
                    case "NormValueMin":
                        NormValueMin = elt.Value; 
                        break;
                    case "NormValueMax":
                        NormValueMax = elt.Value;
                        break;
                    case "WorkingConditions":
                        WorkingConditions = elt.Value;
                        break;
                    case "NormativeAct":
                        NormativeActs.Add(elt.Value);
                        break;
                    // All four height element names feed the same MicroValues list, so their
                    // entries are kept together in document order.
                    case "AirTemperatureHeight":
                        AddMicroValue(elt);
                        break;
                    case "AirSpeedHeight":
                        AddMicroValue(elt);
                        break;
                    case "IndexValueHeight":
                        AddMicroValue(elt);
                        break;
                    case "HeatRadiationIntensityHeight":
                        AddMicroValue(elt);
                        break;
                    case "DoseValue":
                        DoseValue = elt.Value;
                        break;
                    case "DoseNormValue":
                        DoseNormValue = elt.Value;
                        break;
                    case "DoseWorkingConditions":
                        DoseWorkingConditions = elt.Value;
                        break;
                    case "WorkerForMeasurement":
                        // An element with no Id attribute, or with an Id that matches no worker,
                        // is skipped.
                        string worker_id = GetEltId(elt);
                        if (worker_id == null) break;
                        XWorker w = util.Attestation.AttestationOrganization.get_WorkerById(worker_id);
                        if (w == null) break;
                        Workers.Add(w);
                        break;
                    case "MeasuringTool":
                        string si_id = GetEltId(elt);
                        if (si_id != null)
                        {
                            // The organization's own laboratory is searched first, then each outer
                            // laboratory in order, and the first match wins.
                            XMeasuringTool tool = util.Attestation.AttestationOrganization.Laboratory.get_SIById(si_id);
                            if (tool == null)
                            {
                                foreach (XLaboratory l in util.Attestation.OuterLaboratories)
                                {
                                    tool = l.get_SIById(si_id);
                                    if (tool != null)
                                        break;
                                }
                            }
                            if ( tool != null)                            
                                MeasuringTools.Add(tool);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the value of the Id attribute, or null when the element has none.
        /// </summary>
        private string GetEltId(XElement elt)
        {
            string res = null;
            foreach (XAttribute att in elt.Attributes())
            {
                if (att.Name == "Id")
                {
                    res = att.Value;
                }
            }
            return res;
        }

        /// <summary>
        /// The entry is added before it is filled, so a height element lacking Height or Value
        /// children still yields an entry with that member null.
        /// </summary>
        private void AddMicroValue( XElement elt_com)
        {
            XMicroValue mv = new XMicroValue();
            MicroValues.Add(mv);
            foreach (XElement elt in elt_com.Elements())
            {
                string n = elt.Name.ToString();
                switch (n)
                {
                    case "Value":
                        mv.Value = elt.Value;
                        break;
                    case "Height":
                        mv.Height = elt.Value;
                        break;
                }
            }

        }

        /// <summary>
        /// The counter puts the separator before every entry except the first: heights 0.1 and 1.5
        /// with values 22 and 23 give "h-0.1=22;  h-1.5=23".
        /// </summary>
        public string GetMicroValue()
        {
            string res = "";
            int n = 0;
            foreach (XMicroValue mv in MicroValues)
            {
                if (n != 0)
                    res += ";  ";
                res += ("h-" + mv.Height + "=" + mv.Value);
                n++;
            }

            // Only an empty MicroValues list leaves res empty, since each entry adds at least
            // "h-="; the fallback Value may itself be null.
            if (res == "")
                res = Value;
            return res;
        }
    }

    class XMicroValue
    {

        /// <summary>
        /// Height and Value are kept as the raw element text, not parsed as numbers.
        /// </summary>
        public string Height { get; set; }
        public string Value { get; set; }
    }
}
