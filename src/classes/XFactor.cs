/*
 * Reads one workplace factor from an XML element and renders it as a WPF FlowDocument with tables
 * and buttons that open detail dialogs. The base XFactor gathers normative acts, working
 * conditions, protocol numbers and experts; XFactor4 adds noise data: an uncertainty, up to three
 * measurement strategies and a list of measuring places, each parsed by its own class. A caller
 * must run load_kut first, which stores the element, then load, which reads the same element
 * again, then getXAML. While loading, measurement records get sequential integer ids kept in
 * dictionaries, and each table button's click handler uses such an id to look up a record and show
 * its tools and workers. Worker and tool references in the XML are resolved through
 * util.Attestation lookups.
 */
using System;
using System.Collections.Generic;

using System.Xml;
using System.Xml.Linq;

using System.Windows.Documents;

namespace evrario.classes
{
    /// <summary>
    /// Base factor: holds the fields common to every factor and renders a placeholder document;
    /// subclasses override load and getXAML.
    /// </summary>
    class XFactor
    {
        /// <summary>
        /// Element given to load_kut; load in subclasses reads it, so it stays null and unusable
        /// until load_kut has run.
        /// </summary>
        protected XElement cur_tag;

        /// <summary>
        /// Font size for the document heading, 16 unless a subclass changes it; getXAML passes it
        /// to the heading paragraph.
        /// </summary>
        protected int FontHeaderSize;

        /// <summary>
        /// Defaults matter downstream: Protocol must start as "" because LoadProtocol and
        /// AddExpertsInfo compare against "", and the two lists must exist before load_kut and
        /// load_gen_data add to them.
        /// </summary>
        public XFactor()
        {
            WorkingConditions = "-";
            WorkingConditionsPPE = "-";
            Protocol = "";
            FontHeaderSize = 16;
            NormativeActs = new List<string>();
            Experts = new List<XWorker>();
        }

        /// <summary>
        /// Returns the element last stored by load_kut, or null before that call.
        /// </summary>
        public XElement getXML
        {
            get
            {
                return cur_tag;
            }
        }
        public string Value
        { get; set; }
        public string NormValue
        { get; set; }
        public string Name
        { get; set; }
        public string Caption
        { get; set; }
        public int factor_id
        { get; set; }
        public string WorkingConditions
        { get; set; }
        public string WorkingConditionsPPE
        { get; set; }
        public string Protocol
        { get; set; }
        /// <summary>
        /// Assigned only in load_kut, when a WorkingConditions child is present and factor_id is
        /// not 2; otherwise it keeps its previous value, null by default.
        /// </summary>
        public string Action 
        { get; set; }
        /// <summary>
        /// Filled by load_kut, one entry per NormativeAct child in document order; ND_Click binds
        /// it to the dialog grid.
        /// </summary>
        public List<string> NormativeActs
        { get; set; }
        public List<XWorker> Experts
        { get; set; }

        /// <summary>
        /// Stores the element in cur_tag and reads the children common to all factors. Run it after
        /// the subclass constructor, because factor_id is already used here.
        /// </summary>
        public void load_kut(XElement elt_com)
        {
            cur_tag = elt_com;

            string what;
            // Unknown child names are ignored. A repeated NormativeAct adds another entry, a
            // repeated Protocol extends the Protocol string, and any other repeated scalar element
            // keeps the last value.
            foreach (XElement elt in elt_com.Elements())
            {
                what = elt.Name.ToString();
                switch (what)
                {
                    case "NormativeAct": NormativeActs.Add(elt.Value);
                        break;
                    case "WorkingConditions": WorkingConditions = elt.Value;
                        // factor_id is set by the subclass constructor, so for XFactor4 (id 4)
                        // Action is set whenever WorkingConditions is present.
                        if (factor_id != 2)
                            Action = "Просмотр";
                        break;
                    case "WorkingConditionsPPE": WorkingConditionsPPE = elt.Value;
                        break;
                    // Protocols accumulate rather than replace, so one factor can cite several
                    // protocols.
                    case "Protocol": LoadProtocol(elt);
                        break;
                    case "Value": Value = elt.Value;
                        break;
                    case "NormValue": NormValue = elt.Value;
                        break;      
                }
            }
        }

        /// <summary>
        /// Adds one Protocol element's Number and optional Date to the Protocol string. A Protocol
        /// with no Number adds nothing, even when it has a Date.
        /// </summary>
        private void LoadProtocol(XElement elt_com)
        {
            string NumberProtocol = null;
            string Date = null;
            string what;
            foreach (XElement elt in elt_com.Elements())
            {
                what = elt.Name.ToString();
                switch (what)
                {
                    case "Number": NumberProtocol = elt.Value;
                        break;
                    case "Date": Date = elt.Value;
                        break;     
                }
            }

            // Example: Number "12" with Date D gives "12 от D"; a second protocol with Number "15"
            // and no Date then gives "12 от D; 15".
            if (NumberProtocol != null)
            {
                if (Protocol == "")
                    Protocol = NumberProtocol;
                else
                    Protocol += "; " + NumberProtocol;

                if (Date != null)
                    Protocol += " от " + Date;
            }
        }

