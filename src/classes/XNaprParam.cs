/*
 * Holds one labour-intensity indicator: its caption, measured value, norm bounds,
 * working-conditions text, source, and lists of normative acts, measuring tools and workers. load
 * fills these from an XML element and resolves tool and worker references by their Id attribute
 * through util.Attestation. WriteXAML adds a numbered row to a results table with two buttons.
 * Their handlers open dialogs bound to the tool and worker lists or to the normative-act list.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace evrario.classes
{
    class XNaprParam
    {
        private bool IsPose;

        /// <summary>
        /// The lists start empty so load can append to them and the dialogs get a non-null source
        /// even when nothing was read.
        /// </summary>
        public XNaprParam(string name)
        {
            Name = name;
            NormativeActs = new List<string>();
            MeasuringTools = new List<XMeasuringTool>();
            Workers = new List<XWorker>();
        }

        public List<XMeasuringTool> MeasuringTools { get; set; }
        public List<XWorker> Workers { get; set; }
        
        public string Name { get; set; }
        
        public string Value { get; set; }
        
        public string NormValueMin { get; set; }
        
        public string NormValueMax { get; set; }
        
        public string WorkingConditions { get; set; }
        
        public string FactorSource { get; set; }
        
        public List<string> NormativeActs { get; set; }

        public void load(XElement elt_com)
        {
            foreach (XElement elt in elt_com.Elements())
            {
                string elt_name = elt.Name.ToString();
                switch (elt_name)
                {
                    case "Value":
                        Value = elt.Value;
                        break;
                    case "NormValueMax":
                        NormValueMax = elt.Value;
                        break;
                    case "NormValueMin":
                        NormValueMin = elt.Value;
                        break;
                    case "WorkingConditions":
                        WorkingConditions = elt.Value;
                        break;
                    case "FactorSource":
                        FactorSource = elt.Value;
                        break;
                    // Each NormativeAct child appends one entry, so repeats are kept in document
                    // order.
                    case "NormativeAct":
                        NormativeActs.Add(elt.Value);
                        break;
                    // Workers are looked up by Id in the attestation organization; a missing Id or
                    // an unknown worker is skipped.
                    case "WorkerForMeasurement":
                        string pers_id = GetEltId(elt);
                        if (pers_id == null) break;
                        XWorker worker = util.Attestation.AttestationOrganization.get_WorkerById(pers_id);
                        if (worker == null) break;
                        Workers.Add(worker);
                        break;
                    // A tool is searched first in the organization's own laboratory, then in each
                    // outer laboratory in list order, stopping at the first match; if no
                    // laboratory has it, the reference is dropped.
                    case "MeasuringTool":
                        string si_id = GetEltId(elt);
                        if (si_id != null)
                        {
                            XMeasuringTool si = util.Attestation.AttestationOrganization.Laboratory.get_SIById(si_id);
                            if (si == null)
                            {
                                foreach (var lab in util.Attestation.OuterLaboratories)
                                {
                                    si = lab.get_SIById(si_id);
                                    if (si!=null) break;
                                }
                            }
                            if (si != null) MeasuringTools.Add(si);
                        }

                        break;
                }
            }
        }
        /// <summary>
        /// Returns the value of the element's Id attribute, or null when it has none.
        /// </summary>
        private string GetEltId(XElement elt)
        {
            string pers_id = null;
            foreach (XAttribute attr in elt.Attributes())
            {
                if (attr.Name == "Id")
                {
                    pers_id = attr.Value;
                }
            }
            return pers_id;
        }
        public void WriteXAML(Table table_tyag, int i)
        {
            TableRow row = util.AddTableRow(table_tyag);
            row.FontWeight = FontWeights.Normal;
            util.AddCell(row, TextAlignment.Center, i.ToString(), false);
            util.AddCell(row, TextAlignment.Left, Name, true);
            util.AddCell(row, TextAlignment.Center, Value, false);
            // String concatenation treats null as empty, so missing bounds still give a cell: "0"
            // and "10" give "0 - 10", and two nulls give " - ".
            util.AddCell(row, TextAlignment.Center, NormValueMin + " - " + NormValueMax, false);
            util.AddCell(row, TextAlignment.Center, WorkingConditions, false);
            // Both buttons are wired to this instance's handlers, so each row opens the data of
            // its own indicator.
            util.AddButtonCell(row, param_Click, HorizontalAlignment.Left, "СИ/Персонал");
            util.AddButtonCell(row, ND_Click, HorizontalAlignment.Left, "НД");
        }

        public void param_Click(object sender, RoutedEventArgs e)
        {
            // A null sender casts to null and is filtered out by the check below.
            Button btn = (Button)sender;
            if (btn != null)
            {
                si_pers_frm frm = new si_pers_frm();
                // The grids bind directly to the live lists, not to copies.
                frm.si_grid.ItemsSource = MeasuringTools;
                frm.pers_grid.ItemsSource = Workers;
                frm.ShowDialog();
            }
        }
        public void ND_Click(object sender, RoutedEventArgs e)
        {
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
