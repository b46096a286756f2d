/*
 * Reads a local-vibration factor from its XML element and renders it as a WPF FlowDocument. load
 * must run first, because it fills the axis values, the norms and the measuring places that
 * getXAML and the click handlers read. Each place is numbered by its order in the XML and kept
 * both in a list and in a dictionary keyed by that number. getXAML builds a caption, a summary
 * table and a per-place table, adding buttons whose handlers open modal dialogs. Checks on
 * factor_id let a subclass with id 8 switch the template and the norm columns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml.Linq;
using evrario.classes;
using System.Windows;
using System.Windows.Controls;

namespace evrario.classes
{
    class XFactor7 : XFactor
    {
        public String ValueX { get; set; }
        public String ValueY { get; set; }
        public String ValueZ { get; set; }
        public String NormValueXY { get; set; }
        public String NormValueZ { get; set; }
        /// <summary>
        /// Places in XML order; getXAML uses this order to fill the per-place table.
        /// </summary>
        public List<XMeasuringPlaceF7> MeasuringPlaces;
        /// <summary>
        /// Same objects keyed by their 1-based Id, so a button click can find its place again.
        /// </summary>
        private Dictionary<int, XMeasuringPlaceF7> AllMeasuringPlaces;

        public XFactor7()
        {
            factor_id = 7;
            Name = "LocalVibration";
            Caption = "Вибрация локальная";
        }

        public override void load()
        {
            // Both collections are rebuilt on every call, so a second load replaces the places
            // instead of adding to them.
            MeasuringPlaces = new List<XMeasuringPlaceF7>();
            AllMeasuringPlaces = new Dictionary<int, XMeasuringPlaceF7>();
            int iMP = 0;
            XElement elt_com = cur_tag;
            load_gen_data(elt_com);
            String elt_name;
            XMeasuringPlaceF7 mp;
            // Unknown child elements are skipped; if a value element repeats, the last one wins.
            foreach (var item in elt_com.Elements())
            {
                elt_name = item.Name.ToString();
                switch (elt_name)
                {
                    case "ValueX":
                        ValueX = item.Value;
                        break;
                    case "ValueY":
                        ValueY = item.Value;
                        break;
                    case "ValueZ":
                        ValueZ = item.Value;
                        break;
                    case "MeasuringPlace":
                        // Incremented before use, so the first place gets Id 1, the third gets 3,
                        // and keys never repeat, which keeps Dictionary.Add from throwing.
                        iMP++;
                        mp = new XMeasuringPlaceF7();
                        mp.load(item);
                        // Set after mp.load, so the position number replaces any Id that load may
                        // have set.
                        mp.Id = iMP;
                        MeasuringPlaces.Add(mp);
                        AllMeasuringPlaces.Add(iMP, mp);
                        break;
                    case "NormValueXY":
                        NormValueXY = item.Value;
                        break;
                    case "NormValueZ":
                        NormValueZ = item.Value;
                        break;
                }
            }
        }

        public override FlowDocument getXAML()
        {
            FlowDocument doc = new FlowDocument();
            doc.Background = Brushes.White;
            util.AddParagraph(doc, Caption, FontHeaderSize, TextAlignment.Center, FontWeights.Bold);
            Table tab;
            // Id 8 (XFactor8) uses its own result template and, below, gets two norm cells instead
            // of one.
            if (factor_id == 8)
                tab = util.ReadTable(evrario.Properties.Resources.tabl_vibr_itog8);
            else
                tab = util.ReadTable(evrario.Properties.Resources.tabl_vibr_itog7);
            doc.Blocks.Add(tab);
            //форма с описанием вибрации
            tab.RowGroups.Add(new TableRowGroup());
            // A fresh row group is added, so Rows[0] on the next line is the row just created.
            tab.RowGroups[tab.RowGroups.Count - 1].Rows.Add(new TableRow());
            TableRow tr = tab.RowGroups[tab.RowGroups.Count - 1].Rows[0];
            tr.FontWeight = FontWeights.Bold;
            util.AddCell(tr, TextAlignment.Center, "Эквивалентный корректированный уровень виброускорения, дБ", false);

            util.AddCell(tr, TextAlignment.Center, ValueX, false);
            util.AddCell(tr, TextAlignment.Center, ValueY, false);
            util.AddCell(tr, TextAlignment.Center, ValueZ, false);
            if (factor_id == 8)
            {
                util.AddCell(tr, TextAlignment.Center, NormValueXY, false);
                util.AddCell(tr, TextAlignment.Center, NormValueZ, false);
            }
            else
                util.AddCell(tr, TextAlignment.Center, NormValue, false);
            util.AddCell(tr, TextAlignment.Center, WorkingConditions, false);
            // The normative-acts button passes 0 because ND_Click does not look at the button's
            // Tag.
            util.AddButtonCell(tr, new RoutedEventHandler(this.ND_Click), 0, "НД");
            //форма с описанием зон
            Table tab2 = util.ReadTable(evrario.Properties.Resources.tabl_vibr7);
            doc.Blocks.Add(tab2);
            // Display numbering starts at 1, kept apart from item.Id.
            int row_number = 0;
            foreach (var item in MeasuringPlaces)
            {
                row_number++;
                tr = util.AddTableRow(tab2);
                util.AddCell(tr, TextAlignment.Center, row_number.ToString(), false);
                util.AddCell(tr, TextAlignment.Center, item.Name, false);
                util.AddCell(tr, TextAlignment.Center, item.Date, false);
                util.AddCell(tr, TextAlignment.Center, item.ValueX, false);
                util.AddCell(tr, TextAlignment.Center, item.ValueY, false);
                util.AddCell(tr, TextAlignment.Center, item.ValueZ, false);
                util.AddCell(tr, TextAlignment.Center, util.get_procent_from_duration(item.Duration), false);
                // Zone_Click casts the button's Tag to int and looks it up in AllMeasuringPlaces.
                util.AddButtonCell(tr, new RoutedEventHandler(this.Zone_Click), item.Id, "СИ/Персонал");
            }

            AddExpertsInfo(doc);
            return doc;
        }

        private XMeasuringPlaceF7 GetMeasuringPlaceById(int Id)
        {
            XMeasuringPlaceF7 retVal = null;
            // An unknown Id leaves retVal null instead of throwing; Zone_Click then does nothing.
            AllMeasuringPlaces.TryGetValue(Id, out retVal);
            return retVal;
        }

        public void Zone_Click(object sender, RoutedEventArgs e)
        {
            Button b = (Button)sender;
            if (b != null)
            {
                // Expects the integer place Id that getXAML passed with this button.
                int id = (int)b.Tag;
                XMeasuringPlaceF7 mp = this.GetMeasuringPlaceById(id);
                if (mp != null)
                {
                    si_pers_frm frm = new si_pers_frm();
                    frm.si_grid.ItemsSource = mp.MeasuringTools;
                    frm.pers_grid.ItemsSource = mp.Workers;
                    // Modal: this blocks until the window showing the place's tools and workers is
                    // closed.
                    frm.ShowDialog();
                }
            }
        }

        public void ND_Click(object sender, RoutedEventArgs e)
        {
            Button b = (Button)sender;
            if (b != null)
            {
                nd_frm frm = new nd_frm();
                // Shows the factor-wide NormativeActs, the same for every place.
                frm.nd_grid.ItemsSource = this.NormativeActs;
                frm.ShowDialog();
            }
        }

    }
}