        /// <summary>
        /// Hook for subclass-specific parsing of cur_tag; the base version reads nothing.
        /// </summary>
        public virtual void load() { }

        /// <summary>
        /// Rebuilds Experts from the Expert children of the element, resolving each Id attribute
        /// through the organization's worker lookup.
        /// </summary>
        protected void load_gen_data(XElement elt_com)
        {
            // Starts a fresh list, so calling load again does not duplicate experts.
            Experts = new List<XWorker>();

            string expert_id;
            string what;
            foreach (XElement elt in elt_com.Elements())
            {
                what = elt.Name.ToString();
                switch (what)
                {
                    case "Expert": 
                        expert_id = GetEltId(elt);
                        // An Expert with no Id attribute, or with an Id the lookup cannot find, is
                        // skipped without error.
                        if (expert_id != null)
                        {
                            XWorker expert = util.Attestation.AttestationOrganization.get_WorkerById(expert_id);
                            if (expert != null)
                                Experts.Add(expert);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the value of the attribute named Id, or null when there is none. The string
        /// comparison works through XName's implicit conversion and compares the local name with no
        /// namespace.
        /// </summary>
        private string GetEltId(XElement elt)
        {
            string curr_id = null;
            foreach (XAttribute attr in elt.Attributes())
            {
                if (attr.Name == "Id")
                    curr_id = attr.Value;
            }

            return curr_id;
        }

        /// <summary>
        /// Base rendering is a white document with one centered bold heading at FontHeaderSize
        /// saying the function is not yet available; subclasses replace it.
        /// </summary>
        public virtual FlowDocument getXAML()
        {
            FlowDocument doc = new FlowDocument();
            doc.Background = System.Windows.Media.Brushes.White;

            Paragraph para = new Paragraph();
            para.FontWeight = System.Windows.FontWeights.Bold;
            para.TextAlignment = System.Windows.TextAlignment.Center;
            para.FontSize = FontHeaderSize;
            para.Inlines.Add(new Run("Функционал пока недоступен!"));
            doc.Blocks.Add(para);
            return doc;
        }

        /// <summary>
        /// Appends the experts list and the protocol line to the end of a factor document. Each
        /// part is written only when it has data, so a factor with no experts and no protocol adds
        /// nothing.
        /// </summary>
        protected void AddExpertsInfo(FlowDocument doc)
        {
            if (Experts.Count > 0)
            {
                util.AddParagraph(doc, "Эксперты, проводившие оценку факторов:", 14, System.Windows.TextAlignment.Left, System.Windows.FontWeights.Bold);

                foreach (XWorker expert in Experts)
                {
                    // Each expert line is formatted as "position - full name".
                    util.AddParagraph(doc, expert.Position + " - " + expert.Name.fio, 14, System.Windows.TextAlignment.Left, System.Windows.FontWeights.Normal);
                }
            }

            if (Protocol != "")
                AddProtocolInfo(doc);
        }

        private void AddProtocolInfo(FlowDocument doc)
        {
            util.AddParagraph(doc, "Сведения предоставлены на основе протокола №: " + Protocol, 14, System.Windows.TextAlignment.Left, System.Windows.FontWeights.Normal);
        }
    }



    #region F4Noise

    /// <summary>
    /// Noise factor (id 4). load parses its strategies and measuring places; getXAML builds a
    /// summary table and then one section per strategy that is present.
    /// </summary>
    class XFactor4 : XFactor
    {
        /// <summary>
        /// MeasuringPlaces keeps document order for rendering, and AllMeasuringPlaces maps the same
        /// objects by their 1-based Id for Zone_Click. Both are null until load runs.
        /// </summary>
        public List<XMeasuringPlaceF4> MeasuringPlaces;
        Dictionary<int, XMeasuringPlaceF4> AllMeasuringPlaces;
        public XFactor4()
        {
            factor_id = 4;
            Name = "Noise";
            Caption = "Шум";
            Uncertainty = "-";
            // The three strategy properties stay null unless load finds the matching element, and
            // getXAML renders a section only for those that are not null.
            WorkOperationStrategy = null;
        }

        public string Uncertainty
        { get; set; }
        public XWorkOperationStrategy WorkOperationStrategy
        { get; set; }
        public XWorkFunctionWorkDayStrategy WorkFunctionStrategy
        { get; set; }
        public XWorkFunctionWorkDayStrategy WorkDayStrategy
        { get; set; }


        /// <summary>
        /// Parses cur_tag, so load_kut must have run first; with cur_tag null, Elements() throws.
        /// The two collections are recreated on each call, so the place ids start again at 1.
        /// </summary>
        public override void load()
        {
            MeasuringPlaces = new List<XMeasuringPlaceF4>();
            AllMeasuringPlaces = new Dictionary<int, XMeasuringPlaceF4>();
            int i = 0;
            XElement nativeElt = cur_tag;
            // Experts are read from the same element before the noise-specific children.
            load_gen_data(nativeElt);
            string what;
            XMeasuringPlaceF4 m_place;
            foreach (XElement elt in nativeElt.Elements())
            {
                what = elt.Name.ToString();
                switch (what)
                {
                    case "Uncertainty": Uncertainty = elt.Value;
                        break;
                    case "WorkOperationStrategy":
                        WorkOperationStrategy = new XWorkOperationStrategy();
                        WorkOperationStrategy.load(elt);
                        break;
                    case "WorkFunctionStrategy":
                        WorkFunctionStrategy = new XWorkFunctionWorkDayStrategy("Стратегия измерения на основе трудовой функции");
                        WorkFunctionStrategy.load(elt);
                        break;
                    case "WorkDayStrategy":
                        WorkDayStrategy = new XWorkFunctionWorkDayStrategy("Стратегия измерения на основе рабочего дня");
                        WorkDayStrategy.load(elt);
                        break;
                    case "MeasuringPlace":
                        // Ids are 1-based and follow document order: the third MeasuringPlace gets
                        // Id 3 and is stored under key 3, which AddClassicStrategy later puts on
                        // that row's button.
                        i++;
                        m_place = new XMeasuringPlaceF4();
                        m_place.load(elt);
                        m_place.Id = i;
                        MeasuringPlaces.Add(m_place);
                        AllMeasuringPlaces.Add(i, m_place);
                        break;
                }
            }            
        }
        /// <summary>
        /// Returns the place with this Id, or null when there is none; TryGetValue leaves the out
        /// variable null on a miss.
        /// </summary>
        private XMeasuringPlaceF4 GetMeasuringPlaceById(int Id)
        {
            XMeasuringPlaceF4 m_place = null;
            AllMeasuringPlaces.TryGetValue(Id, out m_place);
            return m_place;
        }

        /// <summary>
        /// Click handler for the tools/staff buttons in the measuring place table. It opens a modal
        /// dialog with the place's measuring tools and workers.
        /// </summary>
        public void Zone_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The cast throws if sender is not a Button; the null check only guards against a null
            // sender.
            System.Windows.Controls.Button btn = (System.Windows.Controls.Button)sender;
            if (btn != null)
            {
                // Unboxes Tag as int, so the button must carry a boxed int id; an id with no place
                // opens nothing.
                int Id = (int)btn.Tag;
                XMeasuringPlaceF4 m_place = GetMeasuringPlaceById(Id);
                if (m_place != null)
                {
                    si_pers_frm frm = new si_pers_frm();
                    frm.si_grid.ItemsSource = m_place.MeasuringTools;
                    frm.pers_grid.ItemsSource = m_place.Workers;
                    frm.ShowDialog();
                }
            }
        }
        /// <summary>
        /// Requires load to have run, because MeasuringPlaces.Count is read and the list is null
        /// before then. Order in the document: heading, summary table, work operation, work
        /// function and work day strategies, measuring places, then experts and protocol.
        /// </summary>
        public override FlowDocument getXAML()
        {
            FlowDocument doc = new FlowDocument();
            doc.Background = System.Windows.Media.Brushes.White;
            
            util.AddParagraph(doc, Caption, FontHeaderSize, System.Windows.TextAlignment.Center, System.Windows.FontWeights.Bold);

            // The table layout comes from a XAML resource string parsed into a Table; rows are
            // then appended to it.
            System.IO.StringReader s_reader = new System.IO.StringReader(Properties.Resources.tabl_shum_itog);
            XmlReader reader = XmlReader.Create(s_reader);
            Table tbl = (Table)System.Windows.Markup.XamlReader.Load(reader);
            doc.Blocks.Add(tbl);

            TableRow row;

            // The summary row holds the overall level, norm, uncertainty and working conditions
            // class, in that cell order.
            row = util.AddTableRow(tbl);
            row.FontWeight = System.Windows.FontWeights.Bold;
            util.AddCell(row, System.Windows.TextAlignment.Center, "Эквивалентный уровень звука, дБА", false);
            util.AddCell(row, System.Windows.TextAlignment.Center, Value, false);
            util.AddCell(row, System.Windows.TextAlignment.Center, NormValue, false);
            util.AddCell(row, System.Windows.TextAlignment.Center, Uncertainty, false);
            util.AddCell(row, System.Windows.TextAlignment.Center, WorkingConditions, false);

            if (WorkOperationStrategy != null)
                AddWorkOperationStrategy(doc);

            if (WorkFunctionStrategy != null)
                AddWorkFunctionWorkDayStrategy(doc, WorkFunctionStrategy);

            if (WorkDayStrategy != null)
                AddWorkFunctionWorkDayStrategy(doc, WorkDayStrategy);

            if (MeasuringPlaces.Count > 0)
                AddClassicStrategy(doc);

            AddExpertsInfo(doc);

            return doc;
        }

        /// <summary>
        /// Renders the measuring place table: one bold row per place with its name, date, value,
        /// duration percentage and a tools/staff button, then a total row.
        /// </summary>
        private void AddClassicStrategy(FlowDocument doc)
        {    
            util.AddParagraph(doc, "Результаты измерения", 14, System.Windows.TextAlignment.Center, System.Windows.FontWeights.Bold);

            System.IO.StringReader s_reader = new System.IO.StringReader(Properties.Resources.tabl_shum3);
            XmlReader reader = XmlReader.Create(s_reader);
            Table tbl = (Table)System.Windows.Markup.XamlReader.Load(reader);
            doc.Blocks.Add(tbl);


            TableRow row;
            foreach (XMeasuringPlaceF4 m_place in MeasuringPlaces)
            {
                row = util.AddTableRow(tbl);
                row.FontWeight = System.Windows.FontWeights.Bold;
                util.AddCell(row, System.Windows.TextAlignment.Center, m_place.Name, false);
                util.AddCell(row, System.Windows.TextAlignment.Center, m_place.Date, false);
                util.AddCell(row, System.Windows.TextAlignment.Center, m_place.Value, false);
                // The duration is passed through util.get_procent_from_duration before display.
                util.AddCell(row, System.Windows.TextAlignment.Center, util.get_procent_from_duration(m_place.Duration), false);
                // The button carries the place's Id as its tag, which Zone_Click unboxes to find
                // the place.
                util.AddButtonCell(row, new System.Windows.RoutedEventHandler(Zone_Click), m_place.Id, "СИ/Персонал");           
            } 

            row = util.AddTableRow(tbl);
            row.FontWeight = System.Windows.FontWeights.Bold;
            util.AddCell(row, System.Windows.TextAlignment.Center, "Эквивалентный уровень звука, дБА", false);
            util.AddCell(row, System.Windows.TextAlignment.Center, "-", false);
            util.AddCell(row, System.Windows.TextAlignment.Center, Value, false);
            util.AddCell(row, System.Windows.TextAlignment.Center, "-", false);
            // Tag 0 matches no record; ND_Click does not read the tag and always shows this
            // factor's normative acts.
            util.AddButtonCell(row, new System.Windows.RoutedEventHandler(ND_Click), 0, "НД");                      
        }

        /// <summary>
        /// Maps the code "0" to broadband noise and "1" to tonal noise. Any other code, including
        /// null, gives "".
        /// </summary>
        private string GetSpectralCharacteristic(string ind)
        {
            string result = "";
            if (ind == "0")
                result = "широкополосный шум";
            if (ind == "1")
                result = "тональный шум";

            return result;
        }
        /// <summary>
        /// Renders the work operation strategy: a bold row per operation followed by one row per
        /// measurement, then a total row and, when any operation has measuring system data, an
        /// extra details table.
        /// </summary>
        private void AddWorkOperationStrategy(FlowDocument doc)
        {
            util.AddParagraph(doc, "Стратегия измерения на основе рабочей операции", 14, System.Windows.TextAlignment.Center, System.Windows.FontWeights.Bold);

            System.IO.StringReader s_reader = new System.IO.StringReader(Properties.Resources.tabl_shum);
            XmlReader reader = XmlReader.Create(s_reader);
            Table tbl = (Table)System.Windows.Markup.XamlReader.Load(reader);

            doc.Blocks.Add(tbl);

            TableRow row;
            int i = 0;
            string dop_inf;

            int j;
            // i numbers operations from 1 across the whole strategy, and the details table below
            // counts the same way.
            foreach (XWorkOperation work_op in WorkOperationStrategy.WorkOperations)
            {
                i++;
                row = util.AddTableRow(tbl);
                row.FontWeight = System.Windows.FontWeights.Bold;
                util.AddCell(row, System.Windows.TextAlignment.Center, i.ToString(), false);

                dop_inf = work_op.Name;
                // Example: Name "Cutting" with code "1" gives "Cutting (тональный шум)". Any code
                // other than "0" or "1" still adds parentheses, with nothing inside.
                if (!string.IsNullOrEmpty(work_op.SpectralCharacteristic))
                    dop_inf += " (" + GetSpectralCharacteristic(work_op.SpectralCharacteristic) + ")";

                util.AddCell(row, System.Windows.TextAlignment.Left, dop_inf, false);
                // Blank cells keep the operation row aligned with the measurement rows beneath it;
                // its durations go in the seventh cell.
                util.AddCell(row, System.Windows.TextAlignment.Left, "", false);
                util.AddCell(row, System.Windows.TextAlignment.Left, "", false);
                util.AddCell(row, System.Windows.TextAlignment.Left, "", false);
                util.AddCell(row, System.Windows.TextAlignment.Left, "", false);
                util.AddCell(row, System.Windows.TextAlignment.Center, work_op.GetOperationDurations(), false);
                util.AddCell(row, System.Windows.TextAlignment.Left, "", false);
                
                // The label number restarts at 1 for each operation, but the button tag uses the
                // strategy-wide m_data.Id from number_all_zones. For example, the first
                // measurement of the second operation is labelled №1 yet may carry Id 3.
                j = 0;
                foreach (XMeasuringDataF4 m_data in work_op.MeasuringDatas)
                {
                    j++;
                    row = util.AddTableRow(tbl);

                    util.AddCell(row, System.Windows.TextAlignment.Center, "", false);
                    util.AddCell(row, System.Windows.TextAlignment.Center, "Измерение №" + j.ToString(), false);
                    util.AddCell(row, System.Windows.TextAlignment.Center, m_data.Value, false);
                    // GetHHMMDate needs the DateTime string to be at least 16 characters long.
                    util.AddCell(row, System.Windows.TextAlignment.Center, GetHHMMDate(m_data.DateTime), false);
                    util.AddCell(row, System.Windows.TextAlignment.Center, util.get_procent_from_duration(m_data.MeasurementDuration), false);                    
                    util.AddCell(row, System.Windows.TextAlignment.Left, "", false);
                    util.AddCell(row, System.Windows.TextAlignment.Center, "", false);
                    // The handler belongs to the strategy object, because its dictionary is where
                    // these ids are stored; XFactor4.Zone_Click would look the id up among
                    // measuring places instead.
                    util.AddButtonCell(row, new System.Windows.RoutedEventHandler(WorkOperationStrategy.Zone_Click), m_data.Id, "СИ/Персонал");
                }
            }

            row = util.AddTableRow(tbl);
            row.FontWeight = System.Windows.FontWeights.Bold;
            util.AddCell(row, System.Windows.TextAlignment.Center, "", false);
            util.AddCell(row, System.Windows.TextAlignment.Center, "Эквивалентный уровень звука", false);
            util.AddCell(row, System.Windows.TextAlignment.Center, WorkOperationStrategy.Value, false);
            util.AddCell(row, System.Windows.TextAlignment.Center, "", false);
            util.AddCell(row, System.Windows.TextAlignment.Center, "", false);
            util.AddCell(row, System.Windows.TextAlignment.Center, WorkOperationStrategy.Uncertainty, false);
            util.AddCell(row, System.Windows.TextAlignment.Center, "", false);
            util.AddButtonCell(row, new System.Windows.RoutedEventHandler(ND_Click), 0, "НД");                      


            // The details table is added only when is_dop_table finds at least one operation with
            // measuring system data.
            if (WorkOperationStrategy.is_dop_table)  //дополнительная таблица
            {
                util.AddParagraph(doc, "Дополнительные сведения об измерениях", 14, System.Windows.TextAlignment.Center, System.Windows.FontWeights.Bold);

                s_reader = new System.IO.StringReader(Properties.Resources.tabl_shum4);
                reader = XmlReader.Create(s_reader);
                tbl = (Table)System.Windows.Markup.XamlReader.Load(reader);
                doc.Blocks.Add(tbl);

                // Operations without data are skipped but still counted, so row numbers match the
                // main table. If only operations 1 and 3 have data, the rows are numbered 1 and 3.
                i = 0;
                foreach (XWorkOperation work_op in WorkOperationStrategy.WorkOperations)
                {
                    i++;
                    if (work_op.isMSData)
                    {
                        row = util.AddTableRow(tbl);
                        util.AddCell(row, System.Windows.TextAlignment.Center, i.ToString(), false);
                        util.AddCell(row, System.Windows.TextAlignment.Left, work_op.MeasuringSystemConfiguration, false);
                        util.AddCell(row, System.Windows.TextAlignment.Left, work_op.MeteorologicalConditions, false);
                        util.AddCell(row, System.Windows.TextAlignment.Left, work_op.MicrophonePosition, false);                        
                    }    
                }
            }
        }
        
        /// <summary>
        /// Takes characters 0–9 as the date part and characters 11–15 as hours and minutes, adding
        /// the time only when it is not "00:00". A string shorter than 16 characters makes
        /// Substring throw ArgumentOutOfRangeException.
        /// </summary>
        private string GetHHMMDate(string FullDate)
        {
            string date = FullDate.Substring(0, 10);
            string hhmm_time = FullDate.Substring(11, 5);
            
            if (hhmm_time != "00:00")
                date += " " + hhmm_time;
            
            return date;
        }
        
        /// <summary>
        /// Renders a work function or work day strategy with the same layout: an info paragraph, a
        /// measurement table with a total row, and an optional details table. The strategy object's
        /// Strategy text becomes the section heading.
        /// </summary>
        public void AddWorkFunctionWorkDayStrategy(FlowDocument doc, XWorkFunctionWorkDayStrategy WorkFunctionWorkDayStrategy)
        {
            //table1
            util.AddParagraph(doc, WorkFunctionWorkDayStrategy.Strategy, 14, System.Windows.TextAlignment.Center, System.Windows.FontWeights.Bold);

            // The info lines are joined with "\n" inside one paragraph. The group size line
            // appears only when GroupSize was read, and the measurement count is the number of
            // MeasuringData children loaded.
            string inf = "Эффективная длительность рабочего дня, мин - " + WorkFunctionWorkDayStrategy.EffectiveWorkDayDuration;
            if (WorkFunctionWorkDayStrategy.GroupSize != null)
                inf += "\nЧисло работников в группе равного шумового воздействия - " + WorkFunctionWorkDayStrategy.GroupSize;

            inf += "\nКоличество измерений - " + WorkFunctionWorkDayStrategy.MeasuringDatas.Count.ToString();

            util.AddParagraph(doc, inf, 13, System.Windows.TextAlignment.Left, System.Windows.FontWeights.Normal);

            //table2
            util.AddParagraph(doc, "Результаты измерений", 14, System.Windows.TextAlignment.Center, System.Windows.FontWeights.Bold);

            System.IO.StringReader s_reader = new System.IO.StringReader(Properties.Resources.tabl_shum2);
            XmlReader reader = XmlReader.Create(s_reader);
            Table tbl = (Table)System.Windows.Markup.XamlReader.Load(reader);

            doc.Blocks.Add(tbl);

            int j = 0;
            TableRow row;
            foreach (XMeasuringDataF4 m_data in WorkFunctionWorkDayStrategy.MeasuringDatas)
            {
                j++;
                row = util.AddTableRow(tbl);
                util.AddCell(row, System.Windows.TextAlignment.Center, "Измерение №" + j.ToString(), false);
                util.AddCell(row, System.Windows.TextAlignment.Center, GetHHMMDate(m_data.DateTime), false);
                util.AddCell(row, System.Windows.TextAlignment.Center, util.get_procent_from_duration(m_data.MeasurementDuration), false);
                util.AddCell(row, System.Windows.TextAlignment.Center, m_data.Value, false);
                // Binds to this strategy's own Zone_Click, because its ids (1..n in load order)
                // are unique only within this strategy.
                util.AddButtonCell(row, new System.Windows.RoutedEventHandler(WorkFunctionWorkDayStrategy.Zone_Click), m_data.Id, "СИ/Персонал");  
            }

            // The total row shows the strategy Value in the fourth cell, under the measured
            // values, with dashes under time and duration.
            row = util.AddTableRow(tbl);
            row.FontWeight = System.Windows.FontWeights.Bold;
            util.AddCell(row, System.Windows.TextAlignment.Center, "Эквивалентный уровень звука, дБА", false);
            util.AddCell(row, System.Windows.TextAlignment.Center, "-", false);
            util.AddCell(row, System.Windows.TextAlignment.Center, "-", false);
            util.AddCell(row, System.Windows.TextAlignment.Center, WorkFunctionWorkDayStrategy.Value, false);
            util.AddButtonCell(row, new System.Windows.RoutedEventHandler(ND_Click), 0, "НД");  
                                
                 
            // Shown only when at least one measurement has measuring system data; j still counts
            // every measurement, so the labels match the main table.
            if (WorkFunctionWorkDayStrategy.is_dop_table)  //дополнительная таблица
            {
                //table3
                util.AddParagraph(doc, "Дополнительные сведения об измерениях", 14, System.Windows.TextAlignment.Center, System.Windows.FontWeights.Bold);

                s_reader = new System.IO.StringReader(Properties.Resources.tabl_shum4);
                reader = XmlReader.Create(s_reader);
                tbl = (Table)System.Windows.Markup.XamlReader.Load(reader);
                doc.Blocks.Add(tbl);

                j = 0;                
                foreach (XMeasuringDataF4 m_data in WorkFunctionWorkDayStrategy.MeasuringDatas)
                {
                    j++;
                    if (m_data.isMSData)
                    {
                        row = util.AddTableRow(tbl);
                        util.AddCell(row, System.Windows.TextAlignment.Center, "Измерение №" + j.ToString(), false);
                        util.AddCell(row, System.Windows.TextAlignment.Left, m_data.MeasuringSystemConfiguration, false);
                        util.AddCell(row, System.Windows.TextAlignment.Left, m_data.MeteorologicalConditions, false);
                        util.AddCell(row, System.Windows.TextAlignment.Left, m_data.MicrophonePosition, false);
                    }
                }
            }
        }

        /// <summary>
        /// Opens a modal dialog listing this factor's NormativeActs; it never reads the clicked
        /// button's tag.
        /// </summary>
        public void ND_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.Button btn = (System.Windows.Controls.Button)sender;
            if (btn != null)
            {
                nd_frm frm = new nd_frm();
                frm.nd_grid.ItemsSource = NormativeActs;
                frm.ShowDialog();
            }
        }
    }

    /// <summary>
    /// Work operation strategy: a list of operations, each with its own measurements, plus a
    /// strategy-wide id index used by the table buttons.
    /// </summary>
    class XWorkOperationStrategy
    {
        public XWorkOperationStrategy()
        {
            WorkOperations = new List<XWorkOperation>();
            AllMeasuringData = new Dictionary<int, XMeasuringDataF4>();
        }

        public string Strategy
        { get; set; }
        public string Value
        { get; set; }
        public string Uncertainty
        { get; set; }
        public List<XWorkOperation> WorkOperations
        { get; set; }
        /// <summary>
        /// Filled by number_all_zones during load; keys are 1..N across all operations.
        /// </summary>
        public Dictionary<int, XMeasuringDataF4> AllMeasuringData
        { get; set; }
        /// <summary>
        /// True as soon as any operation has measuring system data; an empty list gives false.
        /// </summary>
        public bool is_dop_table
        {
            get
            {
                bool result = false;
                foreach (XWorkOperation work_op in WorkOperations)
                {
                    if (work_op.isMSData)
                    {
                        result = true;
                        break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Reads Value, Uncertainty and the operations in document order, then numbers every
        /// measurement. Numbering must follow parsing, because it walks the finished WorkOperations
        /// list.
        /// </summary>
        public void load(XElement elt_com)
        {            
            string what;
            XWorkOperation operation;
            foreach (XElement elt in elt_com.Elements())
            {
                what = elt.Name.ToString();
                switch (what)
                {
                    case "Value": Value = elt.Value;
                        break;
                    case "Uncertainty": Uncertainty = elt.Value;
                        break;
                    case "WorkOperation":
                        operation = new XWorkOperation();
                        operation.load(elt);                        
                        WorkOperations.Add(operation);
                        break;
                }
            }

            number_all_zones();
        }

        /// <summary>
        /// Assigns consecutive ids across operations in order. Two operations with 2 and 3
        /// measurements get ids 1,2 and 3,4,5. Dictionary.Add throws on a key that is already
        /// present.
        /// </summary>
        private void number_all_zones()
        {
            int j = 0;
            foreach (XWorkOperation w_oper in WorkOperations)
            {
                foreach (XMeasuringDataF4 m_data in w_oper.MeasuringDatas)
                {
                    j++;
                    m_data.Id = j;
                    AllMeasuringData.Add(j, m_data);
                }
            }
        }

        /// <summary>
        /// Returns the measurement with this id, or null.
        /// </summary>
        public XMeasuringDataF4 GetMeasuringDataById(int Id)
        {
            XMeasuringDataF4 result = null;
            AllMeasuringData.TryGetValue(Id, out result);
            return result;
        }
        /// <summary>
        /// Handles the tools/staff buttons in the work operation table; it expects the button's Tag
        /// to be a boxed int id from this strategy.
        /// </summary>
        public void Zone_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.Button btn = (System.Windows.Controls.Button)sender;
            if (btn != null)
            {
                int Id = (int)btn.Tag;
                XMeasuringDataF4 m_data = GetMeasuringDataById(Id);
                if (m_data != null)
                {
                    si_pers_frm frm = new si_pers_frm();
                    frm.si_grid.ItemsSource = m_data.MeasuringTools;
                    frm.pers_grid.ItemsSource = m_data.Workers;
                    frm.ShowDialog();
                }
            }
        }
    }

    /// <summary>
    /// Work function or work day strategy, told apart only by the Strategy heading passed to the
    /// constructor. It holds the group data and a flat list of measurements.
    /// </summary>
    class XWorkFunctionWorkDayStrategy
    {
        /// <summary>
        /// Maps each measurement's 1-based id, assigned in load, to the measurement itself for
        /// Zone_Click.
        /// </summary>
        public Dictionary<int, XMeasuringDataF4> AllMeasuringData;
        public XWorkFunctionWorkDayStrategy(string strategy)
        {
            Strategy = strategy;
            MeasuringDatas = new List<XMeasuringDataF4>();
            AllMeasuringData = new Dictionary<int, XMeasuringDataF4>();
        }

        public string Strategy
        { get; set; }
        public string Name
        { get; set; }
        public string GroupSize
        { get; set; }
        public string EffectiveWorkDayDuration
        { get; set; }
        public string TimeBehavior
        { get; set; }
        public string Value
        { get; set; }
        public string Uncertainty
        { get; set; }
        public List<XMeasuringDataF4> MeasuringDatas
        { get; set; }
        /// <summary>
        /// True if any measurement has measuring system data; an empty list gives false.
        /// </summary>
        public bool is_dop_table
        {
            get
            {
                bool result = false;
                foreach(XMeasuringDataF4 m_data in MeasuringDatas)
                {
                    if (m_data.isMSData)
                    {
                        result = true;
                        break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Reads scalar fields and measurements. Each measurement is numbered as it is read, so the
        /// ids follow document order starting at 1, and AddWorkFunctionWorkDayStrategy labels rows
        /// in the same order.
        /// </summary>
        public void load(XElement elt_com)
        {
            int data_id = 0;
            string what;
            XMeasuringDataF4 m_data;
            foreach (XElement elt in elt_com.Elements())
            {
                what = elt.Name.ToString();
                switch (what)
                {
                    case "Name": Name = elt.Value;
                        break;
                    case "GroupSize": GroupSize = elt.Value;
                        break;
                    case "EffectiveWorkDayDuration": EffectiveWorkDayDuration = elt.Value;
                        break;
                    case "TimeBehavior": TimeBehavior = elt.Value;
                        break;
                    case "Value": Value = elt.Value;
                        break;
                    case "Uncertainty": Uncertainty = elt.Value;
                        break;
                    
                    case "MeasuringData":
                        m_data = new XMeasuringDataF4();
                        m_data.load(elt);
                        MeasuringDatas.Add(m_data);

                        data_id++;
                        m_data.Id = data_id;
                        AllMeasuringData.Add(data_id, m_data);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the measurement with this id, or null when the id is not in this strategy.
        /// </summary>
        private XMeasuringDataF4 GetMeasuringDataById(int Id)
        {
            XMeasuringDataF4 result = null;
            AllMeasuringData.TryGetValue(Id, out result);
            return result;
        }
        /// <summary>
        /// Handles the tools/staff buttons in this strategy's table; it unboxes Tag as int and
        /// ignores ids it cannot find.
        /// </summary>
        public void Zone_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.Button btn = (System.Windows.Controls.Button)sender;
            if (btn != null)
            {
                int Id = (int)btn.Tag;
                XMeasuringDataF4 m_data = GetMeasuringDataById(Id);
                if (m_data != null)
                {
                    si_pers_frm frm = new si_pers_frm();
                    frm.si_grid.ItemsSource = m_data.MeasuringTools;
                    frm.pers_grid.ItemsSource = m_data.Workers;
                    frm.ShowDialog();
                }
            }
        }
    }

    /// <summary>
    /// One work operation: its name, durations, spectral code, optional measuring system details
    /// and its measurements. Measurement ids are assigned later by the owning strategy.
    /// </summary>
    class XWorkOperation
    {
        public XWorkOperation()
        {
            OperationDurations = new List<string>();
            MeasuringDatas = new List<XMeasuringDataF4>();
            isMSData = false;
        }

        public string Name
        { get; set; }
        public string TimeBehavior
        { get; set; }
        public List<string> OperationDurations
        { get; set; }
        public string FactorSource
        { get; set; }
        public string SpectralCharacteristic
        { get; set; }
        /// <summary>
        /// Set to true when any of the three measuring system elements is present, even if it is
        /// empty; it controls whether this operation appears in the details table.
        /// </summary>
        public bool isMSData
        { get; set; }
        public string MeasuringSystemConfiguration
        { get; set; }
        public string MeteorologicalConditions
        { get; set; }
        public string MicrophonePosition
        { get; set; }
        public List<XMeasuringDataF4> MeasuringDatas
        { get; set; }

        /// <summary>
        /// Joins the durations with "; ", for example "2 h; 30 min"; an empty list gives "".
        /// </summary>
        public string GetOperationDurations()
        {
            string result = "";
            foreach (string duration in OperationDurations)
                result = result == "" ? duration : result + "; " + duration;
            
            return result;
        }

        /// <summary>
        /// Reads an operation's children in document order; unknown names are ignored and repeated
        /// OperationDuration elements accumulate.
        /// </summary>
        public void load(XElement elt_com)
        {
            string what;
            XMeasuringDataF4 m_data;
            foreach (XElement elt in elt_com.Elements())
            {
                what = elt.Name.ToString();
                switch (what)
                {
                    case "Name": Name = elt.Value;
                        break;
                    case "TimeBehavior": TimeBehavior = elt.Value;
                        break;
                    case "SpectralCharacteristic": SpectralCharacteristic = elt.Value;
                        break;
                    case "OperationDuration": OperationDurations.Add(elt.Value);
                        break;
                    case "FactorSource": FactorSource = elt.Value;
                        break;
                    case "MeasuringSystemConfiguration": MeasuringSystemConfiguration = elt.Value;
                        isMSData = true;
                        break;
                    case "MeteorologicalConditions": MeteorologicalConditions = elt.Value;
                        isMSData = true;
                        break;
                    case "MicrophonePosition": MicrophonePosition = elt.Value;
                        isMSData = true;
                        break;
                    // Measurements are parsed here without ids;
                    // XWorkOperationStrategy.number_all_zones numbers them after all operations
                    // are loaded.
                    case "MeasuringData":
                        m_data = new XMeasuringDataF4();
                        m_data.load(elt);
                        MeasuringDatas.Add(m_data);
                        break;
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Measuring place base: resolves the workers and measuring tools referenced by Id in its XML
    /// element. Id is assigned by the owner after load.
    /// </summary>
    class XMeasuringPlace
    {
        public XMeasuringPlace()
        {
            MeasuringTools = new List<XMeasuringTool>();
            Workers = new List<XWorker>();
        }     

        public List<XMeasuringTool> MeasuringTools 
        { get; set; }
        public List<XWorker> Workers 
        { get; set; }
        public int Id
        { get; set; }

        /// <summary>
        /// Adds to the existing lists rather than clearing them, so calling it twice on one object
        /// duplicates entries. References that are missing or not found are skipped.
        /// </summary>
        public void load(XElement elt_com)
        {
            string ref_id;
            string what;
            
            XWorker worker;
            XMeasuringTool tool;

            foreach (XElement elt in elt_com.Elements())
            {
                what = elt.Name.ToString();                
                switch (what)
                {
                    // Workers are resolved through the same organization lookup that load_gen_data
                    // uses for experts.
                    case "WorkerForMeasurement":
                        ref_id = GetEltId(elt);
                        if (ref_id != null)
                        {
                            worker = util.Attestation.AttestationOrganization.get_WorkerById(ref_id);
                            if (worker != null)
                                Workers.Add(worker);
                        }
                        break;

                    case "MeasuringTool":
                        ref_id = GetEltId(elt);
                        if (ref_id != null)
                        {
                            //Поиск по всем лабораториям
                            tool = util.Attestation.AttestationOrganization.Laboratory.get_SIById(ref_id);
                            // If the organization's own laboratory has no tool with this id, the
                            // outer laboratories are searched in order and the first match wins.
                            if (tool == null)
                            {
                                foreach (XLaboratory lab in util.Attestation.OuterLaboratories)
                                {
                                    tool = lab.get_SIById(ref_id);
                                    if (tool != null)                                    
                                        break;                                    
                                }
                            }

                            // A tool found in no laboratory is left out without error.
                            if (tool != null)                            
                                MeasuringTools.Add(tool);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the Id attribute's value, or null when the attribute is absent.
        /// </summary>
        private string GetEltId(XElement elt)
        {
            string curr_id = null;
            foreach (XAttribute attr in elt.Attributes())
            {
                if (attr.Name == "Id")
                      curr_id = attr.Value;
            }      
        
            return curr_id;
        }
    }
}
