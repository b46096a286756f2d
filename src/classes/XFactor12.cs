/*
 * Turns the XML section for the lighting factor into a list of measuring places and renders it as
 * a WPF FlowDocument report. load reads the element held in cur_tag, numbers each place from 1 and
 * indexes it by that number. getXAML must run after load, since it walks that list to build a
 * summary table, a results table and optional notes on natural and ultraviolet light. Each
 * parameter row carries two buttons whose tag holds the place number and parameter kind, and the
 * click handlers resolve that tag through the index to open dialogs with norms, tools or staff.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows;

namespace evrario.classes
{
    class XFactor12 : XFactor
    {
        /// <summary>
        /// Places in document order. getXAML numbers its rows by position in this list, so the
        /// displayed row number matches the Id given during load.
        /// </summary>
        public List<XMeasuringPlaceOsv> MeasuringPlaces;
        /// <summary>
        /// Maps the Id assigned in load to the same place objects held in MeasuringPlaces. The
        /// button handlers use it to find a place from a button tag.
        /// </summary>
        Dictionary<int, XMeasuringPlaceOsv> AllMeasuringPlaces;

        /// <summary>
        /// Raw text of the XML element. getXAML reacts only to exactly "true" or "false", so the
        /// empty default or any other casing adds no sentence.
        /// </summary>
        public string IsUltravioletLightPresent { get; set; }
        public string IsNoNaturalLight { get; set; }


        public XFactor12()
        {
            this.factor_id = 12;
            this.Name = "LightEnvironment";
            this.Caption = "Параметры световой среды";
            // With these empty defaults, the report shows no note about natural or ultraviolet
            // light when the XML lacks these elements.
            IsUltravioletLightPresent = "";
            IsNoNaturalLight = "";
        }

        /// <summary>
        /// Rebuilds both collections on every call, so ids restart at 1 and a second load replaces
        /// the first rather than appending to it. Child elements with other names are skipped.
        /// </summary>
        public override void load()
        {
            MeasuringPlaces = new List<XMeasuringPlaceOsv>();
            AllMeasuringPlaces = new Dictionary<int, XMeasuringPlaceOsv>();
            int id = 0;
            // cur_tag must already hold the factor's element; general data is read from it before
            // any places.
            XElement elt_com = this.cur_tag;

            this.load_gen_data(elt_com);

            String elt_name = "";
            foreach (XElement elt_info in elt_com.Elements())
            {
                elt_name = elt_info.Name.ToString();
                switch (elt_name)
                {
                    case "MeasuringPlace":
                        // Both place kinds share one counter, so ids are unique across them. For
                        // example, MeasuringPlace, OpenTerritoryDaytime, MeasuringPlace get ids 1,
                        // 2, 3, and the dictionary Add never meets a duplicate key.
                        id++;
                        XMeasuringPlaceOsv place = new XMeasuringPlaceOsv();
                        place.load(elt_info);
                        // Id is set after place.load, so anything load writes into Id is
                        // overwritten.
                        place.Id = id;
                        MeasuringPlaces.Add(place);
                        AllMeasuringPlaces.Add(id, place); 
                        break;

                    case "OpenTerritoryDaytime":
                        id++;
                        XMeasuringPlaceOsv open_place = new XMeasuringPlaceOsv();
                        open_place.load(elt_info);
                        // These are set after load, so the fixed values replace any Name or
                        // WorkingConditions the element carried.
                        open_place.Name = "Pабота на открытой территории в дневное время суток";
                        open_place.WorkingConditions = "-";
                        open_place.Id = id;
                        MeasuringPlaces.Add(open_place);
                        AllMeasuringPlaces.Add(id, open_place);
                        break;
                        
                    case "IsUltravioletLightPresent":
                        IsUltravioletLightPresent = elt_info.Value;
                        break;

                    case "IsNoNaturalLight":
                        IsNoNaturalLight = elt_info.Value;
                        break;
                }
            }
        }

        public override FlowDocument getXAML()
        {
            FlowDocument doc = new FlowDocument();
            doc.Background = Brushes.White;
            util.AddParagraph(doc, this.Caption, FontHeaderSize, TextAlignment.Center, FontWeights.Bold);

            // Collects up to two sentences. For example, IsNoNaturalLight "true" and
            // IsUltravioletLightPresent "false" give the no-natural-light sentence, then ";\n",
            // then the sentence about absent ultraviolet measures.
            string underground_note = "";
            if (IsNoNaturalLight == "true")
            {
                underground_note = "На рабочем месте отсутствует естественное освещение в течение всего рабочего дня";
            }

            if (IsUltravioletLightPresent == "true")
            {
                if (underground_note != "")
                {
                    underground_note += ";\n";
                }
                underground_note += "На рабочем месте имеются профилактические мероприятия по ультрафиолетовому облучению работников.";
            }

            if (IsUltravioletLightPresent == "false")
            {
                if (underground_note != "")
                {
                    underground_note += ";\n";
                }
                underground_note += "На рабочем месте отсутствуют профилактические мероприятия по ультрафиолетовому облучению работников.";
            }


            // The heading and paragraph appear only when at least one flag produced a sentence.
            if (underground_note != "")
            {
                underground_note = "Особенности СОУТ на подземных работах (приказ 996н):\n" + underground_note;
                util.AddParagraph(doc, underground_note, 12, TextAlignment.Left, FontWeights.Normal);
            }

            string room996 = "";


            // The summary table gets a single bold row that pairs the lighting label with this
            // factor's WorkingConditions.
            Table summary_table = util.ReadTable(Properties.Resources.tabl_emp_itog);
            doc.Blocks.Add(summary_table);

            TableRow tbr = util.AddTableRow(summary_table);
            tbr.FontWeight = FontWeights.Bold;
            util.AddCell(tbr, TextAlignment.Center, "Освещение");
            util.AddCell(tbr, TextAlignment.Center, WorkingConditions);

            //Результаты измерений
            util.AddParagraph(doc, "Результаты измерения", 14, TextAlignment.Center, FontWeights.Bold);
            Table results_table = util.ReadTable(Properties.Resources.tabl_micro_gen);
            doc.Blocks.Add(results_table);
            int ct = 0;
            // Each place adds a bold header row, then one row per parameter that load found.
            // Absent parameters are null and produce no row and no buttons.
            foreach (XMeasuringPlaceOsv mesplc in MeasuringPlaces)
            {
                ct++;

                // Header rows and parameter rows both add nine cells, so their columns line up:
                // number, name, date, blank, order marker, share of shift from Duration, working
                // conditions, and two cells that parameter rows fill with buttons.
                tbr = util.AddTableRow(results_table);
                tbr.FontWeight = FontWeights.Bold;
                // ct counts from 1 in list order, which equals the Id assigned in load because
                // both follow the same element order.
                util.AddCell(tbr, TextAlignment.Center, ct.ToString());
                util.AddCell(tbr, TextAlignment.Center, mesplc.Name);
                util.AddCell(tbr, TextAlignment.Center, mesplc.Date);
                util.AddCell(tbr, TextAlignment.Center, "");

                // Any non-empty RoomType996n marks the place. XMeasuringPlaceOsv.load resets it to
                // empty first, so a place without that element shows a blank cell.
                if (mesplc.RoomType996n != "")
                {
                    room996 = "Приказ 996н";
                }
                else
                {
                    room996 = "";
                }
                util.AddCell(tbr, TextAlignment.Center, room996);
                util.AddCell(tbr, TextAlignment.Center, util.get_procent_from_duration(mesplc.Duration));
                util.AddCell(tbr, TextAlignment.Center, mesplc.WorkingConditions);
                util.AddCell(tbr, TextAlignment.Center, "");
                util.AddCell(tbr, TextAlignment.Center, "");

                // Parameter rows come in a fixed order whatever the XML order: general, combined
                // total, combined from general, direct glare, reflected glare.
                if (mesplc.GeneralIllumination != null)
                {
                    tbr = util.AddTableRow(results_table);
                    util.AddCell(tbr, TextAlignment.Center, "");
                    util.AddCell(tbr, TextAlignment.Center, mesplc.GeneralIllumination.Name);
                    util.AddCell(tbr, TextAlignment.Center, "");

                    util.AddCell(tbr, TextAlignment.Center, mesplc.GeneralIllumination.Value);
                    util.AddCell(tbr, TextAlignment.Center, mesplc.GeneralIllumination.NormValue);
                    util.AddCell(tbr, TextAlignment.Center, "");
                    util.AddCell(tbr, TextAlignment.Center, mesplc.GeneralIllumination.WorkingConditions);

                    // Both buttons of the row share this one tag object; which handler fires, not
                    // the tag, decides which dialog opens.
                    button_tag btn_tag;
                    btn_tag = new button_tag();
                    btn_tag.Id = mesplc.Id;
                    btn_tag.osv_param = osv_params.GeneralIllumination;
                    util.AddButtonCell(tbr, Zone_Click, btn_tag, "СИ/Персонал");
                    util.AddButtonCell(tbr, ND_Click, btn_tag, "НД");
                }

                if (mesplc.CombinedIlluminationTotal != null)
                {
                    tbr = util.AddTableRow(results_table);
                    util.AddCell(tbr, TextAlignment.Center, "");
                    util.AddCell(tbr, TextAlignment.Center, mesplc.CombinedIlluminationTotal.Name);
                    util.AddCell(tbr, TextAlignment.Center, "");

                    util.AddCell(tbr, TextAlignment.Center, mesplc.CombinedIlluminationTotal.Value);
                    util.AddCell(tbr, TextAlignment.Center, mesplc.CombinedIlluminationTotal.NormValue);
                    util.AddCell(tbr, TextAlignment.Center, "");
                    util.AddCell(tbr, TextAlignment.Center, mesplc.CombinedIlluminationTotal.WorkingConditions);

                    button_tag btn_tag;
                    btn_tag = new button_tag();
                    btn_tag.Id = mesplc.Id;
                    btn_tag.osv_param = osv_params.CombinedIlluminationTotal;
                    util.AddButtonCell(tbr, Zone_Click, btn_tag, "СИ/Персонал");
                    util.AddButtonCell(tbr, ND_Click, btn_tag, "НД");
                }

                if (mesplc.CombinedIlluminationFromGeneral != null)
                {
                    tbr = util.AddTableRow(results_table);
                    util.AddCell(tbr, TextAlignment.Center, "");
                    util.AddCell(tbr, TextAlignment.Center, mesplc.CombinedIlluminationFromGeneral.Name);
                    util.AddCell(tbr, TextAlignment.Center, "");

                    util.AddCell(tbr, TextAlignment.Center, mesplc.CombinedIlluminationFromGeneral.Value);
                    util.AddCell(tbr, TextAlignment.Center, mesplc.CombinedIlluminationFromGeneral.NormValue);
                    util.AddCell(tbr, TextAlignment.Center, "");
                    util.AddCell(tbr, TextAlignment.Center, mesplc.CombinedIlluminationFromGeneral.WorkingConditions);

                    button_tag btn_tag;
                    btn_tag = new button_tag();
                    btn_tag.Id = mesplc.Id;
                    btn_tag.osv_param = osv_params.CombinedIlluminationFromGeneral;
                    util.AddButtonCell(tbr, Zone_Click, btn_tag, "СИ/Персонал");
                    util.AddButtonCell(tbr, ND_Click, btn_tag, "НД");
                }

                if (mesplc.DirectGlare != null)
                {
                    tbr = util.AddTableRow(results_table);
                    util.AddCell(tbr, TextAlignment.Center, "");
                    util.AddCell(tbr, TextAlignment.Center, mesplc.DirectGlare.Name);
                    util.AddCell(tbr, TextAlignment.Center, "");

                    // Glare readings show "-" in both the value and the norm columns; their norm
                    // is not displayed.
                    util.AddCell(tbr, TextAlignment.Center, "-");
                    util.AddCell(tbr, TextAlignment.Center, "-");
                    util.AddCell(tbr, TextAlignment.Center, "");
                    util.AddCell(tbr, TextAlignment.Center, mesplc.DirectGlare.WorkingConditions);

                    button_tag btn_tag;
                    btn_tag = new button_tag();
                    btn_tag.Id = mesplc.Id;
                    btn_tag.osv_param = osv_params.DirectGlare;
                    // Glare buttons are labelled for personnel only, matching Zone_Click, which
                    // opens the dialog for glare with the tools tab disabled.
                    util.AddButtonCell(tbr, Zone_Click, btn_tag, "Персонал");
                    util.AddButtonCell(tbr, ND_Click, btn_tag, "НД");
                }

                if (mesplc.ReflectedGlare != null)
                {
                    tbr = util.AddTableRow(results_table);
                    util.AddCell(tbr, TextAlignment.Center, "");
                    util.AddCell(tbr, TextAlignment.Center, mesplc.ReflectedGlare.Name);
                    util.AddCell(tbr, TextAlignment.Center, "");

                    util.AddCell(tbr, TextAlignment.Center, "-");
                    util.AddCell(tbr, TextAlignment.Center, "-");
                    util.AddCell(tbr, TextAlignment.Center, "");
                    util.AddCell(tbr, TextAlignment.Center, mesplc.ReflectedGlare.WorkingConditions);

                    button_tag btn_tag;
                    btn_tag = new button_tag();
                    btn_tag.Id = mesplc.Id;
                    btn_tag.osv_param = osv_params.ReflectedGlare;
                    util.AddButtonCell(tbr, Zone_Click, btn_tag, "Персонал");
                    util.AddButtonCell(tbr, ND_Click, btn_tag, "НД");
                }
            }

            // Expert details go at the end, after all places.
            AddExpertsInfo(doc);
            return doc;
        }

        /// <summary>
        /// Reads back the tag set in getXAML. The sender is cast to Button, so this handler is
        /// meant only for the buttons built there. A button exists only for a parameter that load
        /// found, so the parameter it names was non-null when the row was built.
        /// </summary>
        public void ND_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn != null)
            {
                button_tag btn_tag = (button_tag)btn.Tag;

                XMeasuringPlaceOsv place = GetMeasuringPlaceById(btn_tag.Id);
                if (place == null) return;
                switch (btn_tag.osv_param)
                {
                    case osv_params.GeneralIllumination:
                        ShowND(place.GeneralIllumination.NormativeActs);
                        break;

                    case osv_params.CombinedIlluminationFromGeneral:
                        ShowND(place.CombinedIlluminationFromGeneral.NormativeActs);
                        break;

                    case osv_params.CombinedIlluminationTotal:
                        ShowND(place.CombinedIlluminationTotal.NormativeActs);
                        break;

                    case osv_params.DirectGlare:
                        ShowND(place.DirectGlare.NormativeActs);
                        break;

                    case osv_params.ReflectedGlare:
                        ShowND(place.ReflectedGlare.NormativeActs);
                        break;
                }

            }
        }
        /// <summary>
        /// Opens a modal dialog that lists the given normative acts; ShowDialog blocks until the
        /// dialog closes.
        /// </summary>
        private void ShowND(List<string> NormativeActs)
        {
            nd_frm frm = new nd_frm();
            frm.nd_grid.ItemsSource = NormativeActs;
            frm.ShowDialog();
        }

        /// <summary>
        /// Glare parameters pass flag 1 so the dialog opens on the personnel tab. Other parameters
        /// use the default of 0.
        /// </summary>
        public void Zone_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn != null)
            {
                button_tag btn_tag = (button_tag)btn.Tag;

                XMeasuringPlaceOsv place = GetMeasuringPlaceById(btn_tag.Id);
                if (place == null) return;
                switch (btn_tag.osv_param)
                {
                    case osv_params.GeneralIllumination:
                        ShowSIPers(place.GeneralIllumination.MeasuringTools, place.GeneralIllumination.Workers);
                        break;

                    case osv_params.CombinedIlluminationFromGeneral:
                        ShowSIPers(place.CombinedIlluminationFromGeneral.MeasuringTools, place.CombinedIlluminationFromGeneral.Workers);
                        break;

                    case osv_params.CombinedIlluminationTotal:
                        ShowSIPers(place.CombinedIlluminationTotal.MeasuringTools, place.CombinedIlluminationTotal.Workers);
                        break;

                    case osv_params.DirectGlare:
                        ShowSIPers(place.DirectGlare.MeasuringTools, place.DirectGlare.Workers, 1);
                        break;

                    case osv_params.ReflectedGlare:
                        ShowSIPers(place.ReflectedGlare.MeasuringTools, place.ReflectedGlare.Workers, 1);
                        break;
                }
                
            }
        }
        
        /// <summary>
        /// A flag of 1 disables the measuring-tools tab and preselects the personnel tab. Any other
        /// value leaves the dialog's default tab state.
        /// </summary>
        private void ShowSIPers(List<XMeasuringTool> MeasuringTools, List<XWorker> Workers, int flag = 0)
        {
            si_pers_frm frm = new si_pers_frm();
            frm.si_grid.ItemsSource = MeasuringTools;
            frm.pers_grid.ItemsSource = Workers;
            if (flag == 1)
            {
                frm.si_tab.IsEnabled = false;
                frm.pers_tab.IsSelected = true;
            }
            frm.ShowDialog();
        }

        /// <summary>
        /// TryGetValue leaves m null when the id is absent, so callers get null rather than an
        /// exception and return early.
        /// </summary>
        private XMeasuringPlaceOsv GetMeasuringPlaceById(int Id)
        {
            XMeasuringPlaceOsv m = null;
            AllMeasuringPlaces.TryGetValue(Id, out m);
            return m;
        }
    }
}
