/*
 * Renders the factor for work under raised gas or air pressure. Up to three XParam1102 parameters
 * are read from XML and written as numbered rows in a report table. load_kut2 is a separate,
 * lighter pass over the same XML shape. It only collects the worst working-conditions class and a
 * measurement date, and it also stores the element as cur_tag, which load reads later. getXAML
 * combines both results: a class-and-date table followed by the parameter table.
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
    /// Factor with id 1102. Each of the three parameters stays null unless its element is loaded,
    /// and null parameters produce no row.
    /// </summary>
    class XFactor1102 : XFactor    
    {
        public XFactor1102()
        {
            this.factor_id = 1102;
            Name = "AirGasHighPressureSpecificity";
            Caption = "Повышенное давления газовой и воздушной среды";
        }
        public XParam1102 AirGasHighPressure { get; set; }
        public XParam1102 OxigenNitrogenCarbonDioxideHighPartialPressure { get; set; }
        public XParam1102 MedicalOxigenHighPartialPressure { get; set; }
        /// <summary>
        /// Starts as "-" so the report shows a dash when no Date element was seen.
        /// </summary>
        public String izm_date = "-";
        /// <summary>
        /// Takes the element as the current tag, then scans only the three parameter elements for
        /// WorkingConditions and Date. Other parameter fields are not read here.
        /// </summary>
        public void load_kut2(XElement elt_com)
        {
            cur_tag = elt_com;
            String cur_name, par_name, par_value;
            foreach (XElement elt in elt_com.Elements())
            {
                cur_name = elt.Name.ToString();
                // A child matches if its name is any one of the three parameter names. Every other
                // element is skipped.
                if ((cur_name == "AirGasHighPressure") | (cur_name == "OxigenNitrogenCarbonDioxideHighPartialPressure") | (cur_name == "MedicalOxigenHighPartialPressure"))
                {
                    foreach (XElement elt_par in elt.Elements())
                    {
                        par_name = elt_par.Name.ToString();
                        switch (par_name)
                        {
                            case "WorkingConditions":
                                par_value = elt_par.Value;
                                // Keeps the class for which util.Val gives the larger number. For
                                // example, if the classes seen are, in order, one that util.Val
                                // ranks 2 and one it ranks 3, the second one ends up stored.
                                if (util.Val(par_value) > util.Val(this.WorkingConditions))
                                    this.WorkingConditions = par_value;
                                break;
                            case "Date":
                                // No comparison is made for dates: the last Date element read
                                // overwrites earlier ones.
                                this.izm_date = elt_par.Value;
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Relies on cur_tag being set beforehand, for example by load_kut2. Each recognised child
        /// creates a new XParam1102 with its display caption and loads it. A repeated element
        /// replaces the earlier instance.
        /// </summary>
        public override void load()
        {
            XElement elt_com = this.cur_tag;
            load_gen_data(elt_com);

            String cur_name;

            foreach (XElement elt in elt_com.Elements())
            {
                cur_name = elt.Name.ToString();
                switch (cur_name)
                {
                    case "AirGasHighPressure":
                        AirGasHighPressure = new XParam1102("Повышенное давление воздушной и (или) газовой среды (МПа)");
                        AirGasHighPressure.load(elt);
                        break;
                    case "OxigenNitrogenCarbonDioxideHighPartialPressure":
                        OxigenNitrogenCarbonDioxideHighPartialPressure = new XParam1102("Повышенное парциальное давление кислорода, азота и диоксида углерода, содержащихся в газовой среде (МПа)");
                        OxigenNitrogenCarbonDioxideHighPartialPressure.load(elt);
                        break;
                    case "MedicalOxigenHighPartialPressure":
                        MedicalOxigenHighPartialPressure = new XParam1102("Повышенное парциальное давление медицинского кислорода при применении для дыхания медицинского кислорода (МПа)");
                        MedicalOxigenHighPartialPressure.load(elt);
                        break;
                }
            }
        }

        public override FlowDocument getXAML()
        {
            FlowDocument doc = new FlowDocument();
            doc.Background = Brushes.White;//получаем общий документ
            util.AddParagraph(doc, Caption, FontHeaderSize, TextAlignment.Center, FontWeights.Bold);//добавляем заголовок

            //Таблица класса условий труда
            Table kut_table = util.ReadTable(Properties.Resources.tabl_kut_date);
            doc.Blocks.Add(kut_table);//добавляем в документ таблицу класса условий труда
            //печатаем список
            TableRow kut_row = util.AddTableRow(kut_table);           
            kut_row.FontWeight = FontWeights.Bold;
            util.AddCell(kut_row, TextAlignment.Center, "Работа в условиях повышенного давления газовой и воздушной среды в соответствии с приказом Минтруда и соцзащиты РФ №102н от 19.02.2015", false);
            util.AddCell(kut_row, TextAlignment.Center, this.WorkingConditions, false);
            util.AddCell(kut_row, TextAlignment.Center, this.izm_date, false);
            
            //Таблица показателей давления
            util.AddParagraph(doc, "Результаты измерения (оценки)", 14, TextAlignment.Center, FontWeights.Bold);//добавляем заголовок
            Table param_table = util.ReadTable(Properties.Resources.tabl_p1102);
            doc.Blocks.Add(param_table);//добавляем в документ
            // The counter advances only when a row is actually written, so numbering stays
            // continuous. For example, if only the first and third parameters are loaded, they are
            // numbered 1 and 2.
            int param_number = 1;
            if (this.AirGasHighPressure != null)
                this.AirGasHighPressure.WriteXAML(param_table, param_number++);
            if (this.OxigenNitrogenCarbonDioxideHighPartialPressure != null)
                this.OxigenNitrogenCarbonDioxideHighPartialPressure.WriteXAML(param_table, param_number++);
            if (this.MedicalOxigenHighPartialPressure != null)
                this.MedicalOxigenHighPartialPressure.WriteXAML(param_table, param_number++);
            
            return doc;
        }
    }
}
