/*
 * Holds one measured pressure parameter. It reads values, normative acts, and the workers and
 * measuring tools referenced by Id from its XML element. Workers and tools are resolved through
 * the global util.Attestation data, so that data must already be loaded. WriteXAML adds the
 * parameter as one table row with two buttons. The buttons' handlers show this instance's tools,
 * workers and acts in dialogs.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;

namespace evrario.classes
{
    class XParam1102
    {
        /// <summary>
        /// The lists are created here so that load can add to them straight away. NormValue
        /// defaults to "-", so a missing norm prints a dash, while a missing Value stays null.
        /// </summary>
        public XParam1102(String name)
        {
            Name = name;
            NormativeActs = new List<String>();
            MeasuringTools = new List<XMeasuringTool>();
            Workers = new List<XWorker>();
            NormValue = "-";
        }
        public List<XMeasuringTool> MeasuringTools { get; set; }
        public List<XWorker> Workers { get; set; }
        public String Name { get; set; }
        public String Value { get; set; }
        public String NormValue { get; set; }
        public String WorkingConditions { get; set; }
        public String MeasuringPlace { get; set; }
        public String FactorSource { get; set; }
        public List<String> NormativeActs { get; set; }
        public void load(XElement elt_com)
        {
            String elt_name, elt_id;
            XWorker w;
            XMeasuringTool mt;
            foreach (XElement elt in elt_com.Elements())
            {
                elt_name = elt.Name.ToString();
                switch (elt_name)
                {
                    case "Value":
                        Value = elt.Value;
                        break;
                    case "NormValue":
                        NormValue = elt.Value;
                        break;
                    case "WorkingConditions":
                        WorkingConditions = elt.Value;
                        break;
                    case "MeasuringPlace":
                        MeasuringPlace = elt.Value;
                        break;
                    case "FactorSource":
                        FactorSource = elt.Value;
                        break;
                    case "NormativeAct":
                        NormativeActs.Add(elt.Value);
                        break;
                    // The Id attribute is resolved against the attestation organisation's workers.
                    // An element with no Id, or an Id that matches no worker, is skipped without
                    // notice.
                    case "WorkerForMeasurement":
                        elt_id = this.GetEltId(elt);
                        if (elt_id == null)
                            break;
                        w = util.Attestation.AttestationOrganization.get_WorkerById(elt_id);
                        if (w == null)
                            break;
                        this.Workers.Add(w);
                        break;
                    case "MeasuringTool":
                        elt_id = this.GetEltId(elt);
                        if (elt_id == null)
                            break;
                        // The organisation's own laboratory is searched first, then each outer
                        // laboratory in turn, and the first match wins. A tool found nowhere is
                        // left out.
                        mt = util.Attestation.AttestationOrganization.Laboratory.get_SIById(elt_id);
                        if (mt == null)
                        {
                            foreach (XLaboratory lab in util.Attestation.OuterLaboratories)
                            {
                                mt = lab.get_SIById(elt_id);
                                if (mt != null)
                                    break;
                            }
                        }
                        if (mt == null)
                            break;
                        this.MeasuringTools.Add(mt);
                        break;
                }
            }
        }
        /// <summary>
        /// Returns the value of the attribute named Id, or null when the element has none.
        /// </summary>
        private String GetEltId(XElement elt)
        {
            String Id=null;
            foreach (XAttribute attr in elt.Attributes())
            {
                if (attr.Name == "Id")
                {
                    Id = attr.Value;
                }
            }                
            return Id;
        }
        public void WriteXAML(Table param_table, int i)
        {
            TableRow param_row = util.AddTableRow(param_table);
            param_row.FontWeight = FontWeights.Normal;
            util.AddCell(param_row, TextAlignment.Center, i.ToString(), false);//номер
            util.AddCell(param_row, TextAlignment.Left, Name, true);//название
            util.AddCell(param_row, TextAlignment.Left, MeasuringPlace, true);//место измерения
            util.AddCell(param_row, TextAlignment.Left, FactorSource, true);//источник фактора
            util.AddCell(param_row, TextAlignment.Center, Value, false);//значение
            util.AddCell(param_row, TextAlignment.Center, NormValue, false);//норма
            util.AddCell(param_row, TextAlignment.Center, WorkingConditions, false);//класс
            // The button tags are 0 because the handlers read this instance's own lists instead of
            // looking anything up by tag.
            util.AddButtonCell(param_row, param_Click, 0, "СИ/Персонал");
            util.AddButtonCell(param_row, ND_Click, 0, "НД");
        }
        /// <summary>
        /// Shows the tools and workers resolved during load in a modal dialog. The lists are empty
        /// if no reference was resolved.
        /// </summary>
        public void param_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn != null)
            {
                si_pers_frm df = new si_pers_frm();
                df.si_grid.ItemsSource = MeasuringTools;
                df.pers_grid.ItemsSource = Workers;
                df.ShowDialog();
            }
        }
        public void ND_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn != null)
            {
                nd_frm df = new nd_frm();
                df.nd_grid.ItemsSource = this.NormativeActs;
                df.ShowDialog();                
            }
        }
    }
}
