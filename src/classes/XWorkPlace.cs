/*
 * Models the kinds of workplace read from the enterprise file. A shared base reads the common
 * fields, and subclasses add factors, guarantees or a class borrowed from another workplace. Each
 * load reads the element's children once in the base and again in the subclass for the extra
 * names, and each pass ignores names it does not know. Working-condition classes are compared
 * through WorkingConditionsSum. Similar workplaces extend it by searching their group through the
 * enterprise, so Enterprise must be set for the group lookups.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace evrario.classes
{
    /// <summary>
    /// Data shared by every kind of workplace. Classes not given in the file stay "-".
    /// </summary>
    abstract class XWorkPlace
    {
        /// <summary>
        /// The lists are created here because load only adds to them. Classes start as "-", so a
        /// workplace without a class element reads as unclassified.
        /// </summary>
        public XWorkPlace(XEnterprise enterprise)
        {
            Enterprise = enterprise;
            WorkingConditions = "-";
            WorkingConditionsPPE = "-";
            Snils = new List<string>();
            Recommendations = new List<string>();
        }

        public XEnterprise Enterprise { get; set; }
        public string Id { get; set; }
        public string Position { get; set; }
        public string Code { get; set; }
        public string Faset7 { get; set; }
        public string Faset11 { get; set; }
        public string ETKS_EKS_Issue { get; set; }
        public string SubUnit { get; set; }
        public string Specificity { get; set; }
        public int WorkersQuantity { get; set; }
        public int WomansQuantity { get; set; }
        public int TeenagersQuantity { get; set; }
        public int InvalidsQuantity { get; set; }
        /// <summary>
        /// One entry per Snils element, in file order; repeated elements accumulate, unlike the
        /// scalar fields.
        /// </summary>
        public List<string> Snils { get; set; }
        public string ExpertConclusion { get; set; }
        public string SOUTCardNumber { get; set; }
        public string SheetDate { get; set; }
        public string RawMaterials { get; set; }
        public string Equipment { get; set; }
        public string JobDescription { get; set; }
        public List<string> Recommendations { get; set; }
        public string OperatingMode { get; set; }
        public string StaffRecruitment { get; set; }
        public string WorkingConditions { get; set; }
        public string WorkingConditionsPPE { get; set; }

        /// <summary>
        /// The stricter of the class without and with PPE, as report 2 counts it.
        /// </summary>
        public virtual string WorkingConditionsSum
        {
            get
            {
                // On a tie the PPE class is returned. When both are "-" the result is "-", which
                // XSimilarWorkPlace treats as having no class of its own.
                return util.Val(WorkingConditions) > util.Val(WorkingConditionsPPE) ? WorkingConditions : WorkingConditionsPPE;
            }
        }

        /// <summary>
        /// The other workplaces of this one's similar-workplaces group, e.g. "2; 3".
        /// </summary>
        public string AnalRMNums
        {
            // Computed on every read from the enterprise's groups by this workplace's Id; nothing
            // is cached.
            get { return Enterprise.AnalGroups.FindAnalRMNums(Id); }
        }

        /// <summary>
        /// Scalar fields take the value of the last matching child, so a repeated element
        /// overwrites. Snils and Recommendation elements are appended instead. Unknown children are
        /// ignored and left for the subclass passes.
        /// </summary>
        public virtual void load(XElement elt_com)
        {
            string name;
            foreach (XElement ce in elt_com.Elements())
            {
                name = ce.Name.ToString();
                switch (name)
                {
                    case "Id":
                        Id = ce.Value;
                        break;
                    case "Position":
                        Position = ce.Value;
                        break;
                    case "Code":
                        Code = ce.Value;
                        break;
                    case "Faset7":
                        Faset7 = ce.Value;
                        break;
                    case "Faset11":
                        Faset11 = ce.Value;
                        break;
                    case "ETKS_EKS_Issue":
                        ETKS_EKS_Issue = ce.Value;
                        break;
                    case "SubUnit":
                        SubUnit = ce.Value;
                        break;
                    case "Specificity":
                        Specificity = ce.Value;
                        break;
                    case "WorkersQuantity":
                        // Counts go through ToInt, so a malformed count becomes 0 instead of
                        // stopping the load.
                        WorkersQuantity = ToInt(ce.Value);
                        break;
                    case "WomansQuantity":
                        WomansQuantity = ToInt(ce.Value);
                        break;
                    case "TeenagersQuantity":
                        TeenagersQuantity = ToInt(ce.Value);
                        break;
                    case "InvalidsQuantity":
                        InvalidsQuantity = ToInt(ce.Value);
                        break;
                    case "Snils":
                        Snils.Add(ce.Value);
                        break;
                    case "ExpertConclusion":
                        ExpertConclusion = ce.Value;
                        break;
                    case "SOUTCardNumber":
                        SOUTCardNumber = ce.Value;
                        break;
                    case "SheetDate":
                        SheetDate = ce.Value;
                        break;
                    case "RawMaterials":
                        RawMaterials = ce.Value;
                        break;
                    case "Equipment":
                        Equipment = ce.Value;
                        break;
                    case "JobDescription":
                        JobDescription = ce.Value;
                        break;
                    case "Recommendation":
                        Recommendations.Add(ce.Value);
                        break;
                    case "OperatingMode":
                        OperatingMode = ce.Value;
                        break;
                    case "StaffRecruitment":
                        StaffRecruitment = ce.Value;
                        break;
                    case "WorkingConditions":
                        WorkingConditions = ce.Value;
                        break;
                    case "WorkingConditionsPPE":
                        WorkingConditionsPPE = ce.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// A missing or non-numeric quantity counts as 0.
        /// </summary>
        public static int ToInt(string value)
        {
            // TryParse sets res to 0 on failure. "12" gives 12, while "", "abc", null or a value
            // too large for int, such as "99999999999", all give 0.
            int res = 0;
            int.TryParse(value, out res);
            return res;
        }
    }

    /// <summary>
    /// Workplace assessed with measurements: its factors are read from the Factors element.
    /// </summary>
    class XWorkPlaceAttested : XWorkPlace
    {
        public XWorkPlaceAttested(XEnterprise enterprise) : base(enterprise)
        {
            // Both are created here, so Conditions and Compensations start non-null whether or not
            // their elements exist.
            Conditions = new XConditions();
            Compensations = new XCompensations();
        }

        public XConditions Conditions { get; set; }
        public XCompensations Compensations { get; set; }
        public int WorkPlaceDeclared { get; set; }

        public override void load(XElement elt_com)
        {
            // A second pass over the same children, for the names the base pass skips.
            base.load(elt_com);
            foreach (XElement ce in elt_com.Elements())
            {
                switch (ce.Name.ToString())
                {
                    case "Factors":
                        // Only a Factors element fills Conditions; without it, Conditions stays as
                        // the constructor made it.
                        Conditions.load_kuts(ce);
                        break;
                    case "Compensations":
                        Compensations.load(ce);
                        break;
                    case "WorkPlaceDeclared":
                        // Parsed through ToInt, so a missing or malformed value leaves 0.
                        WorkPlaceDeclared = ToInt(ce.Value);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Workplace declared after identification; Compensations stays null without its element.
    /// </summary>
    class XWorkPlaceDeclared : XWorkPlace
    {
        public XWorkPlaceDeclared(XEnterprise enterprise) : base(enterprise)
        {
        }

        public XCompensations Compensations { get; set; }

        public override void load(XElement elt_com)
        {
            base.load(elt_com);
            // A new object is made for each Compensations element. With several elements the last
            // one is kept; with none the property stays null.
            foreach (XElement ce in elt_com.Elements("Compensations"))
            {
                Compensations = new XCompensations();
                Compensations.load(ce);
            }
        }
    }

    /// <summary>
    /// Adds nothing to the shared fields or load; the type alone marks the kind of workplace.
    /// </summary>
    class XWorkPlaceImpossible : XWorkPlace
    {
        public XWorkPlaceImpossible(XEnterprise enterprise) : base(enterprise)
        {
        }
    }

    /// <summary>
    /// Workplace similar to an attested one and assessed without measurements.
    /// </summary>
    class XSimilarWorkPlace : XWorkPlace
    {
        public XSimilarWorkPlace(XEnterprise enterprise) : base(enterprise)
        {
        }

        /// <summary>
        /// Without classes of its own the workplace takes the class of the attested workplace of
        /// its group, as report 2 does.
        /// </summary>
        public override string WorkingConditionsSum
        {
            get
            {
                // The workplace's own classes come first; the group is consulted only when they
                // give "-".
                string res = base.WorkingConditionsSum;
                if (res == "-")
                {
                    // Example: if the group lookup returns "2" and "7" and an attested workplace
                    // with Id "2" exists, its class is used. With no attested match the result
                    // stays "-".
                    List<string> ids = Enterprise.AnalGroups.FindAnalRMNums2(Id);
                    // FirstOrDefault takes the first match in the attested list's order, so when
                    // several attested workplaces of the group are listed, the earliest one
                    // decides.
                    XWorkPlaceAttested rm = Enterprise.WorkPlaces.WorkPlacesAttested.RMs.FirstOrDefault(m => ids.Contains(m.Id));
                    if (rm != null)
                    {
                        res = rm.WorkingConditionsSum;
                    }
                }
                return res;
            }
        }
    }

    class XCompensations
    {
        public XCompensations()
        {
            // All six guarantees exist from construction with their captions. load only sets
            // NeedToEstablish, so guarantees absent from the file stay at 0.
            PayIncrease = new XCompensation("Повышенная оплата труда");
            CompensatoryLeave = new XCompensation("Дополнительный отпуск");
            HalfDay = new XCompensation("Сокращенная продолжительность рабочего времени");
            Milk = new XCompensation("Молоко или другие равноценные продукты");
            DieteticTherapy = new XCompensation("Лечебно-профилактическое питание");
            EarlyRetirement = new XCompensation("Право на досрочное назначение пенсии");
        }

        public XCompensation PayIncrease { get; set; }
        public XCompensation CompensatoryLeave { get; set; }
        public XCompensation HalfDay { get; set; }
        public XCompensation Milk { get; set; }
        public XCompensation DieteticTherapy { get; set; }
        public XCompensation EarlyRetirement { get; set; }

        /// <summary>
        /// The six guarantees in the order of the card, for the workplace panel.
        /// </summary>
        public List<XCompensation> All
        {
            // A new list on each read, so adding to or removing from it does not touch the
            // properties. Its items are the same objects the properties hold.
            get { return new List<XCompensation>() { PayIncrease, CompensatoryLeave, HalfDay, Milk, DieteticTherapy, EarlyRetirement }; }
        }

        /// <summary>
        /// Unknown children are ignored; a repeated guarantee element loads into the same object
        /// again.
        /// </summary>
        public void load(XElement elt_com)
        {
            string name;
            foreach (XElement ce in elt_com.Elements())
            {
                name = ce.Name.ToString();
                switch (name)
                {
                    case "PayIncrease":
                        PayIncrease.load(ce);
                        break;
                    case "CompensatoryLeave":
                        CompensatoryLeave.load(ce);
                        break;
                    case "HalfDay":
                        HalfDay.load(ce);
                        break;
                    case "Milk":
                        Milk.load(ce);
                        break;
                    case "DieteticTherapy":
                        DieteticTherapy.load(ce);
                        break;
                    case "EarlyRetirement":
                        EarlyRetirement.load(ce);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// One guarantee; NeedToEstablish 1 means it must be established.
    /// </summary>
    class XCompensation
    {
        public XCompensation(string caption)
        {
            Caption = caption;
        }

        public string Caption { get; set; }
        public int NeedToEstablish { get; set; }

        public void load(XElement elt_com)
        {
            // The last NeedToEstablish element wins. A missing element leaves 0, and a non-numeric
            // one gives 0.
            foreach (XElement ce in elt_com.Elements("NeedToEstablish"))
            {
                NeedToEstablish = XWorkPlace.ToInt(ce.Value);
            }
        }
    }
}
