/*
 * Reads the labour-severity factor from an XML element into named parameters and renders them as a
 * WPF FlowDocument report. load walks the children of cur_tag and sends each group element to a
 * private loader. Each loader creates an XTyagParam with a fixed Russian caption, and that
 * parameter then reads its own child elements. getXAML adds a header table, then a results table
 * with bold group header rows and one numbered row for each loaded parameter; the numbering runs
 * on across groups. Each parameter row has buttons that open dialogs listing that parameter's
 * measuring tools, workers or normative acts. Worker and tool references are resolved by Id
 * through util.Attestation while loading, and the working-pose parameter turns a numeric code into
 * descriptive text.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using evrario.classes;
using System.Windows.Markup;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;

namespace evrario.classes
{
    /// <summary>
    /// Each XTyagParam property below stays null until its matching XML element is loaded. getXAML
    /// skips null properties, so an element missing from the input simply produces no row.
    /// </summary>
    class XFactor13: XFactor
    {
        /// <summary>
        /// Measurement date shown in the header table. It keeps "-" when load finds no Date child,
        /// and takes the element text verbatim (possibly empty) when one is found.
        /// </summary>
        public string izm_date = "-";        
        /// <summary>
        /// The Caption set here is also the bold title paragraph that getXAML puts at the top of
        /// the report.
        /// </summary>
        public XFactor13()
        {
            factor_id = 13;
            Name = "LabourSeverity";
            Caption = "Тяжесть трудового процесса";
        }

        /// <summary>
        /// Most parameters come in male/female pairs, one property per sex. The loader assigns each
        /// from a child element whose tag name is exactly the property name.
        /// </summary>
        public XTyagParam WeightMovementLess1mMale { get; set; }
        public XTyagParam WeightMovementLess1mFemale { get; set; }

        public XTyagParam WeightMovement1to5mMale { get; set; }
        public XTyagParam WeightMovement1to5mFemale { get; set; }

        public XTyagParam WeightMovementMore5mMale { get; set; }
        public XTyagParam WeightMovementMore5mFemale { get; set; }

        public XTyagParam SingleWeightLiftingMale { get; set; }
        public XTyagParam SingleWeightLiftingFemale { get; set; }

        public XTyagParam ConstantWeightLiftingMale { get; set; }
        public XTyagParam ConstantWeightLiftingFemale { get; set; }

        public XTyagParam TotalWeightLiftingOffWorkSurfaceMale { get; set; }
        public XTyagParam TotalWeightLiftingOffWorkSurfaceFemale { get; set; }

        public XTyagParam TotalWeightLiftingOffFlorMale { get; set; }
        public XTyagParam TotalWeightLiftingOffFlorFemale { get; set; }

        /// <summary>
        /// Motor stereotypy is split by load type (local or regional) rather than by sex, so it has
        /// two properties instead of a pair.
        /// </summary>
        public XTyagParam MotorStereotypyLocalLoad { get; set; }
        public XTyagParam MotorStereotypyRegionalLoad { get; set; }

        public XTyagParam StaticalLoadOneHandMale { get; set; }
        public XTyagParam StaticalLoadOneHandFemale { get; set; }

        public XTyagParam StaticalLoadTwoHandsMale { get; set; }
        public XTyagParam StaticalLoadTwoHandsFemale { get; set; }

        public XTyagParam StaticalLoadBodyMale { get; set; }
        public XTyagParam StaticalLoadBodyFemale { get; set; }

        /// <summary>
        /// WorkingPose is the only parameter built with is_pose true. Its value is therefore shown
        /// as text from getPose, and its pose breakdown is listed in the name cell.
        /// </summary>
        public XTyagParam WorkingPose { get; set; }

        public XTyagParam BodyBending { get; set; }

        public XTyagParam HorizontalTravelling { get; set; }
        public XTyagParam VerticalTravelling { get; set; }

        /// <summary>
        /// Reads cur_tag, which must already point at this factor's element. load_gen_data receives
        /// the same element before the specific children are dispatched. Tag names not listed in
        /// the switch are ignored. A repeated element builds a fresh XTyagParam and replaces the
        /// earlier one, so the last occurrence wins.
        /// </summary>
        public override void load()
        {
            XElement elt_com = cur_tag;
            load_gen_data(elt_com);
            string elt_name;
            foreach (XElement el in elt_com.Elements())
            {
                elt_name = el.Name.ToString();
                // Group tags such as PhysicalDynamicLoad are handed to helpers that look one level
                // deeper. WorkingPose and BodyBending sit directly under the factor element and
                // are loaded here.
                switch (elt_name)
                {
                    case "Date":
                        izm_date = el.Value;
                        break;
                    case "PhysicalDynamicLoad":
                        loadPhysicalDynamicLoad(el);
                        break;
                    case "WeightLifting":
                        loadWeightLifting(el);
                        break;
                    case "MotorStereotypy":
                        loadMotorStereotypy(el);
                        break;
                    case "StaticalLoad":
                        loadStaticalLoad(el);
                        break;
                    case "WorkingPose":
                        // The true flag gives this parameter a default NormValue of "-" and
                        // switches WriteXAML into pose mode.
                        WorkingPose = new XTyagParam("Рабочее положение тела работника в течение рабочего дня (смены)", true);
                        WorkingPose.load(el);
                        break;
                    case "BodyBending":
                        // Passing false is the same as the constructor's default, so BodyBending
                        // renders its raw Value like the other parameters.
                        BodyBending = new XTyagParam("Наклоны корпуса тела работника более 30 градусов (к-во за рабочий день)", false);
                        BodyBending.load(el);
                        break;
                    case "Travelling":
                        loadTravelling(el);
                        break;
                }
            }
        }
        /// <summary>
        /// Reads the children of a PhysicalDynamicLoad element. Each recognised tag creates the
        /// matching property and lets it parse its own children; unknown tags are skipped. The
        /// other group loaders below follow the same pattern.
        /// </summary>
        private void loadPhysicalDynamicLoad(XElement elt_com)
        {
            string elt_name;
            foreach (XElement el in elt_com.Elements())
            {
                elt_name = el.Name.ToString();
                switch (elt_name)
                {
                    case "WeightMovementLess1mMale":
                        WeightMovementLess1mMale = new XTyagParam("Механическая работа при перемещении груза (с преимущественным участием мышц рук и плечевого пояса) на расстояние до 1 м - мужчины");
                        WeightMovementLess1mMale.load(el);
                        break;
                    case "WeightMovementLess1mFemale":
                        WeightMovementLess1mFemale = new XTyagParam("Механическая работа при перемещении груза (с преимущественным участием мышц рук и плечевого пояса) на расстояние до 1 м - женщины");
                        WeightMovementLess1mFemale.load(el);
                        break;
                    case "WeightMovement1to5mMale":
                        WeightMovement1to5mMale = new XTyagParam("Механическая работа при перемещении груза (с участием мышц рук, корпуса и ног) на расстояние от 1 до 5 м - мужчины");
                        WeightMovement1to5mMale.load(el);
                        break;
                    case "WeightMovement1to5mFemale":
                        WeightMovement1to5mFemale = new XTyagParam("Механическая работа при перемещении груза (с участием мышц рук, корпуса и ног) на расстояние от 1 до 5 м - женщины");
                        WeightMovement1to5mFemale.load(el);
                        break;
                    case "WeightMovementMore5mMale":
                        WeightMovementMore5mMale = new XTyagParam("Механическая работа при перемещении груза (с участием мышц рук, корпуса и ног) на расстояние более 5 м - мужчины");
                        WeightMovementMore5mMale.load(el);
                        break;
                    case "WeightMovementMore5mFemale":
                        WeightMovementMore5mFemale = new XTyagParam("Механическая работа при перемещении груза (с участием мышц рук, корпуса и ног) на расстояние более 5 м - женщины");
                        WeightMovementMore5mFemale.load(el);
                        break;
                }
            }
        }
        /// <summary>
        /// Fills the eight lifting parameters from a WeightLifting element. The single and constant
        /// variants differ only in caption; the tag name alone decides which property is set.
        /// </summary>
        private void loadWeightLifting(XElement elt_com)
        {
            string elt_name;
            foreach (XElement el in elt_com.Elements())
            {
                elt_name = el.Name.ToString();
                switch (elt_name)
                {
                    case "SingleWeightLiftingMale":
                        SingleWeightLiftingMale = new XTyagParam("Масса поднимаемого и перемещаемого груза (разовое) при чередовании с другой работой (до 2 раз в час) - мужчины");
                        SingleWeightLiftingMale.load(el);
                        break;
                    case "SingleWeightLiftingFemale":
                        SingleWeightLiftingFemale = new XTyagParam("Масса поднимаемого и перемещаемого груза (разовое) при чередовании с другой работой (до 2 раз в час) - женщины");
                        SingleWeightLiftingFemale.load(el);
                        break;
                    case "ConstantWeightLiftingMale":
                        ConstantWeightLiftingMale = new XTyagParam("Масса поднимаемого и перемещаемого груза постоянно в течение рабочего дня (смены) (более 2 раз в час) - мужчины");
                        ConstantWeightLiftingMale.load(el);
                        break;
                    case "ConstantWeightLiftingFemale":
                        ConstantWeightLiftingFemale = new XTyagParam("Масса поднимаемого и перемещаемого груза постоянно в течение рабочего дня (смены) (более 2 раз в час) - женщины");
                        ConstantWeightLiftingFemale.load(el);
                        break;
                    case "TotalWeightLiftingOffWorkSurfaceMale":
                        TotalWeightLiftingOffWorkSurfaceMale = new XTyagParam("Суммарная масса грузов, перемещаемых в течение каждого часа рабочего дня (смены) с рабочей поверхности - мужчины");
                        TotalWeightLiftingOffWorkSurfaceMale.load(el);
                        break;
                    case "TotalWeightLiftingOffWorkSurfaceFemale":
                        TotalWeightLiftingOffWorkSurfaceFemale = new XTyagParam("Суммарная масса грузов, перемещаемых в течение каждого часа рабочего дня (смены) с рабочей поверхности - женщины");
                        TotalWeightLiftingOffWorkSurfaceFemale.load(el);
                        break;
                    case "TotalWeightLiftingOffFlorMale":
                        TotalWeightLiftingOffFlorMale = new XTyagParam("Суммарная масса грузов, перемещаемых в течение каждого часа рабочего дня (смены) с пола - мужчины");
                        TotalWeightLiftingOffFlorMale.load(el);
                        break;
                    case "TotalWeightLiftingOffFlorFemale":
                        TotalWeightLiftingOffFlorFemale = new XTyagParam("Суммарная масса грузов, перемещаемых в течение каждого часа рабочего дня (смены) с пола - женщины");
                        TotalWeightLiftingOffFlorFemale.load(el);
                        break;
                }
            }
        }
        /// <summary>
        /// Motor stereotypy children have no sex split, so only two tags are recognised.
        /// </summary>
        private void loadMotorStereotypy(XElement elt_com)
        {
            string elt_name;
            foreach (XElement el in elt_com.Elements())
            {
                elt_name = el.Name.ToString();
                switch (elt_name)
                {
                    case "MotorStereotypyLocalLoad":
                        MotorStereotypyLocalLoad = new XTyagParam("Количество стереотипных рабочих движений работника за рабочий день (смену) при локальной нагрузке (с участием мышц кистей и пальцев рук)");
                        MotorStereotypyLocalLoad.load(el);
                        break;
                    case "MotorStereotypyRegionalLoad":
                        MotorStereotypyRegionalLoad = new XTyagParam("Количество стереотипных рабочих движений работника за рабочий день (смену) при региональной нагрузке (при работе с преимущественным участием мышц рук и плечевого пояса)");
                        MotorStereotypyRegionalLoad.load(el);
                        break;
                }
            }
        }
        /// <summary>
        /// Static-load parameters for one hand, two hands and body, each with male and female
        /// variants.
        /// </summary>
        private void loadStaticalLoad(XElement elt_com)
        {
            string elt_name;
            foreach (XElement el in elt_com.Elements())
            {
                elt_name = el.Name.ToString();
                switch (elt_name)
                {
                    case "StaticalLoadOneHandMale":
                        StaticalLoadOneHandMale = new XTyagParam("Статическая нагрузка за рабочий день (смену) при удержании груза одной рукой - мужчины");
                        StaticalLoadOneHandMale.load(el);
                        break;
                    case "StaticalLoadOneHandFemale":
                        StaticalLoadOneHandFemale = new XTyagParam("Статическая нагрузка за рабочий день (смену) при удержании груза одной рукой - женщины");
                        StaticalLoadOneHandFemale.load(el);
                        break;
                    case "StaticalLoadTwoHandsMale":
                        StaticalLoadTwoHandsMale = new XTyagParam("Статическая нагрузка за рабочий день (смену) при удержании груза двумя руками - мужчины");
                        StaticalLoadTwoHandsMale.load(el);
                        break;
                    case "StaticalLoadTwoHandsFemale":
                        StaticalLoadTwoHandsFemale = new XTyagParam("Статическая нагрузка за рабочий день (смену) при удержании груза двумя руками - женщины");
                        StaticalLoadTwoHandsFemale.load(el);
                        break;
                    case "StaticalLoadBodyMale":
                        StaticalLoadBodyMale = new XTyagParam("Статическая нагрузка за рабочий день (смену) при удержании груза с участием мышц корпуса и ног - мужчины");
                        StaticalLoadBodyMale.load(el);
                        break;
                    case "StaticalLoadBodyFemale":
                        StaticalLoadBodyFemale = new XTyagParam("Статическая нагрузка за рабочий день (смену) при удержании груза с участием мышц корпуса и ног - женщины");
                        StaticalLoadBodyFemale.load(el);
                        break;
                }
            }
        }
        /// <summary>
        /// Horizontal and vertical travelling. A repeated tag overwrites the earlier parameter, as
        /// in the other loaders.
        /// </summary>
        private void loadTravelling(XElement elt_com)
        {
            string elt_name;
            foreach (XElement el in elt_com.Elements())
            {
                elt_name = el.Name.ToString();
                switch (elt_name)
                {
                    case "HorizontalTravelling":
                        HorizontalTravelling  = new XTyagParam("Перемещения работника в пространстве, обусловленные технологическим процессом, в течение рабочей смены по горизонтали");
                        HorizontalTravelling.load(el);
                        break;
                    case "VerticalTravelling":
                        VerticalTravelling  = new XTyagParam("Перемещения работника в пространстве, обусловленные технологическим процессом, в течение рабочей смены по вертикали");
                        VerticalTravelling.load(el);
                        break;
                }
            }
        }
        /// <summary>
        /// Builds a new FlowDocument on each call from whatever load left in the properties, so
        /// load must run first. Group header rows are written unconditionally, which means a group
        /// with no loaded parameters still shows its header.
        /// </summary>
        public override FlowDocument getXAML()
        {
            FlowDocument fd = new FlowDocument();
            fd.Background = Brushes.White;

            //Заголовок
            util.AddParagraph(fd, Caption, FontHeaderSize, TextAlignment.Center, FontWeights.Bold);
            
            //Дата карты
            Table tableKUT_date = util.ReadTable(evrario.Properties.Resources.tabl_kut_date);
            // Header table parsed from a resource. The single bold row appended here holds the
            // factor label, the overall WorkingConditions inherited from the base class, and
            // izm_date.
            fd.Blocks.Add(tableKUT_date);
            TableRow row = util.AddTableRow(tableKUT_date);
            row.FontWeight = FontWeights.Bold;
            util.AddCell(row, TextAlignment.Center, "Тяжесть трудового процесса", false);
            util.AddCell(row, TextAlignment.Center, this.WorkingConditions, false);
            util.AddCell(row, TextAlignment.Center, this.izm_date, false);

            //Результаты измерения
            util.AddParagraph(fd, "Результаты измерения (оценки)", 14, TextAlignment.Center, FontWeights.Bold);

            // Parameter rows are appended below whatever rows the resource table already defines.
            Table tabl_tyag = util.ReadTable(evrario.Properties.Resources.tabl_tyag);
            fd.Blocks.Add(tabl_tyag);

            // A single counter is shared across all groups and advances only when a row is
            // written. For example, if only WeightMovementLess1mFemale and SingleWeightLiftingMale
            // were loaded, they are numbered 1 and 2 even though they sit under different headers.
            int row_num = 1;

            //Физическая динамика
            AddCellHeader(tabl_tyag, "Физическая динамическая нагрузка");
            // The null checks keep absent parameters from producing rows or consuming numbers.
            if (WeightMovementLess1mMale != null)
                WeightMovementLess1mMale.WriteXAML(tabl_tyag, row_num++);
            if (WeightMovementLess1mFemale != null)
                WeightMovementLess1mFemale.WriteXAML(tabl_tyag, row_num++);
            if (WeightMovement1to5mMale != null)
                WeightMovement1to5mMale.WriteXAML(tabl_tyag, row_num++);
            if (WeightMovement1to5mFemale != null)
                WeightMovement1to5mFemale.WriteXAML(tabl_tyag, row_num++);
            if (WeightMovementMore5mMale != null)
                WeightMovementMore5mMale.WriteXAML(tabl_tyag, row_num++);
            if (WeightMovementMore5mFemale != null)
                WeightMovementMore5mFemale.WriteXAML(tabl_tyag, row_num++);

            //Масса перемещаемого груза вручную
            AddCellHeader(tabl_tyag, "Масса поднимаемого и перемещаемого груза вручную");
            if (SingleWeightLiftingMale != null)
                SingleWeightLiftingMale.WriteXAML(tabl_tyag, row_num++);
            if (SingleWeightLiftingFemale != null)
                SingleWeightLiftingFemale.WriteXAML(tabl_tyag, row_num++);
            if (ConstantWeightLiftingMale != null)
                ConstantWeightLiftingMale.WriteXAML(tabl_tyag, row_num++);
            if (ConstantWeightLiftingFemale != null)
                ConstantWeightLiftingFemale.WriteXAML(tabl_tyag, row_num++);
            if (TotalWeightLiftingOffWorkSurfaceMale != null)
                TotalWeightLiftingOffWorkSurfaceMale.WriteXAML(tabl_tyag, row_num++);
            if (TotalWeightLiftingOffWorkSurfaceFemale != null)
                TotalWeightLiftingOffWorkSurfaceFemale.WriteXAML(tabl_tyag, row_num++);
            if (TotalWeightLiftingOffFlorMale != null)
                TotalWeightLiftingOffFlorMale.WriteXAML(tabl_tyag, row_num++);
            if (TotalWeightLiftingOffFlorFemale != null)
                TotalWeightLiftingOffFlorFemale.WriteXAML(tabl_tyag, row_num++);


            //Стереотипные рабочие движения
            AddCellHeader(tabl_tyag, "Стереотипные рабочие движения");
            if (MotorStereotypyLocalLoad != null)
                MotorStereotypyLocalLoad.WriteXAML(tabl_tyag, row_num++);
            if (MotorStereotypyRegionalLoad != null)
                MotorStereotypyRegionalLoad.WriteXAML(tabl_tyag, row_num++);

            //Статическая нагрузка
            AddCellHeader(tabl_tyag, "Статическая нагрузка");
            if (StaticalLoadOneHandMale != null)
                StaticalLoadOneHandMale.WriteXAML(tabl_tyag, row_num++);
            if (StaticalLoadOneHandFemale != null)
                StaticalLoadOneHandFemale.WriteXAML(tabl_tyag, row_num++);
            if (StaticalLoadTwoHandsMale != null)
                StaticalLoadTwoHandsMale.WriteXAML(tabl_tyag, row_num++);
            if (StaticalLoadTwoHandsFemale != null)
                StaticalLoadTwoHandsFemale.WriteXAML(tabl_tyag, row_num++);
            if (StaticalLoadBodyMale != null)
                StaticalLoadBodyMale.WriteXAML(tabl_tyag, row_num++);
            if (StaticalLoadBodyFemale != null)
                StaticalLoadBodyFemale.WriteXAML(tabl_tyag, row_num++);

            // WorkingPose and BodyBending get no header of their own, so their rows appear after
            // the static-load rows, under the "Статическая нагрузка" header.
            if (WorkingPose != null)
                WorkingPose.WriteXAML(tabl_tyag, row_num++);
            if (BodyBending != null)
                BodyBending.WriteXAML(tabl_tyag, row_num++);

            //Перемещение в пространстве
            AddCellHeader(tabl_tyag, "Перемещение в пространстве");
            if (HorizontalTravelling != null)
                HorizontalTravelling.WriteXAML(tabl_tyag, row_num++);
            if (VerticalTravelling != null)
                VerticalTravelling.WriteXAML(tabl_tyag, row_num++);


            // The experts block from the base class goes after the results table, at the end of
            // the document.
            AddExpertsInfo(fd);

            return fd;

        }
        /// <summary>
        /// Adds an unnumbered bold row of seven cells with the caption in the second one. This
        /// matches the seven cells WriteXAML adds for each parameter (number, name, value, norm,
        /// conditions and two buttons), so the caption lines up with the name column.
        /// </summary>
        private void AddCellHeader(Table table_tyag, string caption)
        {
            TableRow row = util.AddTableRow(table_tyag);
            row.FontWeight = FontWeights.Bold;
            util.AddCell(row, TextAlignment.Center, "", false);
            util.AddCell(row, TextAlignment.Center, caption, false);
            util.AddCell(row, TextAlignment.Center, "", false);
            util.AddCell(row, TextAlignment.Center, "", false);
            util.AddCell(row, TextAlignment.Center, "", false);
            util.AddCell(row, TextAlignment.Center, "", false);
            util.AddCell(row, TextAlignment.Center, "", false);
        }

    }
    /// <summary>
    /// One entry of the working-pose breakdown. Name comes from PoseType and Value from Duration,
    /// and WriteXAML renders the pair as "Name - Value%;".
    /// </summary>
    class XWorkingPoseMeasurement
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// One measured severity parameter. Its values are kept as strings read verbatim from XML, its
    /// referenced workers, tools and acts are kept in lists, and it renders its own table row with
    /// buttons that open dialogs.
    /// </summary>
    class XTyagParam
    {
        /// <summary>
        /// Fixed at construction. It decides whether WriteXAML translates Value through getPose and
        /// appends the pose breakdown.
        /// </summary>
        private bool IsPose;

        /// <summary>
        /// All lists are created here, so load can add to them and the dialogs can bind to them
        /// without null checks. Only a pose parameter gets NormValue "-" by default; a NormValue
        /// element still overwrites it, and other parameters keep null until loaded.
        /// </summary>
        public XTyagParam(string name, bool is_pose = false)
        {
            Name = name;
            NormativeActs = new List<string>();
            MeasuringTools = new List<XMeasuringTool>();
            Workers = new List<XWorker>();
            IsPose = is_pose;
            if (IsPose)
            {
                NormValue = "-";
            }
            WorkingPoseMeasurement = new List<XWorkingPoseMeasurement>();
        }
        public List<XMeasuringTool> MeasuringTools { get; set; }
        public List<XWorker> Workers { get; set; }
        public string Name { get; set; }        
        public string Value { get; set; }
        public string NormValue { get; set; }
        public string WorkingConditions { get; set; }
        public string FactorSource { get; set; }
        public List<string> NormativeActs { get; set; }
        public List<XWorkingPoseMeasurement> WorkingPoseMeasurement { get; set; }
        /// <summary>
        /// Scalar elements overwrite earlier ones, so the last occurrence wins, while NormativeAct
        /// elements accumulate. Worker and tool references are resolved immediately against
        /// util.Attestation, so that data must already be loaded. A reference with no Id, or one
        /// that matches nothing, is dropped without notice.
        /// </summary>
        public void load(XElement elt_com)
        {
            string ref_id, elt_name;
            XWorker worker;
            XMeasuringTool mtool;
            string param_name;
            XWorkingPoseMeasurement wpm;

            foreach (XElement el in elt_com.Elements())
            {
                elt_name = el.Name.ToString();
                switch (elt_name)
                {
                    // Every case except MeasuringTool ends with continue, which skips the
                    // tool-adding lines after the switch.
                    case "Value":
                        this.Value = el.Value;
                        continue;

                    case "NormValue":
                        this.NormValue = el.Value;
                        continue;

                    case "WorkingConditions":
                        this.WorkingConditions = el.Value;
                        continue;

                    case "FactorSource":
                        this.FactorSource = el.Value;
                        continue;

                    case "NormativeAct":
                        this.NormativeActs.Add(el.Value);
                        continue;

                    case "WorkerForMeasurement":
                        // GetEltId returns null when the element has no Id attribute, and such an
                        // element is ignored.
                        ref_id = GetEltId(el);
                        if (ref_id == null) continue;
                        // Workers are looked up only in the attestation organization; an unknown
                        // id adds nothing.
                        worker = util.Attestation.AttestationOrganization.get_WorkerById(ref_id);
                        if (worker == null) continue;
                        this.Workers.Add(worker);
                        continue;

                    case "MeasuringTool":
                        ref_id = GetEltId(el);
                        if (ref_id == null) continue;
                        // Tools are searched first in the organization's own laboratory, then in
                        // each outer laboratory in list order, and the first match wins. If
                        // nothing matches, mtool stays null and no tool is added.
                        mtool = util.Attestation.AttestationOrganization.Laboratory.get_SIById(ref_id);
                        if (mtool == null) {
                            foreach (XLaboratory lab in util.Attestation.OuterLaboratories)
                            {
                                mtool = lab.get_SIById(ref_id);
                                if (mtool != null) break;
                            }
                        }
                        // This is the only case that uses break, so only this case reaches the
                        // lines after the switch. Its mtool is always the one assigned in the
                        // current iteration.
                        break;

                    case "WorkingPoseMeasurement":
                        // Each WorkingPoseMeasurement element adds exactly one entry, even if
                        // PoseType or Duration is missing; the missing field then stays null. If
                        // either child repeats inside one element, the last value wins.
                        wpm = new XWorkingPoseMeasurement();
                        foreach (XElement pose_el in el.Elements())
                        {
                            param_name = pose_el.Name.ToString();
                            if (param_name == "PoseType")
                            {
                                wpm.Name = pose_el.Value;
                            }
                            if (param_name == "Duration")
                            {
                                wpm.Value = pose_el.Value;
                            }
                        }
                        this.WorkingPoseMeasurement.Add(wpm);
                        continue;

                    default:
                        continue;
                }


                // A null here means the id was found in no laboratory. There is no duplicate
                // check, so a tool referenced twice is listed twice.
                if (mtool == null) continue;
                this.MeasuringTools.Add(mtool);
            }
        }
        /// <summary>
        /// Returns the value of the attribute named exactly "Id" (with no namespace), or null. XML
        /// allows only one attribute per name, so at most one can match.
        /// </summary>
        private string GetEltId(XElement elt)
        {
            string value = null;
            foreach (XAttribute attr in elt.Attributes())
            {
                if (attr.Name == "Id")
                {
                    value = attr.Value;
                }
            }
            return value;
        }
        /// <summary>
        /// Appends one row whose first cell is the number i supplied by the caller. The cell order
        /// is number, name, value, norm, working conditions, then the tools/personnel and
        /// normative-act buttons.
        /// </summary>
        public void WriteXAML(Table table_tyag, int i)
        {
            TableRow row = util.AddTableRow(table_tyag);
            row.FontWeight = FontWeights.Normal;
            util.AddCell(row, TextAlignment.Center, i.ToString(), false);
            if (IsPose)
            {
                string detail = "";
                // For example, entries (A, 40) and (B, 60) give " A - 40%; B - 60%;". A null Name
                // or Value is concatenated as empty text.
                foreach (var point in this.WorkingPoseMeasurement)
                {
                    detail = detail + " " + point.Name + " - " + point.Value + "%;";
                }
                // The label is added only when there is at least one entry. The leading newline
                // puts the breakdown on its own line inside the name cell.
                if (detail != "") detail = "\nДетализация рабочего положения:" + detail;
                util.AddCell(row, TextAlignment.Left, this.Name+ detail, false);
            }
            else
                util.AddCell(row, TextAlignment.Left, this.Name, false);
            if (IsPose)
            {
                // For a pose parameter, Value holds a code, and the description from getPose is
                // shown in its place.
                util.AddCell(row, TextAlignment.Center, getPose(this.Value), false);
            }
            else
            {
                util.AddCell(row, TextAlignment.Center, this.Value, false);
            }
            // For the pose parameter this shows "-" unless the XML supplied its own NormValue.
            util.AddCell(row, TextAlignment.Center, this.NormValue, false);
            util.AddCell(row, TextAlignment.Center, this.WorkingConditions, false);
            // The handlers are instance methods of this parameter, so each row's buttons open this
            // parameter's own lists; the 0 passed is not used to find it.
            util.AddButtonCell(row, param_Click, 0, "СИ/Персонал");
            util.AddButtonCell(row, ND_Click, 0, "НД");

        }
        /// <summary>
        /// Maps the codes "1" through "12" to pose descriptions. Any other string, including null
        /// or a code with surrounding spaces such as " 1", falls through to "-"; a switch on a null
        /// string does not throw.
        /// </summary>
        private static string getPose(string kod)
        {
            string res = "-";
            switch (kod)
            {
                case "1":
                    res = "Свободное удобное положение с возможностью смены рабочего положения  тела (сидя, стоя)";
                    break;
                case "2":
                    res = "Нахождение в положении «стоя»  до 40% времени рабочего дня (смены)";
                    break;
                case "3":
                    res = "Периодическое,  до 25% времени смены, нахождение в неудобном   и (или) фиксированном  положении";
                    break;
                case "4":
                    res = "Нахождение  в положении «стоя» до 60%  времени рабочего дня (смены)";
                    break;
                case "5":
                    res = "Периодическое, до 50% времени смены, нахождение в неудобном и (или) фиксированном положении";
                    break;
                case "6":
                    res = "Периодическое, до 25% времени рабочего дня (смены), пребывание в вынужденном положении";
                    break;
                case "7":
                    res = "Нахождение  в положении «стоя» до 80%  времени рабочего дня (смены)";
                    break;
                case "8":
                    res = "Нахождение в положении «сидя» без перерывов от 60 до 80% времени рабочего дня (смены)";
                    break;
                case "9":
                    res = "Периодическое, более 50% времени рабочего дня (смены), нахождение в неудобном и (или) фиксированном положении";
                    break;
                case "10":
                    res = "Периодическое, более 25% времени рабочего дня (смены), пребывание в вынужденном положении";
                    break;
                case "11":
                    res = "Нахождение  в положении «стоя» более 80%  времени рабочего дня (смены)";
                    break;
                case "12":
                    res = "Нахождение в положении «сидя» без перерывов более 80% времени рабочего дня (смены)";
                    break;
            }

            return res;
        }
        /// <summary>
        /// Opens a modal si_pers_frm with its two grids bound directly to this parameter's tool and
        /// worker lists, and blocks until the dialog closes.
        /// </summary>
        public void param_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            if (button == null) return;
            si_pers_frm spf = new si_pers_frm();
            spf.si_grid.ItemsSource = this.MeasuringTools;
            spf.pers_grid.ItemsSource = this.Workers;
            spf.ShowDialog();
        }
        /// <summary>
        /// Opens a modal nd_frm listing this parameter's normative acts, in the order they were
        /// read.
        /// </summary>
        public void ND_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            if (button == null) return;
            nd_frm ndf = new nd_frm();
            ndf.nd_grid.ItemsSource = this.NormativeActs;
            ndf.ShowDialog();
        }
    }
}
