/*
 * Holds one laser irradiation measurement read from a MeasuringData element: place, date, measured
 * and norm values, working conditions, cited normative acts, and its pulse and continuous
 * radiation modes. load fills it from XML, XLaserRadiation renders it as a table row, and
 * ND_Click, attached to that row's button, shows the acts in a dialog.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Xml.XPath;

namespace evrario.classes
{
    class XRadiation
    {
        public XRadiation()
        {
            // The lists are created up front so load can append to them and fill_section can read
            // Count without null checks.
            NormativeActs = new List<string>();
            PulseRadiations = new List<XIzmRadiation>();
            ContinuousRadiations = new List<XIzmRadiation>();
        }

        public string MeasuringPlaceName { get; set; }
        public string Date { get; set; }
        public string EnergyValue { get; set; }
        public string NormEnergyValue { get; set; }
        public string PowerValue { get; set; }
        public string NormPowerValue { get; set; }
        public string WorkingConditions { get; set; }

        public List<string> NormativeActs { get; set; }
        public List<XIzmRadiation> PulseRadiations { get; set; }
        public List<XIzmRadiation> ContinuousRadiations { get; set; }

        public void load(XElement elt_com)
        {
            string nm;

            // Scalar elements overwrite on repeat, while NormativeAct, PulseRadiation and
            // ContinuousRadiation append; each mode element is parsed by a new XIzmRadiation.
            // Unknown names are skipped.
            foreach (XElement elt in elt_com.Elements())
            {
                nm = elt.Name.ToString();
                switch (nm)
                {
                    case "MeasuringPlaceName":
                        MeasuringPlaceName = elt.Value;
                        break;
                    case "Date":
                        Date = elt.Value;
                        break;
                    case "EnergyValue":
                        // Measured values carry the util.get_sign prefix; norm values are stored
                        // as plain text.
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
                    case "WorkingConditions":
                        WorkingConditions = elt.Value;
                        break;
                    case "NormativeAct":
                        NormativeActs.Add(elt.Value);
                        break;
                    case "PulseRadiation":
                        XIzmRadiation rad = new XIzmRadiation();
                        rad.load(elt);
                        PulseRadiations.Add(rad);
                        break;
                    case "ContinuousRadiation":
                        XIzmRadiation rad2 = new XIzmRadiation();
                        rad2.load(elt);
                        ContinuousRadiations.Add(rad2);
                        break;
                }
            }
        }

        public void ND_Click(object sender, RoutedEventArgs e)
        {
            // Opens a modal dialog whose grid is bound to this record's NormativeActs list;
            // ShowDialog blocks until the dialog is closed.
            Button btn = (Button)sender;

            if (btn != null)
            {
                nd_frm frm = new nd_frm();
                frm.nd_grid.ItemsSource = NormativeActs;
                frm.ShowDialog();
            }
        }


    }
}
