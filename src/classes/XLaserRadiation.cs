/*
 * Loads the laser irradiation measurements of an XFactor9 and writes them into a WPF flow-document
 * Table. load sorts each SkinIrradiation, CorneaIrradiation and RetinaIrradiation child into its
 * own list, turning every MeasuringData inside into an XRadiation, which holds its pulse and
 * continuous modes as XIzmRadiation objects. fill_table, called after load, emits a bold caption
 * row for each non-empty group, then one numbered row per measurement, each followed by italic
 * rows for its modes. Row numbers come from the parent's iEmp counter, which this class increments
 * but never resets.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Xml.XPath;



namespace evrario.classes
{
    class XLaserRadiation
    {
        /// <summary>
        /// Used here only to reach the shared iEmp row counter while filling the table.
        /// </summary>
        private XFactor9 parent;

        /// <summary>
        /// Each list holds one entry per MeasuringData element, in document order. The lists are
        /// initialized here so fill_table can test Count even if load was never called.
        /// </summary>
        public List<XRadiation> SkinIrradiations = new List<XRadiation>();
        public List<XRadiation> CorneaIrradiations = new List<XRadiation>();
        public List<XRadiation> RetinaIrradiations = new List<XRadiation>();

        public XLaserRadiation(XFactor9 Factor9)
        {
            parent = Factor9;
        }

        public void load(XElement elt_com)
        {
            string nm;

            // Children with other names are ignored, and repeated group elements append to the
            // same list rather than replacing it.
            foreach (XElement elt in elt_com.Elements())
            {
                nm = elt.Name.ToString();
                switch (nm)
                {
                    case "SkinIrradiation":
                        loadSkinIrradiation(elt);
                        break;
                    case "CorneaIrradiation":
                        loadCorneaIrradiation(elt);
                        break;
                    case "RetinaIrradiation":
                        loadRetinaIrradiation(elt);
                        break;
                }
            }

        }

        private void loadSkinIrradiation(XElement elt_com)
        {
            string nm;

            XRadiation measdata;

            // Only MeasuringData children become records; each is parsed by XRadiation.load and
            // then appended. The cornea and retina loaders below follow the same steps for their
            // own lists.
            foreach (XElement elt in elt_com.Elements())
            {
                nm = elt.Name.ToString();
                switch (nm)
                {
                    case "MeasuringData":
                        measdata = new XRadiation();
                        measdata.load(elt);
                        this.SkinIrradiations.Add(measdata);
                        break;
                }
            }
        }

        private void loadCorneaIrradiation(XElement elt_com)
        {
            string nm;

            XRadiation measdata;

            foreach (XElement elt in elt_com.Elements())
            {
                nm = elt.Name.ToString();
                switch (nm)
                {
                    case "MeasuringData":
                        measdata = new XRadiation();
                        measdata.load(elt);
                        this.CorneaIrradiations.Add(measdata);
                        break;
                }
            }
        }

        private void loadRetinaIrradiation(XElement elt_com)
        {
            string nm;

            XRadiation measdata;

            foreach (XElement elt in elt_com.Elements())
            {
                nm = elt.Name.ToString();
                switch (nm)
                {
                    case "MeasuringData":
                        measdata = new XRadiation();
                        measdata.load(elt);
                        this.RetinaIrradiations.Add(measdata);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes a bold row of eight centered cells with the caption in the second one, so the
        /// caption sits above the place-name column of the measurement rows that fill_section
        /// writes after it.
        /// </summary>
        private void AddHeader(string cap, Table table)
        {
            TableRow tr = util.AddTableRow(table);
            tr.FontWeight = FontWeights.Bold;

            util.AddCell(tr, TextAlignment.Center, "", false);
            util.AddCell(tr, TextAlignment.Center, cap, false);
            util.AddCell(tr, TextAlignment.Center, "", false);
            util.AddCell(tr, TextAlignment.Center, "", false);
            util.AddCell(tr, TextAlignment.Center, "", false);
            util.AddCell(tr, TextAlignment.Center, "", false);
            util.AddCell(tr, TextAlignment.Center, "", false);
            util.AddCell(tr, TextAlignment.Center, "", false);
        }

        public void fill_table(Table table)
        {
            // A group with no measurements gets no caption row at all. The groups always appear in
            // the order skin, cornea, retina, whatever their order in the XML.
            if (this.SkinIrradiations.Count > 0)
            {
                fill_section(table, "Облучение кожи", this.SkinIrradiations);
            }

            if (this.CorneaIrradiations.Count > 0)
            {
                fill_section(table, "Облучение роговицы (передних сред глаза)", this.CorneaIrradiations);
            }

            if (this.RetinaIrradiations.Count > 0)
            {
                fill_section(table, "Облучение сетчатки глаза", this.RetinaIrradiations);
            }

        }

        private void fill_section(Table table, string cap, List<XRadiation> Irradiations)
        {
            AddHeader(cap, table);

            TableRow tr;

            foreach (XRadiation row in Irradiations)
            {
                // The counter is incremented before it is printed. If it starts at 0, the first
                // measurement is numbered 1, and the next section continues from the following
                // number instead of restarting.
                parent.iEmp += 1;

                tr = util.AddTableRow(table);

                util.AddCell(tr, TextAlignment.Center, parent.iEmp.ToString(), false);
                util.AddCell(tr, TextAlignment.Center, row.MeasuringPlaceName, false);
                util.AddCell(tr, TextAlignment.Center, row.Date, false);

                // The unit depends on EnergyValue alone. With EnergyValue 1.2 and NormEnergyValue
                // 5, both cells show the joule suffix. Without EnergyValue, the power pair is
                // shown with the watt suffix; if that pair is also missing, the cells hold only
                // the suffix.
                if (row.EnergyValue != null)
                {
                    util.AddCell(tr, TextAlignment.Center, row.EnergyValue + " (Дж)", false);
                }
                else
                {
                    util.AddCell(tr, TextAlignment.Center, row.PowerValue + " (Вт)", false);
                }

                if (row.EnergyValue != null)
                {
                    util.AddCell(tr, TextAlignment.Center, row.NormEnergyValue + " (Дж)", false);
                }
                else
                {
                    util.AddCell(tr, TextAlignment.Center, row.NormPowerValue + " (Вт)", false);
                }

                util.AddCell(tr, TextAlignment.Center, "", false);
                util.AddCell(tr, TextAlignment.Center, row.WorkingConditions, false);

                // The button is wired to this record's ND_Click, so each row opens its own list of
                // normative acts.
                util.AddButtonCell(tr, new RoutedEventHandler(row.ND_Click), 0, "НД");

                if (row.PulseRadiations.Count > 0)
                {
                    fill_izm_regim(table, row.PulseRadiations, "Импульсное излучение");
                }

                if (row.ContinuousRadiations.Count > 0)
                {
                    fill_izm_regim(table, row.ContinuousRadiations, "Непрерывное излучение");
                }
            }
        }

        /// <summary>
        /// Falls back step by step: energy if present, else power, else an empty cell. The norm
        /// cell checks EnergyValue first and then NormPowerValue, so a row with only PowerValue 3
        /// and NormPowerValue 10 shows 3 and 10 in watts.
        /// </summary>
        private void fill_izm(Table table, List<XIzmRadiation> izm_info, string caption)
        {
            TableRow tr;
            string str;

            foreach (XIzmRadiation row in izm_info)
            {
                tr = util.AddTableRow(table);
                tr.FontStyle = FontStyles.Italic;

                util.AddCell(tr, TextAlignment.Center, "", false);

                // Only the exact string "0" counts as single exposure; any other value, including
                // a missing ExposureType, is labelled as chronic.
                if (row.ExposureType == "0")
                {
                    str = " (однократное воздействие)";
                }
                else
                {
                    str = " (хроническое воздействие)";
                }

                util.AddCell(tr, TextAlignment.Center, caption + str, false);
                util.AddCell(tr, TextAlignment.Center, "", false);

                if (row.EnergyValue != null)
                {
                    util.AddCell(tr, TextAlignment.Center, row.EnergyValue + " (Дж)", false);
                }
                else if (row.PowerValue != null)
                {
                    util.AddCell(tr, TextAlignment.Center, row.PowerValue + " (Вт)", false);
                }
                else
                {
                    util.AddCell(tr, TextAlignment.Center, "", false);
                }

                if (row.EnergyValue != null)
                {
                    util.AddCell(tr, TextAlignment.Center, row.NormEnergyValue + " (Дж)", false);
                }
                else if (row.NormPowerValue != null)
                {
                    util.AddCell(tr, TextAlignment.Center, row.NormPowerValue + " (Вт)", false);
                }
                else
                {
                    util.AddCell(tr, TextAlignment.Center, "", false);
                }

                util.AddCell(tr, TextAlignment.Center, row.Duration + " (сек)", false);

                util.AddCell(tr, TextAlignment.Center, "", false);

                util.AddButtonCell(tr, new RoutedEventHandler(row.Zone_Click), 0, "СИ/Персонал");
            }
        }

        private void fill_izm_regim(Table table, List<XIzmRadiation> izm_info, string caption)
        {
            TableRow tr;
            string str;
            
            foreach (XIzmRadiation row in izm_info)
            {
                tr = util.AddTableRow(table);
                tr.FontStyle = FontStyles.Italic;

                util.AddCell(tr, TextAlignment.Center, "", false);

                if (row.ExposureType == "0")
                {
                    str = " (однократное воздействие)";
                }
                else
                {
                    str = " (хроническое воздействие)";
                }

                util.AddCell(tr, TextAlignment.Center, caption + str, false);

                string details = "";

                // Pulse parameters are added only when the caption exactly matches the text
                // fill_section passes for pulse modes. Changing that literal in one place but not
                // the other silently drops them.
                if (caption == "Импульсное излучение")
                {
                    details = "Длительность импульса (сек): " + row.PulseDuration + ";   Частота импульсов (Гц): " + row.PulseFrequency + ";   ";
                }

                details = details + "Длительность воздействия (сек): " + row.ExposureTime + 
                    ";   Общая длительность (сек): " + row.Duration + 
                    ";   Длина волны (нм): " + row.WaveLength + 
                    ";   Мощность (Вт): " + row.Power + 
                    ";   Диаметр выходного луча (мм): " + row.OutputBeamDiameter + 
                    ";   Класс опасности лазера: " + row.LaserDangerType;

                // AddHeader and fill_section write eight cells per row; here the three plain cells
                // plus the 5 passed to util.AddCell2 reach the same count.
                util.AddCell2(tr, TextAlignment.Center, details, 5);

                // Each mode row gets its own button bound to that XIzmRadiation's Zone_Click,
                // which lists the tools and workers resolved when it was loaded.
                util.AddButtonCell(tr, new RoutedEventHandler(row.Zone_Click), 0, "СИ/Персонал");
            }
        }

    }
}
