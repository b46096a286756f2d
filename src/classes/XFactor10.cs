/*
 * Renders the ionizing radiation factor as a printable report. load reads the staff group and up
 * to three radiation doses from the factor's XML element into XRadiationDose objects. getXAML then
 * builds a FlowDocument with a caption, a summary row, and a dose table that each present dose
 * fills in. Dose rows are numbered through the static XRadiationDose.row_number, so getXAML must
 * reset it before any dose writes its rows.
 */
using System;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Markup;

namespace evrario.classes
{
    /// <summary>
    /// Factor with id 10. Its doses stay null until load finds the matching XML elements, and
    /// getXAML skips any dose that is still null.
    /// </summary>
    class XFactor10 : XFactor
    {
        public XFactor10()
        {
            this.factor_id = 10;
            Name = "IonizingRadiation";
            Caption = "Ионизирующее излучение";
        }
        public String StaffGroup { get; set; }
        public XRadiationDose EffectiveDose { get; set; }
        public XRadiationDose EquivalentDoseLens { get; set; }
        public XRadiationDose EquivalentDoseSkinHandFoot { get; set; }
        /// <summary>
        /// Reads the common factor data first and then the factor's own child elements. The loop
        /// stops at the first XRadiation element, so any element after it is never read, including
        /// a StaffGroup placed later.
        /// </summary>
        public override void load()
        {
            XElement elt_com = this.cur_tag;
            load_gen_data(elt_com);

            String cur_name;
            foreach (XElement elt in elt_com.Elements())
            {
                cur_name = elt.Name.ToString();
                if (cur_name == "StaffGroup")
                {
                    StaffGroup = elt.Value;
                }
                else if (cur_name == "XRadiation")
                {
                    loadXRadiation(elt);
                    break;
                }
                

            }
        }
        /// <summary>
        /// Each known child element creates a fresh XRadiationDose with a fixed caption and lets it
        /// read its own subtree. If a dose element appears twice, the later one replaces the
        /// earlier. Unknown elements are ignored.
        /// </summary>
        private void loadXRadiation(XElement elt_com)
        {
            String cur_name;
            foreach (XElement elt in elt_com.Elements())
            {
                cur_name = elt.Name.ToString();
                switch (cur_name)
                {
                    case "EffectiveDose":
                        EffectiveDose = new XRadiationDose("Эффективная доза облучения, мЗв/год");
                        EffectiveDose.load(elt);
                        break;
                    case "EquivalentDoseLens":
                        EquivalentDoseLens = new XRadiationDose("Эквивалентная доза облучения в хрусталике глаза, мЗв/год");
                        EquivalentDoseLens.load(elt);
                        break;
                    case "EquivalentDoseSkinHandFoot":
                        EquivalentDoseSkinHandFoot = new XRadiationDose("Эквивалентная доза облучения в коже, кистях и стопах, мЗв/год");
                        EquivalentDoseSkinHandFoot.load(elt);
                        break;
                }
            }
        }

        

        public override FlowDocument getXAML()
        {
            // Resets the shared counter so this document's dose rows start at 1. Without the
            // reset, numbering would carry on from the last report built.
            XRadiationDose.row_number = 0;
            FlowDocument doc = new FlowDocument();
            doc.Background = Brushes.White;//получаем общий документ
            util.AddParagraph(doc, Caption, FontHeaderSize, TextAlignment.Center, FontWeights.Bold);//добавляем заголовок

            Table summary_table = util.ReadTable(Properties.Resources.tabl_emp_itog);
            doc.Blocks.Add(summary_table);//добавляем в документ итоговую таблицу

            // The summary row has two cells: the group caption and the factor's working-conditions
            // class.
            TableRow summary_row = util.AddTableRow(summary_table);
            summary_row.FontWeight = FontWeights.Bold;
            String group_caption = "Ионизирующее излучение";
            // Only the exact string "0" gives the group A caption. Null, empty or any other value
            // falls to group B.
            if (StaffGroup == "0")
                group_caption += " (Персонал группы А)";
            else
                group_caption += " (Персонал группы Б)";
            util.AddCell(summary_row, TextAlignment.Center, group_caption, false);
            util.AddCell(summary_row, TextAlignment.Center, this.WorkingConditions, false);

            util.AddParagraph(doc, "Результаты измерения", 14, TextAlignment.Center, FontWeights.Bold);//добавляем заголовок
            //Таблица доз облучения
            Table param_table = util.ReadTable(Properties.Resources.tabl_rad_gen);

            // The doses are written in a fixed order and each continues the shared numbering. For
            // example, with only the effective dose and the skin dose loaded, they get rows 1 and
            // 2.
            if (EffectiveDose != null)
            {
                EffectiveDose.fill_table(param_table);               
            }
            if (EquivalentDoseLens != null)
            {
                EquivalentDoseLens.fill_table(param_table);
            }
            if (EquivalentDoseSkinHandFoot != null)
            {
                EquivalentDoseSkinHandFoot.fill_table(param_table);  
            }

            doc.Blocks.Add(param_table);//добавляем в документ таблицу доз облучения
            this.AddExpertsInfo(doc);//добавляем эксперта
            return doc;
        }
    }
}
