/*
 * Holds one radiation mode's parameters and measured values, read from an XML element, plus the
 * workers and measuring tools that element references by Id. load walks the element's children,
 * copies their text into the string properties, and resolves each reference through
 * util.Attestation, so the organization and its laboratories must already be loaded.
 * XLaserRadiation later shows the filled object as a table row, and that row's button calls
 * Zone_Click to open a dialog listing the resolved tools and workers.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Xml.XPath;

namespace evrario.classes
{
    class XIzmRadiation
    {
        public XIzmRadiation()
        {
            // Both lists start empty so load can append to them and the dialog grids never receive
            // a null source.
            MeasuringTools = new List<XMeasuringTool>();
            Workers = new List<XWorker>();
        }

        public string ExposureType { get; set; }
        public string PulseDuration { get; set; }
        public string PulseFrequency { get; set; }
        public string ExposureTime { get; set; }
        public string Duration { get; set; }
        public string WaveLength { get; set; }
        public string Power { get; set; }
        public string OutputBeamDiameter { get; set; }
        public string LaserDangerType { get; set; }
        public string EnergyValue { get; set; }
        public string NormEnergyValue { get; set; }
        public string PowerValue { get; set; }
        public string NormPowerValue { get; set; }
        public string NormDailyDose { get; set; }

        public List<XMeasuringTool> MeasuringTools { get; set; }
        public List<XWorker> Workers { get; set; }

        /// <summary>
        /// Scans every attribute for one named Id with no namespace and returns its value, or null
        /// when there is none; load treats null as a reference to skip.
        /// </summary>
        private string GetEltId(XElement elt)
        {
            string Id = null;

            foreach (XAttribute attr in elt.Attributes())
            {
                if (attr.Name == "Id") { Id = attr.Value; }
            }

            return Id;
        }

        public void load(XElement elt_com)
        {
            string Id;
            string nm;

            XWorker w;
            XMeasuringTool t;

            // Children with unlisted names are ignored. A repeated scalar element overwrites the
            // earlier value, while reference elements accumulate, so the same Id given twice adds
            // the same object twice.
            foreach (XElement elt in elt_com.Elements())
            {
                nm = elt.Name.ToString();
                switch (nm)
                {
                    case "ExposureType":
                        ExposureType = elt.Value;
                        break;
                    case "PulseDuration":
                        PulseDuration = elt.Value;
                        break;
                    case "PulseFrequency":
                        PulseFrequency = elt.Value;
                        break;
                    case "ExposureTime":
                        ExposureTime = elt.Value;
                        break;
                    case "Duration":
                        Duration = elt.Value;
                        break;
                    case "WaveLength":
                        WaveLength = elt.Value;
                        break;
                    case "Power":
                        Power = elt.Value;
                        break;
                    case "OutputBeamDiameter":
                        OutputBeamDiameter = elt.Value;
                        break;
                    case "LaserDangerType":
                        LaserDangerType = elt.Value;
                        break;
                    case "EnergyValue":
                        // The measured value is stored as the prefix from util.get_sign followed
                        // by the element text, whereas the norm values keep the plain text.
                        EnergyValue = util.get_sign(elt) + elt.Value;
                        break;
                    case "NormEnergyValue":
                        NormEnergyValue = elt.Value;
                        break;
                    case "PowerValue":
                        PowerValue = util.get_sign(elt) + elt.Value;
                        break;
                    case "NormPowerValue":
                        NormPowerValue = elt.Value;
                        break;
                    case "NormDailyDose":
                        NormDailyDose = elt.Value;
                        break;
                    case "WorkerForMeasurement":
                        Id = GetEltId(elt);
                        // An element without an Id, or with an Id the organization does not know,
                        // is dropped without error.
                        if (Id != null)
                        {
                            w = util.Attestation.AttestationOrganization.get_WorkerById(Id);
                            if (w != null)
                            {
                                Workers.Add(w);
                            }
                        }
                        break;
                    case "MeasuringTool":
                        Id = GetEltId(elt);
                        if (Id != null)
                        {
                            // The attestation's own laboratory is searched first; only on a miss
                            // are the outer laboratories tried in list order, and the first match
                            // wins.
                            t = util.Attestation.AttestationOrganization.Laboratory.get_SIById(Id);
                            if (t == null)
                            {
                                //проверим, есть ли в прочих лабораториях
                                foreach (XLaboratory lab in util.Attestation.OuterLaboratories)
                                {
                                    t = lab.get_SIById(Id);
                                    if (t != null) { break; }
                                }
                            }
                            if (t != null)
                            {
                                MeasuringTools.Add(t);
                            }
                        }
                        break;
                }
            }
        }

        public void Zone_Click(object sender, RoutedEventArgs e)
        {
            // Opens a modal dialog whose two grids are bound to these same list objects;
            // ShowDialog blocks until the dialog closes.
            Button btn = (Button)sender;

            if (btn != null)
            {
                si_pers_frm frm = new si_pers_frm();
                frm.si_grid.ItemsSource = MeasuringTools;
                frm.pers_grid.ItemsSource = Workers;
                frm.ShowDialog();
            }
        }

        private XMeasuringPlaceEmp GetMeasuringPlaceById(int Id)
        {
            XMeasuringPlaceEmp result = null;

            // TryGetValue leaves result null when the Id is absent, so callers get null rather
            // than an exception for a missing place.
            AllMeasuringPlaces.TryGetValue(Id, out result);

            return result;
        }

        private Dictionary<int, XMeasuringPlaceEmp> AllMeasuringPlaces;

    }
}
