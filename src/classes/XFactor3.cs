/*
 * Builds the aerosol factor report. load reads every ChemicalAgent element into an XChemicalAgent.
 * It then gives all of their measuring places one shared run of ids and indexes them in
 * AllMeasuringPlaces. getXAML writes a table with one bold row per agent, followed by one row per
 * measuring place. Each row gets a button whose Tag carries either the agent or the place id. The
 * click handlers use that Tag to look the data up again and show it in a dialog or message box.
 * Because the handlers depend on the ids set in load, getXAML and the buttons only work after
 * load.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Markup;
using System.IO;


namespace evrario.classes
{
    class XFactor3: XFactor
    {
        /// <summary>
        /// Agents in XML order. Both collections are created fresh by load, so they are null until
        /// it runs.
        /// </summary>
        public List<XChemicalAgent> ChemicalAgents;
        /// <summary>
        /// Maps the report-wide place id to its place. It is filled only by number_all_zones.
        /// </summary>
        public Dictionary<int, XMeasuringPlace> AllMeasuringPlaces;               
        public XFactor3()
        {
            this.factor_id = 3;
            Name = "Aerosol";
            Caption = "Аэрозоли ПФД";
        }        
        /// <summary>
        /// Creates new collections on every call, so reloading does not add to earlier results. The
        /// ids are assigned only after all agents have loaded their places.
        /// </summary>
        public override void load()
        {
            ChemicalAgents = new List<XChemicalAgent>();
            AllMeasuringPlaces = new Dictionary<int, XMeasuringPlace>();
            XElement elt_com = this.cur_tag;
            load_gen_data(elt_com);

            String cur_name;
            XChemicalAgent cha; 

            foreach (XElement elt in elt_com.Elements())
            {
                cur_name = elt.Name.ToString();

                if (cur_name == "ChemicalAgent")
                {
                    // The agent is added to the list before it loads, so it is kept even if its
                    // element holds little data.
                    cha = new XChemicalAgent();
                    ChemicalAgents.Add(cha);

                    cha.load(elt, "ChemicalAgent");
                }
            }

            number_all_zones();
        }
        /// <summary>
        /// Numbers the places 1..N across all agents in order. For example, agent A with two places
        /// and agent B with one gives A's places ids 1 and 2 and B's place id 3. The counter never
        /// repeats within one call, so Add does not meet a duplicate key.
        /// </summary>
        private void number_all_zones()
        {
            int counter = 0;
            foreach (XChemicalAgent cha in ChemicalAgents)
            {
                foreach (XMeasuringPlace z in cha.MeasuringPlaces)
                {
                    counter++;
                    z.Id = counter;
                    AllMeasuringPlaces.Add(counter, z);
                }
            }
        }
        /// <summary>
        /// Returns null when the id is not in the index. Callers check for null.
        /// </summary>
        private XMeasuringPlace GetMeasuringPlaceById(int Id)
        {
            XMeasuringPlace mp=null;
            this.AllMeasuringPlaces.TryGetValue(Id, out mp);
            return mp;
        }        
        public override FlowDocument getXAML()
        {
            FlowDocument doc = new FlowDocument();
            doc.Background = Brushes.White;//получаем общий документ
            util.AddParagraph(doc, Caption, FontHeaderSize, TextAlignment.Center,FontWeights.Bold);//добавляем заголовок

            //Таблица аэрозолей
            StringReader table_reader = new StringReader(Properties.Resources.tabl_apfd);
            // The table's columns and headers come from a XAML template stored in resources,
            // parsed into a WPF Table.
            XmlReader xml_reader = XmlReader.Create(table_reader);
            Table aerosol_table = (Table)XamlReader.Load(xml_reader);
            doc.Blocks.Add(aerosol_table);//добавляем в документ таблицу аэрозолей

            //Пробегаемся по всем аэрозолям, добавляя их в таблицу
            int num_counter = 0;
            foreach (XChemicalAgent agent in this.ChemicalAgents)
            {               
                // Only agent rows get a running number. The place rows under an agent leave that
                // cell empty.
                num_counter++;
                TableRow r = util.AddTableRow(aerosol_table);//создаем новую строку таблицы
                //печатаем список
                r.FontWeight = FontWeights.Bold;
                util.AddCell(r, TextAlignment.Center, num_counter.ToString(), false);
                String aerf_name = agent.Kod;
                // Shows the name from the substance dictionary when the code is found there.
                // Otherwise it falls back to the raw code.
                matter mt = util.Dictionary.get_him(agent.Kod);
                if (mt != null)
                {
                    aerf_name = mt.Name;
                }
                util.AddCell(r, TextAlignment.Left, aerf_name, false);
                util.AddCell(r, TextAlignment.Center, "", false);
                util.AddCell(r, TextAlignment.Center, agent.ConcentrationAvg, false);
                                                
                String norm_value = agent.NormValueAvg;                        
                util.AddCell(r, TextAlignment.Center, norm_value, false);

                util.AddCell(r, TextAlignment.Center, "", false);
                util.AddCell(r, TextAlignment.Center, agent.WorkingConditions, false);
                // The button's Tag is the agent object, which Matter_Click reads back.
                util.AddButtonCell(r, Matter_Click, agent, "НД");

                //Добавляем ТП, где присутствует данный аэрозоль
                foreach (XMeasuringPlaceF1 zone in agent.MeasuringPlaces)
                {
                    r = util.AddTableRow(aerosol_table);//создаем новую строку таблицы                    
                    util.AddCell(r, TextAlignment.Center, "", false);
                    String tp_name = zone.Name;
                    // The ambient conditions line is added only when the temperature is not the
                    // "-" placeholder. Pressure and humidity are not checked separately.
                    if (zone.MeasurementConditions.AirTemperature != "-")
                    {
                        tp_name += "\nУсловия ОС: t=" + zone.MeasurementConditions.AirTemperature +
                            " гр.C ; p=" + zone.MeasurementConditions.AtmospherePressure +
                            " мм.рт.ст. ; Отн.влажность=" + zone.MeasurementConditions.AirHumidity + " %";
                    }
                   
                    util.AddCell(r, TextAlignment.Left, tp_name, false);
                    util.AddCell(r, TextAlignment.Center, zone.Date, false);
                    util.AddCell(r, TextAlignment.Center, zone.ConcentrationAvg, false);
                    // The agent's norm is repeated on each place row so that each row can be
                    // compared on its own.
                    util.AddCell(r, TextAlignment.Center, norm_value, false);
                    util.AddCell(r, TextAlignment.Center, util.get_procent_from_duration(zone.Duration), false);
                    util.AddCell(r, TextAlignment.Center, "", false);
                    // A place with no production-control protocol text gets a button that shows
                    // its tools and staff. Otherwise the button shows the protocol text. Both
                    // buttons carry the place id set by number_all_zones.
                    if (zone.ProductionControlProtocol == "")
                    {
                        util.AddButtonCell(r, Zone_Click, zone.Id, "СИ/Персонал");
                    }
                    else
                    {
                        util.AddButtonCell(r, NumInfo_Click, zone.Id, "Реквизиты");
                    }
                }
            }

            this.AddExpertsInfo(doc);//добавляем эксперта
            return doc;
        }                        
        /// <summary>
        /// Opens a modal dialog listing the agent's normative acts.
        /// </summary>
        public void Matter_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn != null)
            {
                // The Tag holds the aerosol itself, set in getXAML.
                XChemicalAgent cha = (XChemicalAgent)btn.Tag;
                if (cha != null)
                {
                    nd_frm df = new nd_frm();
                    df.nd_grid.ItemsSource = cha.NormativeActs;
                    df.ShowDialog();
                }
            }
        }
        /// <summary>
        /// Reads the place id back from the button's Tag and shows that place's measuring tools and
        /// workers in a modal dialog. Nothing happens if the id is not found.
        /// </summary>
        public void Zone_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn != null)
            {
                int Id = (int)btn.Tag;
                XMeasuringPlace z = GetMeasuringPlaceById(Id);
                if (z != null)
                {
                    si_pers_frm df = new si_pers_frm();
                    df.si_grid.ItemsSource = z.MeasuringTools;
                    df.pers_grid.ItemsSource = z.Workers;
                    df.ShowDialog();
                }
            }
        }
        /// <summary>
        /// The as-cast gives null both for an unknown id and for a place of another type, and
        /// nothing is shown in either case.
        /// </summary>
        public void NumInfo_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn != null)
            {
                int Id = (int)btn.Tag;
                XMeasuringPlaceF1 z = GetMeasuringPlaceById(Id) as XMeasuringPlaceF1;
                if (z != null)
                {
                    util.MsgBox(z.ProductionControlProtocol);
                }
            }
        }
    }
}
