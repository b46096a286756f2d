/*
 * Reads the microclimate section of a factor element into numbered places, each holding up to five
 * optional readings, and renders them as a flow document. load must run before getXAML, because
 * load creates the MeasuringPlaces list that getXAML walks. XMeasuringPlaceMicro turns each
 * MeasuringPlace element into readings. getXAML lays each place out as a bold header row followed
 * by one row per reading that is present. The buttons on a reading row get that reading object,
 * and ND_Click and Zone_Click read it back from the button's Tag to open the normative acts or the
 * tools and staff of that reading.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows;

namespace evrario.classes
{
    /// <summary>
    /// Microclimate: measuring places with up to five readings, each with its own tools, staff
    /// and normative acts.
    /// </summary>
    class XFactor11 : XFactor
    {
        /// <summary>
        /// Filled only by load, in the order the MeasuringPlace elements appear in the file; it
        /// stays null until load runs.
        /// </summary>
        public List<XMeasuringPlaceMicro> MeasuringPlaces;

        public XFactor11()
        {
            this.factor_id = 11;
            this.Name = "Microclimate";
            this.Caption = "Микроклимат";
        }

        public override void load()
        {
            // A fresh list is made on each call, so loading again replaces the places instead of
            // appending to them.
            MeasuringPlaces = new List<XMeasuringPlaceMicro>();
            int id = 0;
            XElement elt_com = this.cur_tag;

            this.load_gen_data(elt_com);

            foreach (XElement elt_info in elt_com.Elements("MeasuringPlace"))
            {
                // Ids are 1-based positions in the file: the third MeasuringPlace element gets Id
                // 3.
                id++;
                XMeasuringPlaceMicro place = new XMeasuringPlaceMicro();
                place.load(elt_info);
                // Set after place.load, so the position-based number is the place's final Id.
                place.Id = id;
                MeasuringPlaces.Add(place);
            }
        }

        /// <summary>
        /// The summary table, then one bold row per place followed by one row per reading that is
        /// present, and a row for the heat radiation dose of a reading that has one.
        /// </summary>
        public override FlowDocument getXAML()
        {
            FlowDocument doc = new FlowDocument();
            doc.Background = Brushes.White;
            util.AddParagraph(doc, this.Caption, FontHeaderSize, TextAlignment.Center, FontWeights.Bold);

            Table summary_table = util.ReadTable(Properties.Resources.tabl_emp_itog);
            doc.Blocks.Add(summary_table);

            TableRow tbr = util.AddTableRow(summary_table);
            tbr.FontWeight = FontWeights.Bold;
            util.AddCell(tbr, TextAlignment.Center, "Микроклимат");
            util.AddCell(tbr, TextAlignment.Center, WorkingConditions);

            util.AddParagraph(doc, "Результаты измерения", 14, TextAlignment.Center, FontWeights.Bold);
            Table results_table = util.ReadTable(Properties.Resources.tabl_micro_gen2);
            doc.Blocks.Add(results_table);
            // Row number of the place in the results table, counting from 1 in list order.
            int ct = 0;
            foreach (XMeasuringPlaceMicro mesplc in MeasuringPlaces)
            {
                ct++;

                tbr = util.AddTableRow(results_table);
                tbr.FontWeight = FontWeights.Bold;
                util.AddCell(tbr, TextAlignment.Center, ct.ToString());
                util.AddCell2(tbr, TextAlignment.Left, mesplc.Name, 6);

                // The readings always appear in this fixed order. A place with fewer readings
                // simply has fewer rows, because absent readings are null and are skipped.
                foreach (XMicroParam param in new XMicroParam[] { mesplc.AirTemperature, mesplc.AirSpeed, mesplc.AirHumidity, mesplc.ThermalLoadIndex, mesplc.HeatRadiationIntensity })
                {
                    if (param == null) continue;

                    string norm = param.NormValue;
                    // A range takes precedence over the single norm. With NormValueMin "18" and
                    // NormValueMax null the cell shows "18 - ". NormValue is shown only when both
                    // bounds are null.
                    if (param.NormValueMin != null || param.NormValueMax != null)
                    {
                        norm = param.NormValueMin + " - " + param.NormValueMax;
                    }

                    // Each reading row has seven cells: a blank number cell, the name, the
                    // measured value, the norm, the class and the two button cells.
                    tbr = util.AddTableRow(results_table);
                    util.AddCell(tbr, TextAlignment.Center, "");
                    util.AddCell(tbr, TextAlignment.Left, param.Name, true);
                    util.AddCell(tbr, TextAlignment.Center, param.GetMicroValue());
                    util.AddCell(tbr, TextAlignment.Center, norm);
                    util.AddCell(tbr, TextAlignment.Center, param.WorkingConditions);
                    // The reading itself is the tag, so the handlers need no lookup.
                    util.AddButtonCell(tbr, Zone_Click, param, "СИ/Персонал");
                    util.AddButtonCell(tbr, ND_Click, param, "НД");

                    // A reading whose DoseValue is the empty string gets no dose row. Otherwise a
                    // second row follows the reading, with the dose, its norm and its class.
                    if (param.DoseValue == "") continue;
                    tbr = util.AddTableRow(results_table);
                    util.AddCell(tbr, TextAlignment.Center, "");
                    util.AddCell(tbr, TextAlignment.Left, "Экспозиционная доза теплового облучения, Вт·ч", true);
                    util.AddCell(tbr, TextAlignment.Center, param.DoseValue);
                    util.AddCell(tbr, TextAlignment.Center, param.DoseNormValue);
                    util.AddCell(tbr, TextAlignment.Center, param.DoseWorkingConditions);
                    // The trailing cell given 2 stands where a reading row has its two button
                    // cells, so the dose row has no dialogs of its own.
                    util.AddCell2(tbr, TextAlignment.Center, "", 2);
                }
            }

            AddExpertsInfo(doc);
            return doc;
        }

        /// <summary>
        /// Shows, in a modal dialog, the normative acts of the reading held in the clicked button's
        /// Tag.
        /// </summary>
        public void ND_Click(object sender, RoutedEventArgs e)
        {
            XMicroParam param = (XMicroParam)((Button)sender).Tag;
            nd_frm frm = new nd_frm();
            frm.nd_grid.ItemsSource = param.NormativeActs;
            frm.ShowDialog();
        }

        /// <summary>
        /// Shows, in a modal dialog, the measuring tools and the staff of the reading held in the
        /// clicked button's Tag.
        /// </summary>
        public void Zone_Click(object sender, RoutedEventArgs e)
        {
            XMicroParam param = (XMicroParam)((Button)sender).Tag;
            si_pers_frm frm = new si_pers_frm();
            frm.si_grid.ItemsSource = param.MeasuringTools;
            frm.pers_grid.ItemsSource = param.Workers;
            frm.ShowDialog();
        }
    }

    /// <summary>
    /// One microclimate place; a reading absent from the file stays null.
    /// </summary>
    class XMeasuringPlaceMicro : XMeasuringPlace
    {
        public string Name { get; set; }
        public XMicroParam AirTemperature { get; set; }
        public XMicroParam AirSpeed { get; set; }
        public XMicroParam AirHumidity { get; set; }
        public XMicroParam ThermalLoadIndex { get; set; }
        public XMicroParam HeatRadiationIntensity { get; set; }

        /// <summary>
        /// This method hides the base load with new instead of overriding it. Only a variable typed
        /// XMeasuringPlaceMicro reaches this version, and XFactor11.load uses such a variable.
        /// </summary>
        public new void load(XElement elt_com)
        {
            // Base fields are read first; the switch then picks the readings out of the same
            // children.
            base.load(elt_com);
            // Unknown children are ignored. A repeated reading element replaces the earlier one,
            // so the last occurrence wins.
            foreach (XElement elt_info in elt_com.Elements())
            {
                switch (elt_info.Name.ToString())
                {
                    case "Name":
                        Name = elt_info.Value;
                        break;
                    case "AirTemperature":
                        // A reading is created only when its element exists, which leaves absent
                        // readings null for getXAML to skip.
                        AirTemperature = new XMicroParam("Температура воздуха, °С");
                        AirTemperature.load(elt_info);
                        break;
                    case "AirSpeed":
                        AirSpeed = new XMicroParam("Скорость движения воздуха, м/с");
                        AirSpeed.load(elt_info);
                        break;
                    case "AirHumidity":
                        AirHumidity = new XMicroParam("Относительная влажность воздуха, %");
                        AirHumidity.load(elt_info);
                        break;
                    case "ThermalLoadIndex":
                        ThermalLoadIndex = new XMicroParam("Индекс тепловой нагрузки среды (ТНС-индекс), °С");
                        ThermalLoadIndex.load(elt_info);
                        break;
                    case "HeatRadiationIntensity":
                        HeatRadiationIntensity = new XMicroParam("Интенсивность теплового облучения, Вт/м2");
                        HeatRadiationIntensity.load(elt_info);
                        break;
                }
            }
        }
    }
}
