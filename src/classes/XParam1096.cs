/*
 * Holds one measured parameter of XFactor1096: scalar values read from its XML element, experts
 * and measuring tools looked up by Id, and normative act texts. XFactor1096.load creates each
 * instance and calls load on the matching element. getXAML later calls WriteXAML with a running
 * number to add the parameter's table row. The row's two buttons open dialogs bound to this
 * object's lists. The parent reference is used only to read prot_type when writing the row.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

using System.Windows.Controls;
using System.Windows.Documents;
using evrario;
using System.Windows;

namespace evrario.classes
{
    class XParam1096
    {
        /// <summary>
        /// The three lists are created empty in the constructor, so load can append to them
        /// straight away.
        /// </summary>
        public List<XMeasuringTool> MeasuringTools { get; set; }
        public List<XWorker> Workers { get; set; } 
        public string Name { get; set; }
        public string Depth { get; set; } //Глубина или превышение
        public string ExcessPressure { get; set; } //Превышение нормативного значения
        public string NormValue { get; set; } //Нормативное значение
        public string WorkingConditions { get; set; } //Класс условий труда
        public string MeasuringPlace { get; set; } //Место измерения
        public string FactorSource { get; set; }
        private XFactor1096 Parent;
        public List<string> NormativeActs { get; set; }

        public XParam1096(string name, XFactor1096 factor)
        {
            Parent = factor;
            Name = name;
            NormativeActs = new List<string>();
            MeasuringTools = new List<XMeasuringTool>();
            Workers = new List<XWorker>();
            // Shown in the norm column when the element has no NormValue child.
            NormValue = "-";
        }

        /// <summary>
        /// Reads only direct children of elt_com. Repeated scalar tags overwrite, so the last one
        /// wins. NormativeAct, Expert and MeasuringTool entries append, so the same Id or text can
        /// end up listed twice.
        /// </summary>
        public void load(XElement elt_com)
        {
            XWorker worker;
            foreach (var elt in elt_com.Elements())
            {
                String tag_name = elt.Name.ToString();
                switch (tag_name)
                {
                    case "Depth":
                        Depth = elt.Value;
                        break;

                    case "ExcessPressure":
                        ExcessPressure = elt.Value;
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

                    // Experts are resolved by Id from the attesting organisation; a missing Id or
                    // an unknown worker is dropped without error.
                    case "Expert":
                        var id = GetEltId(elt);
                        if (id != null)
                        {
                            worker = util.Attestation.AttestationOrganization.get_WorkerById(id);
                            if (worker != null)
                                Workers.Add(worker);
                        }
                        break;

                    // Looks in the organisation's own laboratory first, then in the outer
                    // laboratories in order, and keeps the first match.
                    case "MeasuringTool":
                        var si_id = GetEltId(elt);
                        if (si_id != null)
                        {
                            XMeasuringTool si = util.Attestation.AttestationOrganization.Laboratory.get_SIById(si_id);
                            if (si == null)
                            {
                                foreach (XLaboratory lab in util.Attestation.OuterLaboratories)
                                {
                                    si = lab.get_SIById(si_id);
                                    if (si != null)
                                        break;
                                }
                            }
                            if (si != null)
                                MeasuringTools.Add(si);
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the value of the Id attribute, or null when there is none. A plain XName
        /// comparison, so an Id attribute in a namespace does not match.
        /// </summary>
        private string GetEltId(XElement elt)
        {
            string res = null;
            foreach (XAttribute itm in elt.Attributes())
            {
                if (itm.Name == "Id")
                    res = itm.Value;
            }

            return res;
        }

        /// <summary>
        /// Cell order: number, name, measuring place, factor source, then Depth for prot_type 1 or
        /// ExcessPressure for prot_type 2, then norm value, class and two buttons. For any other
        /// prot_type neither of the two is written, so the row has one cell fewer.
        /// </summary>
        public void WriteXAML(Table param_table, int i)
        {
            TableRow current = util.AddTableRow(param_table);
            current.FontWeight = FontWeights.Normal;
            util.AddCell(current, TextAlignment.Center, i.ToString());
            util.AddCell(current, TextAlignment.Left, Name, true);
            util.AddCell(current, TextAlignment.Left, MeasuringPlace, true);
            util.AddCell(current, TextAlignment.Left, FactorSource, true);

            if (Parent.prot_type == 1)
                util.AddCell(current, TextAlignment.Center, Depth);

            if (Parent.prot_type == 2)
                util.AddCell(current, TextAlignment.Center, ExcessPressure);
            util.AddCell(current, TextAlignment.Center, NormValue); //ПДУ
            util.AddCell(current, TextAlignment.Center, WorkingConditions);
            // Both handlers are bound to this instance, so each row's buttons show only that
            // parameter's lists.
            util.AddButtonCell(current, new RoutedEventHandler(param_Click), 0, "СИ/Персонал");
            util.AddButtonCell(current, new RoutedEventHandler(ND_Click), 0, "НД");
        }

        /// <summary>
        /// поднять таблицу СИ/Персонал
        /// </summary>
        public void param_Click(object sender, RoutedEventArgs e)
        {
            // Clicks whose sender is not a Button open nothing.
            Button btn = sender as Button;
            if (btn != null)
            {
                si_pers_frm frm = new si_pers_frm();
                // The grids are bound to the lists themselves, so the dialog shows their current
                // contents.
                frm.si_grid.ItemsSource = MeasuringTools;
                frm.pers_grid.ItemsSource = Workers;
                // Modal: blocks until the dialog is closed.
                frm.ShowDialog();
            }
        }

        public void ND_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                nd_frm frm = new nd_frm();
                // The grid is bound to the normative act texts gathered by load, in the order
                // read.
                frm.nd_grid.ItemsSource = NormativeActs;
                frm.ShowDialog();
            }
        }
    }
}
