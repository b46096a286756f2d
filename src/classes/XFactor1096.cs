/*
 * Reads one of two variants of a raised-pressure working-conditions factor from XML and renders it
 * as a WPF FlowDocument. The variants are divers (prot_type 1) and caisson work (prot_type 2).
 * load_kut2 records the source element in cur_tag and pulls a working-conditions class and a date
 * out of nested groups. load then reads cur_tag again, so it relies on cur_tag being set
 * beforehand, and builds an XParam1096 for each recognised child tag. getXAML writes a heading, a
 * header row with the title, class and date, and then one numbered row per loaded parameter. Each
 * parameter row reads prot_type back through its parent reference to choose one of its columns.
 */
using System;
using System.Windows.Documents;
using System.Windows.Media;
using evrario;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows;
using Newtonsoft.Json;
using evrario.classes.reports;

namespace evrario.classes
{
    class XFactor1096 : XFactor
    {
        /// <summary>
        /// Selects the variant and is read again by XParam1096.WriteXAML to pick between the Depth
        /// and ExcessPressure column.
        /// </summary>
        public int prot_type;
        /// <summary>
        /// Stays "-" when no Date element is met, so the header cell still shows a value.
        /// </summary>
        public string izm_date = "-";


        public XFactor1096(int type)
        {
            factor_id = 1096;
            prot_type = type;

            // Any type other than 1 or 2 leaves Name and Caption unset, and getXAML then adds no
            // title cell to the header row.
            switch (prot_type)
            {
                case 1:
                    Name = "DiverSpecificity";
                    Caption = "Повышенное давления газовой и воздушной среды (водолазы)";
                    break;
                case 2:
                    Name = "CaissonSpecificity";
                    Caption = "Повышенное давления газовой и воздушной среды (кессонные работы)";
                    break;
            }
        }

        /// <summary>
        /// Each parameter stays null until load meets its tag, and getXAML skips null ones. load
        /// does not check prot_type, so a caisson tag is loaded in a diver protocol too.
        /// </summary>
        public XParam1096 WaterAirGasHighPressureAndPressureChanges { get; set; } //Повышенное давление водной, воздушной и (или) газовой среды в зависимости от глубины, м
        public XParam1096 HighOrLowOxygenLess30PercentPressure { get; set; }//Повышенное или пониженное парциальное давление кислорода в зависимости от глубины, м
        public XParam1096 HighOxygenMore30PercentPressure { get; set; } //Повышенное парциальное давление кислорода при применении для дыхания искусственной дыхательной смеси в зависимости от глубины, м
        public XParam1096 HighNitrogenHeliumHydrogenCarbonDioxidePressure { get; set; }//Повышенное парциальное давление азота, гелия, водорода и диоксида углерода, содержащихся в дыхательной смеси в зависимости от глубины, м
        public XParam1096 HighAirPressureAndPressureChanges { get; set; }//Повышенное давление и перепады давления воздушной среды внутри кессона, МПа
        public XParam1096 HighNitrogenOxigenCarbonDioxidePresuure { get; set; }//Повышенное парциальное давление азота, кислорода и диоксида углерода, содержащихся в воздухе внутри кессона, МПа

