/*
 * Reads the labour-intensity factor (factor_id 14) from an XML element and renders it as a WPF
 * FlowDocument. load walks the element's children. It keeps the Date text and turns each
 * recognised indicator element into an XNaprParam that parses its own children, including
 * indicators nested inside three grouping elements. getXAML then builds a caption, a header table
 * with the inherited WorkingConditions and the date, and a results table where each loaded
 * indicator adds one numbered row, followed by the experts block. load must run before getXAML,
 * because indicators that were never loaded stay null and are left out.
 */
using System.Xml.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace evrario.classes
{
    class XFactor14: XFactor
    {
        /// <summary>
        /// Holds the text of the Date child; the "-" default is what the header table shows when
        /// the element has no Date child.
        /// </summary>
        public string izm_date = "-";

        /// <summary>
        /// Sets the factor number, the internal name and the caption that getXAML prints as the
        /// document heading.
        /// </summary>
        public XFactor14()
        {
            factor_id = 14;
            Name = "LabourIntensity";
            Caption = "Напряженность трудового процесса";
        }

        /// <summary>
        /// Each indicator stays null until load meets its element, and getXAML relies on that null
        /// to leave the indicator out of the table.
        /// </summary>
        public XNaprParam SignalDensity { get; set; }
        public XNaprParam ObjectsUnderControl { get; set; }
        public XNaprParam OpticalInstrumentUsage { get; set; }
        public XNaprParam VocalLoad { get; set; }
        public XNaprParam OperationMonotony { get; set; }
        public XNaprParam ControlMonotony { get; set; }
        public XNaprParam RaptAttentionTime { get; set; }
        public XNaprParam DangerousOperations { get; set; }
        public XNaprParam EspeciallyDangerousOperations { get; set; }
        public XNaprParam DangerousProcedures { get; set; }

        public XNaprParam EspeciallyDangerousProcedures { get; set; }

        /// <summary>
        /// The p433_ indicators come only from children of ExplosiveMaterialSpecificity. Two of
        /// them share element names with indicators under
        /// TechnogenicSourcesOfIonizingRadiationSpecificity, so the enclosing group decides which
        /// property is filled.
        /// </summary>
        public XNaprParam p433_ExecutionDurationOfDangerousOperations { get; set; }
        public XNaprParam p433_StayDurationInEspeciallyDangerousWorkingArea { get; set; }
        public XNaprParam p433_DangerousOperations { get; set; }
        public XNaprParam p433_EspeciallyDangerousOperations { get; set; }

        /// <summary>
        /// Reads cur_tag, the element held by the base class. Children whose names are not listed
        /// below are skipped. A repeated child creates a fresh XNaprParam that replaces the one
        /// read before.
        /// </summary>
        public override void load()
        {
            XElement elem_xml = cur_tag;
            // The whole element goes to the inherited load_gen_data first; the loop then reads
            // only the children this factor knows.
            load_gen_data(elem_xml);
            foreach (XElement elt_main in elem_xml.Elements())
            {
                string elt_name = elt_main.Name.ToString();
                switch (elt_name)
                {
                    // The date is kept as raw text, with no parsing or checking.
                    case "Date":
                        izm_date = elt_main.Value;
                        break;
                    case "SignalDensity":
                        // Each case builds the indicator with its display caption, which becomes
                        // the row text in getXAML, and then lets it parse the child's own
                        // elements.
                        SignalDensity = new XNaprParam("Плотность сигналов (световых и звуковых) и сообщений в среднем за 1 час работы, ед.");
                        SignalDensity.load(elt_main);
                        break;
                    case "ObjectsUnderControl":
                        ObjectsUnderControl = new XNaprParam("Число производственных объектов одновременного наблюдения");
                        ObjectsUnderControl.load(elt_main);
                        break;
                    case "OpticalInstrumentUsage":
                        OpticalInstrumentUsage = new XNaprParam("Работа с оптическими приборами (% времени смены)");
                        OpticalInstrumentUsage.load(elt_main);
                        break;
                    case "VocalLoad":
                        VocalLoad = new XNaprParam("Нагрузка на голосовой аппарат (суммарное количество часов, наговариваемое в неделю)");
                        VocalLoad.load(elt_main);
                        break;
                    case "OperationMonotony":
                        OperationMonotony = new XNaprParam("Число элементов (приемов), необходимых для реализации простого задания или многократно повторяющихся операций");
                        OperationMonotony.load(elt_main);
                        break;
                    case "ControlMonotony":
                        ControlMonotony = new XNaprParam("Монотонность производственной обстановки (время пассивного наблюдения за ходом технологического процесса в % от времеи смены)");
                        ControlMonotony.load(elt_main);
                        break;
                    case "RaptAttentionTime":
                        RaptAttentionTime = new XNaprParam("Длительность сосредоточенного наблюдения (в % от времени смены)");
                        RaptAttentionTime.load(elt_main);
                        break;

                    // Grouping elements carry no values of their own; only their direct children
                    // are matched, one level deep.
                    case "TechnogenicSourcesOfIonizingRadiationSpecificity":
                        foreach (XElement elt_chld in elt_main.Elements())
                        {
                            string elt_chld_name = elt_chld.Name.ToString();
                            switch (elt_chld_name)
                            {
                                case "DangerousOperations":
                                    DangerousOperations = new XNaprParam("Число разнотипных опасных операций при однократном выполнении на рабочем месте в течение рабочего дня (смены)");
                                    DangerousOperations.load(elt_chld);
                                    break;
                                case "EspeciallyDangerousOperations":
                                    EspeciallyDangerousOperations = new XNaprParam("Число разнотипных особо опасных операций при однократном выполнении на рабочем месте в течение рабочего дня (смены)");
                                    EspeciallyDangerousOperations.load(elt_chld);
                                    break;
                            }
                        }
                        break;
                    // Same one-level walk as above, for the two procedure counts.
                    case "PsychiatricDisorderSpecificity":
                        foreach (XElement elt_chld in elt_main.Elements())
                        {
                            string elt_chld_name = elt_chld.Name.ToString();
                            switch (elt_chld_name)
                            {
                                case "DangerousProcedures":
                                    DangerousProcedures = new XNaprParam("Число действий, направленных на непосредственное оказание психиатрической и иной медицинской помощи (опасные процедуры)");
                                    DangerousProcedures.load(elt_chld);
                                    break;
                                case "EspeciallyDangerousProcedures":
                                    EspeciallyDangerousProcedures = new XNaprParam("Число действий, направленных на непосредственное оказание психиатрической и иной медицинской помощи (особо опасные процедуры)");
                                    EspeciallyDangerousProcedures.load(elt_chld);
                                    break;
                            }
                        }
                        break;

                    // All four indicators read from this group land in the p433_ properties.
                    case "ExplosiveMaterialSpecificity":
                        foreach (XElement elt_chld in elt_main.Elements())
                        {
                            string elt_chld_name = elt_chld.Name.ToString();
                            switch (elt_chld_name)
                            {
                                case "ExecutionDurationOfDangerousOperations":
                                    p433_ExecutionDurationOfDangerousOperations = new XNaprParam("Работы (в организациях промышленности боеприпасов и спецхимии), связанные с выполнением опасных операций (% времени смены)");
                                    p433_ExecutionDurationOfDangerousOperations.load(elt_chld);
                                    break;
                                case "StayDurationInEspeciallyDangerousWorkingArea":
                                    p433_StayDurationInEspeciallyDangerousWorkingArea = new XNaprParam("Работы  (в организациях промышленности боеприпасов и спецхимии), выполняемые в местах, где осуществляются опасные и (или) особо опасные операции (% времени смены)");
                                    p433_StayDurationInEspeciallyDangerousWorkingArea.load(elt_chld);
                                    break;
                                // Here DangerousOperations fills p433_DangerousOperations, not the
                                // DangerousOperations property from the first group, so both can
                                // be present and each gets its own row.
                                case "DangerousOperations":
                                    p433_DangerousOperations = new XNaprParam("Число разнотипных опасных операций (в организациях, связанных с эксплуатацией радиационно опасных и ядерно опасных производств), однократно выполняемых в течение рабочего дня (смены)");
                                    p433_DangerousOperations.load(elt_chld);
                                    break;
                                case "EspeciallyDangerousOperations":
                                    p433_EspeciallyDangerousOperations = new XNaprParam("Число разнотипных особо опасных операций (в организациях, связанных с эксплуатацией радиационно опасных и ядерно опасных производств), однократно выполняемых в течение рабочего дня (смены)");
                                    p433_EspeciallyDangerousOperations.load(elt_chld);
                                    break;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a fresh document on every call from the state left by load, in four parts:
        /// heading, header table, results table and the inherited experts block.
        /// </summary>
        public override FlowDocument getXAML()
        {
            FlowDocument fd = new FlowDocument();
            fd.Background = Brushes.White;
            util.AddParagraph(fd, Caption , FontHeaderSize, TextAlignment.Center, FontWeights.Bold);

            // The header table's layout comes from the tabl_kut_date resource. One bold row is
            // then added with the factor caption, the inherited WorkingConditions and the
            // measurement date.
            Table docTable = util.ReadTable(Properties.Resources.tabl_kut_date);
            fd.Blocks.Add(docTable);

            TableRow tr_header = util.AddTableRow(docTable);
            tr_header.FontWeight = FontWeights.Bold;
            util.AddCell(tr_header, TextAlignment.Center, "Напряженность трудового процесса", false);
            util.AddCell(tr_header, TextAlignment.Center, WorkingConditions, false);
            util.AddCell(tr_header, TextAlignment.Center, izm_date, false);

            util.AddParagraph(fd, "Результаты измерения (оценки)", 14, TextAlignment.Center, FontWeights.Bold);

            // The results table starts from the tabl_tyag resource layout; each indicator adds one
            // row through XNaprParam.WriteXAML.
            Table table_tyag = util.ReadTable(Properties.Resources.tabl_tyag);
            fd.Blocks.Add(table_tyag);
            // Numbers count only the indicators that are present, so they leave no gaps: if only
            // SignalDensity and VocalLoad were loaded, they get rows 1 and 2.
            int i = 1;
            if (SignalDensity != null) SignalDensity.WriteXAML(table_tyag, i++);
            if (ObjectsUnderControl != null) ObjectsUnderControl.WriteXAML(table_tyag, i++);
            if (OpticalInstrumentUsage != null) OpticalInstrumentUsage.WriteXAML(table_tyag, i++);
            if (VocalLoad != null) VocalLoad.WriteXAML(table_tyag, i++);
            if (OperationMonotony != null) OperationMonotony.WriteXAML(table_tyag, i++);
            if (ControlMonotony != null) ControlMonotony.WriteXAML(table_tyag, i++);
            if (RaptAttentionTime != null) RaptAttentionTime.WriteXAML(table_tyag, i++);
            // The fixed order of these calls sets the row order, whatever order the elements had
            // in the XML.
            if (DangerousOperations != null) DangerousOperations.WriteXAML(table_tyag, i++);
            if (EspeciallyDangerousOperations != null) EspeciallyDangerousOperations.WriteXAML(table_tyag, i++);
            if (DangerousProcedures != null) DangerousProcedures.WriteXAML(table_tyag, i++);
            if (EspeciallyDangerousProcedures != null) EspeciallyDangerousProcedures.WriteXAML(table_tyag, i++);
            if (p433_ExecutionDurationOfDangerousOperations != null) p433_ExecutionDurationOfDangerousOperations.WriteXAML(table_tyag, i++);
            if (p433_StayDurationInEspeciallyDangerousWorkingArea != null) p433_StayDurationInEspeciallyDangerousWorkingArea.WriteXAML(table_tyag, i++);
            if (p433_DangerousOperations != null) p433_DangerousOperations.WriteXAML(table_tyag, i++);
            if (p433_EspeciallyDangerousOperations != null) p433_EspeciallyDangerousOperations.WriteXAML(table_tyag, i++);

            
            // Experts information is appended after the results table, at the end of the document.
            AddExpertsInfo(fd);

            return fd;
        }
    }
}
