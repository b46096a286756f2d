/*
 * Models factor 9, non-ionizing radiation, as a set of optional XElectricField measurements loaded
 * from XML and rendered into a WPF FlowDocument. load walks the factor element and hands each
 * group to a private loader. Each loader creates one XElectricField per recognized child tag,
 * passing this object as parent, and some groups also raise an Is... flag. getXAML resets iEmp and
 * builds a summary table and a results table. In the results table it writes a bold header before
 * each group that was loaded, then the rows of each non-null field in a fixed order, so the fields
 * number their rows through the shared iEmp counter.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml.Linq;

namespace evrario.classes
{
    /// <summary>
    /// A field property left null means its tag was absent from the XML. getXAML skips null fields,
    /// so a null field is simply not printed.
    /// </summary>
    class XFactor9 : XFactor
    {
        /// <summary>
        /// factor_id, Name and Caption are inherited members set here. getXAML prints Caption as
        /// the document heading.
        /// </summary>
        public XFactor9()
        {
            this.factor_id = 9;
            Name = "NonionizingRadiation";
            Caption = "Неионизирующее излучение";
            iEmp = 0;
        }

        /// <summary>
        /// Set to 0 at the start of getXAML, so every document numbers its rows from 1.
        /// </summary>
        public int iEmp { get; set; }

        /// <summary>
        /// Raised by load whenever a 50 Hz group element is present, even one with no recognized
        /// children. getXAML then prints that group's header on its own.
        /// </summary>
        public bool IsElectromagneticField50Hz;
        public XElectricField ElectricFieldIntensity50Hz { get; set; }
        public XElectricField OverallMagneticFieldIntensity50Hz { get; set; }
        public XElectricField OverallMagneticFieldInduction50Hz { get; set; }
        public XElectricField LocalMagneticFieldIntensity50Hz { get; set; }
        public XElectricField LocalMagneticFieldInduction50Hz { get; set; }
        public XElectricField OperativeConditions1 { get; set; }
        public XElectricField OperativeConditions2 { get; set; }
        public XElectricField OperativeConditions3 { get; set; }

        /// <summary>
        /// Raised whenever a RadioFields element is present. The header is printed even if none of
        /// the band fields below get created.
        /// </summary>
        public bool IsRadioFields;
        public XElectricField RadioFields_001_003mHz_ep { get; set; }
        public XElectricField RadioFields_001_003mHz_mp { get; set; }
        public XElectricField RadioFields_003_3mHz_ep { get; set; }
        public XElectricField RadioFields_003_3mHz_mp { get; set; }
        public XElectricField RadioFields_3_30mHz_ep { get; set; }
        public XElectricField RadioFields_30_300mHz_ep { get; set; }
        public XElectricField RadioFields_30_50mHz_mp { get; set; }
        public XElectricField RadioFields_300mHz_300gHz { get; set; }
        public XElectricField RadioFields_300mHz_300gHz_loc { get; set; }

        /// <summary>
        /// Unlike the flagged groups, electrostatic and constant magnetic fields have no flag.
        /// getXAML chooses their headers from null checks, so an empty ConstantMagneticField
        /// element yields no header at all.
        /// </summary>
        public XElectricField ElectrostaticField { get; set; }

        public XElectricField OverallMagneticFieldIntensity { get; set; }
        public XElectricField OverallMagneticFieldInduction { get; set; }
        public XElectricField LocalMagneticFieldIntensity { get; set; }
        public XElectricField LocalMagneticFieldInduction { get; set; }

        /// <summary>
        /// Raised whenever an UltravioletRadiation element is present. getXAML prints the UV fields
        /// only inside this flag's block.
        /// </summary>
        public bool IsUltravioletRadiation;
        public XElectricField UVA_60min { get; set; }
        public XElectricField UVB_60min { get; set; }
        public XElectricField UVC_60min { get; set; }
        public XElectricField UVA_240min { get; set; }
        public XElectricField UVB_240min { get; set; }
        public XElectricField UVBC { get; set; }

        /// <summary>
        /// Created only when a LaserRadiation element is present. It renders its own rows into the
        /// results table.
        /// </summary>
        public XLaserRadiation LaserRadiation { get; set; }


        /// <summary>
        /// Reads cur_tag, which must already hold the factor element, and lets load_gen_data take
        /// the common data first. Direct children are then dispatched by exact tag name, and
        /// unknown tags are ignored. A repeated group element loads into the same properties: it
        /// replaces the field objects for tags it contains and keeps the earlier ones for tags it
        /// lacks.
        /// </summary>
        public override void load()
        {
            #region --- реализация ---
            var elt_com = cur_tag;

            load_gen_data(elt_com);

            string tagName;
            foreach (XElement el in elt_com.Elements())
            {
                tagName = el.Name.ToString();
                switch (tagName)
                {
                    case "ElectromagneticField50Hz":
                        
                        load_ElectricFieldIntensity50Hz(el);
                        // The flag is set after the sub-load, whatever children that sub-load
                        // found.
                        IsElectromagneticField50Hz = true;

                        break;
                    case "RadioFields":

                        load_RadioFields(el);
                        IsRadioFields = true;

                        break;                    
                    case "ElectrostaticField":

                        // The electrostatic field is a single field read straight from its group
                        // element, with no nested loader.
                        ElectrostaticField = new XElectricField("Напряженность электростатического поля, кВ/м", this);
                        ElectrostaticField.load(el);

                        break;
                    case "ConstantMagneticField":

                        load_ConstantMagneticField(el);

                        break;
                    case "UltravioletRadiation":

                        load_UltravioletRadiation(el);
                        IsUltravioletRadiation = true;

						break;
					case "LaserRadiation":

                        // Unlike XElectricField, XLaserRadiation receives only the parent here and
                        // loads its own caption and rows.
                        LaserRadiation = new XLaserRadiation(this);
                        LaserRadiation.load(el);
                        
                        break;
                }
            }
            #endregion
        }

        /// <summary>
        /// Each recognized child gets a fresh XElectricField with a fixed caption, replacing any
        /// earlier object for that tag. Unrecognized children are skipped. Every loader below
        /// follows the same pattern.
        /// </summary>
        private void load_UltravioletRadiation(XElement elt_com)
        {
            string tagName;
            foreach (XElement el in elt_com.Elements())
            {
                tagName = el.Name.ToString();
                switch (tagName)
                {
                    case "UVA_60min":

                        UVA_60min = new XElectricField("Интенсивность ультрафиолетового излучения УФ-A (до 60 мин), Вт/м2", this);
                        UVA_60min.load(el);

                        break;
                    case "UVB_60min":

                        UVB_60min = new XElectricField("Интенсивность ультрафиолетового излучения УФ-B (до 60 мин), Вт/м2", this);
                        UVB_60min.load(el);
                        
                        break;
                    case "UVC_60min":

                        UVC_60min = new XElectricField("Интенсивность ультрафиолетового излучения УФ-C (до 60 мин), Вт/м2", this);
                        UVC_60min.load(el);
                        
                        break;
                    case "UVA_240min":

                        UVA_240min = new XElectricField("Интенсивность ультрафиолетового излучения УФ-A (до 50% смены), Вт/м2", this);
                        UVA_240min.load(el);
                        
                        break;
                    case "UVB_240min":

                        UVB_240min = new XElectricField("Интенсивность ультрафиолетового излучения УФ-B (до 50% смены), Вт/м2", this);
                        UVB_240min.load(el);
                        
                        break;
                    case "UVBC":

                        UVBC = new XElectricField("Интенсивность ультрафиолетового излучения (УФ-В + УФ-С), Вт/м2", this);
                        UVBC.load(el);
                        
                        break;
                }
            }
        }

        /// <summary>
        /// Four optional constant-field quantities, general and local. Which of them exist decides
        /// whether getXAML prints the constant magnetic field header.
        /// </summary>
        private void load_ConstantMagneticField(XElement elt_com)
        {
            string tagName;
            foreach (XElement el in elt_com.Elements())
            {
                tagName = el.Name.ToString();
                switch (tagName)
                {
                    case "OverallMagneticFieldIntensity":

                        OverallMagneticFieldIntensity = new XElectricField("Напряженность постоянного магнитного поля, кА/м", this);
                        OverallMagneticFieldIntensity.load(el);

                        break;
                    case "OverallMagneticFieldInduction":

                        OverallMagneticFieldInduction = new XElectricField("Индукция постоянного магнитного поля, мТл", this);
                        OverallMagneticFieldInduction.load(el);

                        break;
                    case "LocalMagneticFieldIntensity":

                        LocalMagneticFieldIntensity = new XElectricField("Напряженность постоянного магнитного поля, кА/м (локальное воздействие)", this);
                        LocalMagneticFieldIntensity.load(el);

                        break;
                    case "LocalMagneticFieldInduction":

                        LocalMagneticFieldInduction = new XElectricField("Индукция постоянного магнитного поля, мТл (локальное воздействие)", this);
                        LocalMagneticFieldInduction.load(el);

                        break;
                }
            }
        }
        
        /// <summary>
        /// The 50 Hz element also holds the impulse magnetic field as a nested element.
        /// OperativeConditions1 to 3 are therefore created only through this method and print in
        /// the 50 Hz part of the table.
        /// </summary>
        private void load_ElectricFieldIntensity50Hz(XElement elt_com)
        {
            string tagName;
            foreach (XElement el in elt_com.Elements())
            {
                tagName = el.Name.ToString();
                switch (tagName)
                {
                    case "ElectricFieldIntensity50Hz":

                        ElectricFieldIntensity50Hz = new XElectricField("Напряженность электрического поля, кВ/м (В/м)", this);
                        ElectricFieldIntensity50Hz.load(el);

						break;
                    case "OverallMagneticFieldIntensity50Hz":

                        OverallMagneticFieldIntensity50Hz = new XElectricField("Напряженность общего магнитного поля, А/м", this);
                        OverallMagneticFieldIntensity50Hz.load(el);
                        
                        break;
                    case "OverallMagneticFieldInduction50Hz":

                        OverallMagneticFieldInduction50Hz = new XElectricField("Индукция общего магнитного поля, мкТл", this);
                        OverallMagneticFieldInduction50Hz.load(el);
                        
                        break;
                    case "LocalMagneticFieldIntensity50Hz":

                        LocalMagneticFieldIntensity50Hz = new XElectricField("Напряженность локального магнитного поля, А/м", this);
                        LocalMagneticFieldIntensity50Hz.load(el);
                        
                        break;
                    case "LocalMagneticFieldInduction50Hz":

                        LocalMagneticFieldInduction50Hz = new XElectricField("Индукция локального магнитного поля, мкТл", this);
                        LocalMagneticFieldInduction50Hz.load(el);
                        
                        break;
                    case "ImpulseMagneticField":

                        load_ImpulseMagneticField(el);

                        break;
                }
            }
        }

        /// <summary>
        /// Three optional operating modes, each a separate field with its own numbered row.
        /// </summary>
        private void load_ImpulseMagneticField(XElement elt_com)
        {
            string tagName;
            foreach (XElement el in elt_com.Elements())
            {
                tagName = el.Name.ToString();
                switch (tagName)
                {
                    case "OperativeConditions1":

                        OperativeConditions1 = new XElectricField("Напряженность импульсного магнитного поля (режим 1), А/м", this);
                        OperativeConditions1.load(el);
                        
                        break;
                    case "OperativeConditions2":

                        OperativeConditions2 = new XElectricField("Напряженность импульсного магнитного поля (режим 2), А/м", this);
                        OperativeConditions2.load(el);
                        
                        break;
                    case "OperativeConditions3":

                        OperativeConditions3 = new XElectricField("Напряженность импульсного магнитного поля (режим 3), А/м", this);
                        OperativeConditions3.load(el);
                        
                        break;
                }
            }
        }

        /// <summary>
        /// Tag names contain dots and hyphens and must match exactly. Each band group is handed to
        /// its own loader, and missing groups leave their fields null.
        /// </summary>
        private void load_RadioFields(XElement elt_com)
        {
            string tagName;
            foreach (XElement el in elt_com.Elements())
            {
                tagName = el.Name.ToString();
                switch (tagName)
                {
                    case "RadioFields_0.01-0.03mHz":
                        
                        load_RadioFields_001_003mHz(el);

						break;
                    case "RadioFields_0.03-300mHz":
                        
                        load_RadioFields_003_300mHz(el);

						break;
                    case "RadioFields_300mHz-300gHz":
                        
                        load_RadioFields_300mHz_300gHz(el);

						break;
                }
            }
        }

        /// <summary>
        /// Electric and magnetic intensity of the lowest band, stored as the _ep and _mp
        /// properties.
        /// </summary>
        private void load_RadioFields_001_003mHz(XElement elt_com)
        {
            string tagName;
            foreach (XElement el in elt_com.Elements())
            {
                tagName = el.Name.ToString();
                switch (tagName)
                {
                    case "ElectricFieldIntensity":

                        RadioFields_001_003mHz_ep = new XElectricField("Напряженность электрического поля диапазона от 10 до 30 кГц, В/м", this);
                        RadioFields_001_003mHz_ep.load(el);

						break;
                    case "MagneticFieldIntensity":
                        
                        RadioFields_001_003mHz_mp = new XElectricField("Напряженность магнитного поля диапазона от 10 до 30 кГц, А/м", this);
                        RadioFields_001_003mHz_mp.load(el);

						break;
                }
            }
        }

        /// <summary>
        /// Five optional fields spread over three sub-bands. Only the lowest sub-band has both an
        /// electric and a magnetic component.
        /// </summary>
        private void load_RadioFields_003_300mHz(XElement elt_com)
        {
            string tagName;
            foreach (XElement el in elt_com.Elements())
            {
                tagName = el.Name.ToString();
                switch (tagName)
                {
                    case "ElectricFieldIntensity_0.03-3mHz":

                        RadioFields_003_3mHz_ep = new XElectricField("Напряженность электрического поля диапазона от 30 кГц до 3 мГц, В/м", this);
                        RadioFields_003_3mHz_ep.load(el);
                        
                        break;
                    case "MagneticFieldIntensity_0.03-3mHz":
                        
                        RadioFields_003_3mHz_mp = new XElectricField("Напряженность магнитного поля диапазона от 30 кГц до 3 мГц, А/м", this);
                        RadioFields_003_3mHz_mp.load(el);
                        
                        break;
                    case "ElectricFieldIntensity_3-30mHz":
                        
                        RadioFields_3_30mHz_ep = new XElectricField("Напряженность электрического поля диапазона от 3 до 30 мГц, В/м", this);
                        RadioFields_3_30mHz_ep.load(el);
                        
                        break;
                    case "ElectricFieldIntensity_30-300mHz":
                        
                        RadioFields_30_300mHz_ep = new XElectricField("Напряженность электрического поля диапазона от 30 до 300 мГц, В/м", this);
                        RadioFields_30_300mHz_ep.load(el);
                        
                        break;
                    case "MagneticFieldIntensity_30-50mHz":
                        
                        RadioFields_30_50mHz_mp = new XElectricField("Напряженность магнитного поля диапазона от 30 до 50 мГц, А/м", this);
                        RadioFields_30_50mHz_mp.load(el);
                        
                        break;
                }
            }
        }

        /// <summary>
        /// The general energy flux density uses measurement rows per place as usual. The local one
        /// is switched to show only its own value.
        /// </summary>
        private void load_RadioFields_300mHz_300gHz(XElement elt_com)
        {
            string tagName;
            foreach (XElement el in elt_com.Elements())
            {
                tagName = el.Name.ToString();
                switch (tagName)
                {
                    case "OverallEnergyFluxDensity":
                        
                        RadioFields_300mHz_300gHz = new XElectricField("Плотность потока энергии электромагнитного излучения, мкВт/см2", this);
                        RadioFields_300mHz_300gHz.load(el);

						break;
                    case "LocalEnergyFluxDensity":

                        RadioFields_300mHz_300gHz_loc = new XElectricField("Плотность потока энергии электромагнитного излучения на уровне кистей рук, мкВт/см2", this);
                        RadioFields_300mHz_300gHz_loc.load(el);
                        // Set after load, which leaves isOnlyValue untouched; only fill_table
                        // reads it. Each place row of this field then repeats the field's Value
                        // instead of the place's measurement data.
                        RadioFields_300mHz_300gHz_loc.isOnlyValue = true;

						break;
                }
            }
        }

        /// <summary>
        /// Resets iEmp, then builds the document from top to bottom. The order of the fill_table
        /// calls fixes both the row order and the row numbers. For example, if only
        /// ElectricFieldIntensity50Hz and UVA_60min were loaded, they are numbered 1 and 2. Each
        /// section header has 1 + 1 + 6 = 8 cells, the same width as the rows fill_table writes.
        /// </summary>
        public override FlowDocument getXAML()
        {
            iEmp = 0;
            FlowDocument doc = new FlowDocument();
            doc.Background = Brushes.White;

            util.AddParagraph(doc, Caption, base.FontHeaderSize, TextAlignment.Center, FontWeights.Bold);

            // The summary table is added to the document before its row is appended. The row still
            // appears because the document holds the same Table object.
            Table tableSumm = util.ReadTable(Properties.Resources.tabl_emp_itog);
            doc.Blocks.Add(tableSumm);

            var tableRow = util.AddTableRow(tableSumm);
            tableRow.FontWeight = FontWeights.Bold;
            util.AddCell(tableRow, TextAlignment.Center, "Неионизирующее излучение");
            // WorkingConditions here is the inherited factor-level value, not the value of any
            // single field.
            util.AddCell(tableRow, TextAlignment.Center, WorkingConditions);

            //  Основная таблица -------------------------------------------------
            // ---------------------------------------------------------------------
            util.AddParagraph(doc, "Результаты измерения", 14, TextAlignment.Center, FontWeights.Bold);
            // Unlike the summary table, the results table is added to the document only at the
            // end, after all rows are appended.
            Table table = util.ReadTable(Properties.Resources.tabl_emp_gen);

            if (IsElectromagneticField50Hz)
            {
                tableRow = util.AddTableRow(table);
                tableRow.FontWeight = FontWeights.Bold;
                tableRow.FontSize = 16;
                util.AddCell(tableRow, TextAlignment.Center, "");
                util.AddCell(tableRow, TextAlignment.Center, "Электромагнитные поля промышленной частоты 50 Гц");
                // Six blank cells fill the header out to the eight columns used by every data row.
                for (int i = 0; i < 6; i++)
                    util.AddCell(tableRow, TextAlignment.Center, "");
            }
            // These calls are guarded by null checks rather than the flag. load creates these
            // fields only inside the 50 Hz element, so they appear after its header.
            if (ElectricFieldIntensity50Hz != null) ElectricFieldIntensity50Hz.fill_table(table);
            if (OverallMagneticFieldIntensity50Hz != null) OverallMagneticFieldIntensity50Hz.fill_table(table);
            if (OverallMagneticFieldInduction50Hz != null) OverallMagneticFieldInduction50Hz.fill_table(table);
            if (LocalMagneticFieldIntensity50Hz != null) LocalMagneticFieldIntensity50Hz.fill_table(table);
            if (LocalMagneticFieldInduction50Hz != null) LocalMagneticFieldInduction50Hz.fill_table(table);

            // The impulse-field modes come from the same 50 Hz element, so they follow its header
            // and its other fields.
            if (OperativeConditions1 != null) OperativeConditions1.fill_table(table);
            if (OperativeConditions2 != null) OperativeConditions2.fill_table(table);
            if (OperativeConditions3 != null) OperativeConditions3.fill_table(table);

            if (IsRadioFields)
            {
                tableRow = util.AddTableRow(table);
                tableRow.FontWeight = FontWeights.Bold;
                tableRow.FontSize = 16;
                util.AddCell(tableRow, TextAlignment.Center, "");
                util.AddCell(tableRow, TextAlignment.Center, "Электромагнитные излучения радиочастотного диапазона");
                for (int i = 0; i < 6; i++)
                    util.AddCell(tableRow, TextAlignment.Center, "");
            }
            // Guarded by null checks only. These fields are created only inside the RadioFields
            // element, so they follow its header.
            if (RadioFields_001_003mHz_ep != null) RadioFields_001_003mHz_ep.fill_table(table);
            if (RadioFields_001_003mHz_mp != null) RadioFields_001_003mHz_mp.fill_table(table);
            if (RadioFields_003_3mHz_ep != null) RadioFields_003_3mHz_ep.fill_table(table);
            if (RadioFields_003_3mHz_mp != null) RadioFields_003_3mHz_mp.fill_table(table);
            if (RadioFields_3_30mHz_ep != null) RadioFields_3_30mHz_ep.fill_table(table);
            if (RadioFields_30_300mHz_ep != null) RadioFields_30_300mHz_ep.fill_table(table);
            if (RadioFields_30_50mHz_mp != null) RadioFields_30_50mHz_mp.fill_table(table);
            if (RadioFields_300mHz_300gHz != null) RadioFields_300mHz_300gHz.fill_table(table);
            if (RadioFields_300mHz_300gHz_loc != null) RadioFields_300mHz_300gHz_loc.fill_table(table);

            // The header and the single field row are emitted together, so the electrostatic
            // header never appears without data.
            if (ElectrostaticField != null)
            {
                tableRow = util.AddTableRow(table);
                tableRow.FontWeight = FontWeights.Bold;
                tableRow.FontSize = 16;
                util.AddCell(tableRow, TextAlignment.Center, "");
                util.AddCell(tableRow, TextAlignment.Center, "Электростатическое поле");
                for (int i = 0; i < 6; i++)
                    util.AddCell(tableRow, TextAlignment.Center, "");

                ElectrostaticField.fill_table(table);
            }
            // The non-short-circuit | evaluates all four checks, with the same result as ||
            // because none of them has side effects. The header appears if at least one constant
            // field exists.
            if (OverallMagneticFieldIntensity != null | OverallMagneticFieldInduction != null | LocalMagneticFieldIntensity != null | LocalMagneticFieldInduction != null)
            {
                tableRow = util.AddTableRow(table);
                tableRow.FontWeight = FontWeights.Bold;
                tableRow.FontSize = 16;
                util.AddCell(tableRow, TextAlignment.Center, "");
                util.AddCell(tableRow, TextAlignment.Center, "Постоянное магнитное поле");
                for (int i = 0; i < 6; i++)
                    util.AddCell(tableRow, TextAlignment.Center, "");

                if (OverallMagneticFieldIntensity != null) OverallMagneticFieldIntensity.fill_table(table);
                if (OverallMagneticFieldInduction != null) OverallMagneticFieldInduction.fill_table(table);
                if (LocalMagneticFieldIntensity != null) LocalMagneticFieldIntensity.fill_table(table);
                if (LocalMagneticFieldInduction != null) LocalMagneticFieldInduction.fill_table(table);
            }

            // Unlike the 50 Hz and radio groups, the UV fields are written only inside this flag
            // block. This gives the same result, since load creates them only when the flag is
            // raised.
            if (IsUltravioletRadiation)
            {
                tableRow = util.AddTableRow(table);
                tableRow.FontWeight = FontWeights.Bold;
                tableRow.FontSize = 16;
                util.AddCell(tableRow, TextAlignment.Center, "");
                util.AddCell(tableRow, TextAlignment.Center, "Ультрафиолетовое излучение");
                for (int i = 0; i < 6; i++)
                    util.AddCell(tableRow, TextAlignment.Center, "");

                if (UVA_60min != null) UVA_60min.fill_table(table);
                if (UVB_60min != null) UVB_60min.fill_table(table);
                if (UVC_60min != null) UVC_60min.fill_table(table);
                if (UVA_240min != null) UVA_240min.fill_table(table);
                if (UVB_240min != null) UVB_240min.fill_table(table);
                if (UVBC != null) UVBC.fill_table(table);
            }

            if (LaserRadiation != null)
            {
                tableRow = util.AddTableRow(table);
                tableRow.FontWeight = FontWeights.Bold;
                tableRow.FontSize = 16;
                util.AddCell(tableRow, TextAlignment.Center, "");
                util.AddCell(tableRow, TextAlignment.Center, "Лазерное излучение");
                for (int i = 0; i < 6; i++)
                    util.AddCell(tableRow, TextAlignment.Center, "");

                // Rows added by the laser section continue after everything above, in the same
                // table.
                LaserRadiation.fill_table(table);
            }

            doc.Blocks.Add(table);

            // The experts block is appended after the results table and closes the document.
            this.AddExpertsInfo(doc);

            return doc;
        }


    }
}