        /// <summary>
        /// Walks two levels: the children of elt_com are groups, and only their children are
        /// inspected. A WorkingConditions value replaces the current one only when util.Val ranks
        /// it strictly higher. If util.Val yields 2, then 3, then 3, the second value is kept. Date
        /// is overwritten each time, so the last one in document order wins.
        /// </summary>
        public void load_kut2(XElement elt_com)
        {
            cur_tag = elt_com;

            String value;
            foreach (var group_el in elt_com.Elements())
            {
                foreach (var elt in group_el.Elements())
                {
                    switch (elt.Name.ToString())
                    {
                        case "WorkingConditions":
                            value = elt.Value;
                            // Inside the switch, continue moves to the next element of the inner
                            // loop, skipping the assignment below.
                            if (!(util.Val(value) > util.Val(WorkingConditions))) continue;

                            WorkingConditions = value;
                            break;
                        case "Date":
                            izm_date = elt.Value;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Uses cur_tag as set by load_kut2. A repeated tag builds a new parameter that replaces
        /// the earlier one. Unrecognised tags are ignored.
        /// </summary>
        public override void load()
        {
            var elt_com = cur_tag;
            load_gen_data(elt_com);

            foreach (var elt in elt_com.Elements())
            {
                String tag_name = elt.Name.ToString();
                switch (tag_name)
                {
                    case "WaterAirGasHighPressureAndPressureChanges":
                        WaterAirGasHighPressureAndPressureChanges = new XParam1096("Повышенное давление водной, воздушной и (или) газовой среды в зависимости от глубины, м", this);
                        WaterAirGasHighPressureAndPressureChanges.load(elt);
                        break;

                    case "HighOrLowOxygenLess30PercentPressure":
                        HighOrLowOxygenLess30PercentPressure = new XParam1096("Повышенное или пониженное парциальное давление кислорода в зависимости от глубины, м", this);
                        HighOrLowOxygenLess30PercentPressure.load(elt);
                        break;

                    case "HighOxygenMore30PercentPressure":
                        HighOxygenMore30PercentPressure = new XParam1096("Повышенное парциальное давление кислорода при применении для дыхания искусственной дыхательной смеси в зависимости от глубины, м", this);
                        HighOxygenMore30PercentPressure.load(elt);
                        break;

                    case "HighNitrogenHeliumHydrogenCarbonDioxidePressure":
                        HighNitrogenHeliumHydrogenCarbonDioxidePressure = new XParam1096("Повышенное парциальное давление азота, гелия, водорода и диоксида углерода, содержащихся в дыхательной смеси в зависимости от глубины, м", this);
                        HighNitrogenHeliumHydrogenCarbonDioxidePressure.load(elt);
                        break;

                    case "HighAirPressureAndPressureChanges":
                        HighAirPressureAndPressureChanges = new XParam1096("Повышенное давление и перепады давления воздушной среды внутри кессона, МПа", this);
                        HighAirPressureAndPressureChanges.load(elt);
                        break;

                    case "HighNitrogenOxigenCarbonDioxidePresuure":
                        HighNitrogenOxigenCarbonDioxidePresuure = new XParam1096("Повышенное парциальное давление азота, кислорода и диоксида углерода, содержащихся в воздухе внутри кессона, МПа", this);
                        HighNitrogenOxigenCarbonDioxidePresuure.load(elt);
                        break;
                }
            }
        }


        public override FlowDocument getXAML()
        {
            FlowDocument doc = new FlowDocument();
            doc.Background = Brushes.White;
            //Heading
            util.AddParagraph(doc, Caption, FontHeaderSize, TextAlignment.Center, FontWeights.Bold);
            // Header table built from the tabl_kut_date resource, with cells for title, class and
            // date.
            Table table = util.ReadTable(evrario.Properties.Resources.tabl_kut_date);
            doc.Blocks.Add(table);
            TableRow header_row = util.AddTableRow(table);
            header_row.FontWeight = FontWeights.Bold;

            if (prot_type == 1)
                util.AddCell(header_row, TextAlignment.Center, "Работа в условиях повышенного давления газовой и воздушной среды в соответствии с приказом  №96н от 18.02.2015 (водолазные работы)");
            if (prot_type == 2)
                util.AddCell(header_row, TextAlignment.Center, "Работа в условиях повышенного давления газовой и воздушной среды в соответствии с приказом  №96н от 18.02.2015 (кессонные работы)");

            util.AddCell(header_row, TextAlignment.Center, WorkingConditions);
            util.AddCell(header_row, TextAlignment.Center, izm_date);

            util.AddParagraph(doc, "Результаты измерения (оценки)", 14, TextAlignment.Center, FontWeights.Bold);

            //Таблица с нормативами
            Table table_norms = util.ReadTable(evrario.Properties.Resources.tabl_p1102);
            doc.Blocks.Add(table_norms);

            // Numbers only the parameters that exist, in the fixed order of the checks below and
            // not in XML order. If just the first and third are loaded, they get 1 and 2.
            int i = 1;

            if (WaterAirGasHighPressureAndPressureChanges != null)
                WaterAirGasHighPressureAndPressureChanges.WriteXAML(table_norms, i++);

            if (HighOrLowOxygenLess30PercentPressure != null)
                HighOrLowOxygenLess30PercentPressure.WriteXAML(table_norms, i++);

            if (HighOxygenMore30PercentPressure != null)
                HighOxygenMore30PercentPressure.WriteXAML(table_norms, i++);

            if (HighNitrogenHeliumHydrogenCarbonDioxidePressure != null)
                HighNitrogenHeliumHydrogenCarbonDioxidePressure.WriteXAML(table_norms, i++);

            if (HighAirPressureAndPressureChanges != null)
                HighAirPressureAndPressureChanges.WriteXAML(table_norms, i++);

            if (HighNitrogenOxigenCarbonDioxidePresuure != null)
                HighNitrogenOxigenCarbonDioxidePresuure.WriteXAML(table_norms, i++);

            return doc;
        }
    }
}
