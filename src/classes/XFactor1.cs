/*
 * Reads the chemical factor. load walks the element in cur_tag, builds an XChemicalAgent for each
 * agent-type child, and numbers every measuring place across all agents so that each can be found
 * by an integer id. getXAML turns the agents into a FlowDocument table built from a XAML template
 * resource: one bold summary row per agent, followed by one row per measuring place. Each row has
 * a button whose Tag carries either the agent or a place id, and the click handlers use that Tag
 * to open normative acts, tools and workers, or the protocol text. load must run before getXAML
 * and the handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Windows.Documents;

using evrario.classes;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace evrario.classes
{
    class XFactor1 : XFactor
    {
        public List<XChemicalAgent> ChemicalAgents;


        /// <summary>
        /// Keyed by the ids given in number_all_zones, and rebuilt on every load.
        /// </summary>
        public Dictionary<int, XMeasuringPlace> AllMeasuringPlaces;

        public XFactor1()
        {
            factor_id = 1;
            Name = "ChemicalFactors";
            Caption = "Химический фактор";
        }

        public override void load()
        {
            // Both collections are replaced, so a second load starts from empty instead of
            // appending.
            ChemicalAgents = new List<XChemicalAgent>();
            AllMeasuringPlaces = new Dictionary<int, XMeasuringPlace>();

            XElement elt_com = cur_tag;

            load_gen_data(elt_com);
            
            foreach (XElement elt in elt_com.Elements())
            {
                string elt_name = elt.Name.ToString();

                // Only these three element names are read. The name is passed on and becomes the
                // agent's type, which decides where a lone NormValue goes and which dictionary
                // supplies the agent's name.
                if (elt_name == "ChemicalAgent" | elt_name == "ChemicalAgentNoNormValue" | elt_name == "Enzyme" )
                {
                    XChemicalAgent ChemicalAgent = new XChemicalAgent();
                    ChemicalAgents.Add(ChemicalAgent);
                    ChemicalAgent.load(elt, elt_name);  
                }         
            }

            number_all_zones();
        }

        /// <summary>
        /// Ids run from 1 across all agents in list order: an agent with two places followed by an
        /// agent with one place gives ids 1, 2 and 3. Because k only grows, Add never meets a
        /// repeated id.
        /// </summary>
        private void number_all_zones()
        {
            int k = 0;
            foreach (XChemicalAgent ag in ChemicalAgents)
            {
                foreach(XMeasuringPlace zn in ag.MeasuringPlaces)
                {
                    k++;
                    zn.Id = k;
                    AllMeasuringPlaces.Add(k,zn);
                }
            }
        }

        private XMeasuringPlace GetMeasuringPlaceById(int Id)
        {
            // Returns null for an id that is not in the table, and the click handlers check for
            // that.
            XMeasuringPlace mp = null;
            AllMeasuringPlaces.TryGetValue(Id, out mp);
            return mp;
        }

        public override FlowDocument getXAML()
        {
            FlowDocument fd = new FlowDocument();
            fd.Background = Brushes.White;

            util.AddParagraph(fd, Caption, FontHeaderSize, TextAlignment.Center, FontWeights.Bold);
            // The table layout and header come from the tabl_him XAML resource; each row added
            // below has eight cells, in the same order for agent rows and place rows.
            StringReader txt_xaml = new StringReader(Properties.Resources.tabl_him);
            XmlReader xml_reader = XmlReader.Create(txt_xaml);
            Table table = (Table)XamlReader.Load(xml_reader);
            fd.Blocks.Add(table);
            int agent_number = 0;

            foreach (XChemicalAgent XChemAg in ChemicalAgents)
            {
                agent_number += 1;
                TableRow  tr = util.AddTableRow(table);

                tr.FontWeight = FontWeights.Bold;
                
                util.AddCell(tr, TextAlignment.Center, agent_number.ToString(), false);

                // The code itself is shown when the dictionary has no entry. Enzyme agents are
                // looked up in the enzyme table and every other type in the chemical table.
                string agent_name = XChemAg.Kod;
                if (XChemAg.type == "Enzyme")
                {
                    matter Enzyme = util.Dictionary.get_enzyme(XChemAg.Kod);
                    if (Enzyme != null)
                    {
                        agent_name = Enzyme.Name;
                    }
                }else
                {
                    matter Him = util.Dictionary.get_him(XChemAg.Kod);
                    if( Him != null)
                    {
                        agent_name = Him.Name;
                    }
                }

                util.AddCell(tr, TextAlignment.Left, agent_name, false);
                util.AddCell(tr, TextAlignment.Center, "", false);

                string conMax = XChemAg.ConcentrationMax;
                // With max "0.5" and avg "0.3" the cell shows "0.5/0.3"; with avg left at "-" it
                // shows just "0.5".
                if (XChemAg.ConcentrationAvg != "-") conMax = conMax + "/" + XChemAg.ConcentrationAvg;
                util.AddCell(tr, TextAlignment.Center, conMax, false);

                string norm_value = XChemAg.NormValueMax;
                if (XChemAg.NormValueAvg != "-") norm_value = norm_value + "/" + XChemAg.NormValueAvg;
                util.AddCell(tr, TextAlignment.Center, norm_value, false);
                util.AddCell(tr, TextAlignment.Center, "", false);
                util.AddCell(tr, TextAlignment.Center, XChemAg.WorkingConditions, false);

                util.AddButtonCell(tr, Matter_Click, XChemAg, "НД");


                foreach (XMeasuringPlaceF1 md in XChemAg.MeasuringPlaces)
                {
                    tr = util.AddTableRow(table);
                    util.AddCell(tr, TextAlignment.Center, "",false);
                    
                    var m_name = md.Name;
                    var m_MeasurementConditions = md.MeasurementConditions;
                    // The environment line is added only when a temperature is present; pressure
                    // and humidity are printed as they are, even if they are "-".
                    if (m_MeasurementConditions.AirTemperature != "-")
                    {
                        m_name = m_name + "\nУсловия ОС: t=" + m_MeasurementConditions.AirTemperature + " гр.C ; p=" + m_MeasurementConditions.AtmospherePressure + " мм.рт.ст. ; Отн.влажность=" + m_MeasurementConditions.AirHumidity + " %";
                    }

                    util.AddCell(tr, TextAlignment.Left, m_name,  false);
                    util.AddCell(tr, TextAlignment.Center, md.Date, false);
          
                    var m_conMax = md.ConcentrationMax;
                    // Here the average is also dropped when it equals the maximum, so max "0.5"
                    // with avg "0.5" shows "0.5". The agent row above would show "0.5/0.5" for the
                    // same values.
                    if (md.ConcentrationMax != md.ConcentrationAvg && md.ConcentrationAvg != "-") m_conMax = m_conMax + "/" + md.ConcentrationAvg;
                    util.AddCell(tr, TextAlignment.Center, m_conMax,  false);
                    // Each place row repeats the agent's combined norm value; places have no norm
                    // value of their own.
                    util.AddCell(tr, TextAlignment.Center, norm_value,  false);

                    util.AddCell(tr, TextAlignment.Center, util.get_procent_from_duration(md.Duration), false);
                    util.AddCell(tr, TextAlignment.Center, "", false);

                    // Only an empty string gives the tools/staff button; any other protocol text
                    // gives the details button.
                    if (md.ProductionControlProtocol == "")
                    {
                        // The Tag holds the id from number_all_zones, not the place object, and
                        // the handler maps it back through AllMeasuringPlaces.
                        util.AddButtonCell(tr, Zone_Click, md.Id, "СИ/Персонал");
                    }else
                    {
                        util.AddButtonCell(tr, NumInfo_Click, md.Id, "Реквизиты");
                    }
                }
            }

            AddExpertsInfo(fd);

            return fd;
        }

        public void Matter_Click(Object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;

            if (btn != null)
            {
                // The Tag holds the agent itself, set in getXAML.
                XChemicalAgent XChemAg = (XChemicalAgent)btn.Tag;
                
                if (XChemAg != null)
                {
                    // The dialog is modal, and its grid is bound directly to the agent's list of
                    // acts.
                    nd_frm f_nd = new nd_frm();
                    f_nd.nd_grid.ItemsSource = XChemAg.NormativeActs;
                    f_nd.ShowDialog();                     
                }
            }
        }

        public void Zone_Click(Object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;

            if (btn != null)
            {
                // Unboxes the int id that getXAML put in Tag; a Tag of any other type would throw
                // here.
                int Id = (int)btn.Tag;
                XMeasuringPlace XMP = GetMeasuringPlaceById(Id);

                if (XMP != null)
                {
                    si_pers_frm f_si = new si_pers_frm();
                    f_si.si_grid.ItemsSource = XMP.MeasuringTools;
                    f_si.pers_grid.ItemsSource = XMP.Workers;
                    f_si.ShowDialog();
                }
            }
        }

        public void NumInfo_Click(Object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;

            if (btn != null)
            {
                int Id = (int)btn.Tag;
                // The as cast yields null for a place that is not an XMeasuringPlaceF1, and then
                // nothing is shown.
                XMeasuringPlaceF1 XMP = GetMeasuringPlaceById(Id) as XMeasuringPlaceF1;

                if (XMP != null)
                {
                    util.MsgBox(XMP.ProductionControlProtocol);
                }
            }
        }
    }    
}
