/*
 * Builds an in-memory model of an organization, its experts, its other workers and its laboratory
 * from an XML element tree. Each class reads its own element by switching on the names of its
 * direct children and skips names it does not know. XAttestationOrganization.load hands the
 * Workers element to loadWorkers and the Laboratory element to XLaboratory.load. XWorker, XExpert
 * and XMeasuringTool also read an Id attribute, which get_WorkerById and get_SIById later match
 * against. Constructors create the lists and sub-objects first, so every load method only fills or
 * appends to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace evrario.classes
{
    class XAttestationOrganization
    {

        /// <summary>
        /// Scalar properties stay null, and RegistrationNumber stays 0, until load sees the
        /// matching element.
        /// </summary>
        public XAttestationOrganization()
        {
            Experts = new List<XExpert>();
            Workers = new List<XWorker>();
            Laboratory = new XLaboratory();
        }

        public string Name { get; set; }
        public int RegistrationNumber { get; set; }
        public string RegistrationDate { get; set; }
        public string OGRN { get; set; }
        public string INN { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Director { get; set; }
        public List<XExpert> Experts { get; set; }
        public List<XWorker> Workers { get; set; }
        public XLaboratory Laboratory { get; set; }

        /// <summary>
        /// Searches Experts first and then Workers, and returns the first entry whose Id equals id,
        /// or null when none does. When an id is in both lists, the expert is returned. A null
        /// argument matches the first entry whose XML had no Id attribute.
        /// </summary>
        public XWorker get_WorkerById(string id)
        {
            foreach (XWorker w in Experts)
            {
                if (w.Id == id)
                {
                    return w;
                }
            }

            foreach (XWorker w in Workers)
            {
                if (w.Id == id)
                {
                    return w;
                }
            }

            return null;
        }

        /// <summary>
        /// Children are read in document order, so a repeated scalar element keeps its last value.
        /// Experts, Workers and the laboratory's tools are appended to and never cleared, so each
        /// call adds to what an earlier call left.
        /// </summary>
        public void load(XElement elt_com)
        {
            string name;
            foreach (XElement ce in elt_com.Elements())
            {
                name = ce.Name.ToString();
                switch (name)
                {
                    case "Name":
                        Name = ce.Value;
                        break;
                    case "RegistrationNumber":
                        // int.Parse throws on empty or non-numeric text and on values above
                        // Int32.MaxValue, and the children after this one are then not read. A
                        // missing element leaves the value at 0.
                        RegistrationNumber = int.Parse(ce.Value);
                        break;
                    case "RegistrationDate":
                        RegistrationDate = ce.Value;
                        break;
                    case "OGRN":
                        OGRN = ce.Value;
                        break;
                    case "INN":
                        INN = ce.Value;
                        break;
                    case "Address":
                        Address = ce.Value;
                        break;
                    case "Phone":
                        Phone = ce.Value;
                        break;
                    case "Fax":
                        Fax = ce.Value;
                        break;
                    case "E-mail":
                        Email = ce.Value;
                        break;
                    case "Director":
                        Director = ce.Value;
                        break;
                    case "Workers":
                        loadWorkers(ce);
                        break;
                    case "Laboratory":                        
                        // Laboratory already exists from the constructor, so a second Laboratory
                        // element overwrites its scalar fields and adds more tools to the same
                        // list.
                        Laboratory.load(ce);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a new list on every read, with experts first and workers after them, each in load
        /// order. Two experts and three workers give five rows. Changing the returned list does not
        /// touch Experts or Workers.
        /// </summary>
        public IEnumerable<XCommitteeChlen> All
        {
            get
            {
                List<XCommitteeChlen> chs = new List<XCommitteeChlen>();

                chs.AddRange(Experts.Select(m => new XCommitteeChlen() { status = "Эксперт", Position = m.Position, fio = m.Name.fio }));

                chs.AddRange(Workers.Select(m => new XCommitteeChlen() { status = "Сотрудник", Position = m.Position, fio = m.Name.fio }));
                return chs;
            }
        }

        /// <summary>
        /// The declared type of each local decides which load runs. XExpert.load hides XWorker.load
        /// rather than overriding it, so only the XExpert local reaches the expert-only fields.
        /// </summary>
        public void loadWorkers(XElement elt_com)
        {
            string name;
            foreach (XElement ce in elt_com.Elements())
            {
                name = ce.Name.ToString();
                switch (name)
                {
                    case "Expert":
                        XExpert expert = new XExpert();
                        expert.load(ce);
                        Experts.Add(expert);
                        break;
                    case "Worker":
                        XWorker worker = new XWorker();
                        worker.load(ce);
                        Workers.Add(worker);
                        break;
                }
            }
        }
    }

    class XWorker
    {
        public XWorker()
        {
            Name = new XFullName();
        }

        public XFullName Name { get; set; }
        public string Position { get; set; }
        public string Snils { get; set; }
        public string Id { get; set; }

        /// <summary>
        /// Id is taken from the attribute before the children are walked. The Name element is
        /// passed to the XFullName object created in the constructor.
        /// </summary>
        public void load(XElement elt_com)
        {
            Id = GetEltId(elt_com);
            string name;
            foreach (XElement ce in elt_com.Elements())
            {
                name = ce.Name.ToString();
                switch (name)
                {
                    case "Name":
                        Name.load(ce);
                        break;
                    case "Position":
                        Position = ce.Value;
                        break;
                    case "Snils":
                        Snils = ce.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// The comparison uses XName's implicit conversion from string, so it matches only an Id
        /// attribute with no namespace. The method returns null when there is no such attribute.
        /// </summary>
        private string GetEltId(XElement elt)
        {
            string res = null;
            foreach (XAttribute atr in elt.Attributes())
            {
                if (atr.Name == "Id")
                {
                    res = atr.Value;
                }
            }
            return res;
        }
    }

    class XExpert : XWorker
    {
        public XExpert()
        {
            Certificate = new XCertificate();
        }
        public string RegistrationNumber { get; set; }
        public XCertificate Certificate { get; set; }

        /// <summary>
        /// Calls base.load to set Id, Name, Position and Snils, then walks the same children a
        /// second time for RegistrationNumber and Certificate. A call made through an XWorker-typed
        /// reference runs only the base part and leaves those two unset.
        /// </summary>
        public new void load(XElement elt_com)
        {
            base.load(elt_com);
            string name;
            foreach (XElement ce in elt_com.Elements())
            {
                name = ce.Name.ToString();
                switch (name)
                {
                    // Unlike the organization's number, this value is kept as text and never
                    // parsed, so any content is accepted.
                    case "RegistrationNumber":
                        RegistrationNumber = ce.Value;
                        break;
                    case "Certificate":
                        Certificate.load(ce);
                        break;
                }
            }
        }
    }

    class XCertificate
    {
        public string CertificateNumber { get; set; }
        public string CertificateIssueDate { get; set; }

        public void load(XElement elt_com)
        {
            string name;
            foreach (XElement ce in elt_com.Elements())
            {
                name = ce.Name.ToString();
                switch (name)
                {
                    case "CertificateNumber":
                        CertificateNumber = ce.Value;
                        break;
                    case "CertificateIssueDate":
                        CertificateIssueDate = ce.Value;
                        break;
                }
            }
        }
    }

    class XLaboratory
    {
        /// <summary>
        /// IsAdbLab is a WPF Visibility value. Within this class, only loadAdditionalCertificate
        /// changes it, so a laboratory without an AdditionalCertificate element stays Collapsed.
        /// </summary>
        public XLaboratory()
        {
            MeasuringTools = new List<XMeasuringTool>();
            IsAdbLab = System.Windows.Visibility.Collapsed;
        }

        public string Name { get; set; }
        public string CertificateNumber { get; set; }
        public string CertificateIssueDate { get; set; }
        public string CertificateExpiryDate { get; set; }
        public System.Windows.Visibility IsAdbLab { get; set; }
        public string AdvCertificateNumber { get; set; }
        public string AdvCertificateIssueDate { get; set; }
        public string AdvCertificateExpiryDate { get; set; }
        public List<XMeasuringTool> MeasuringTools { get; set; }

        /// <summary>
        /// Linear search that returns the first tool whose Id equals id, or null. Tools loaded
        /// without an Id attribute have a null Id and match a null argument.
        /// </summary>
        public XMeasuringTool get_SIById(string id)
        {
            foreach (XMeasuringTool v in MeasuringTools)
            {
                if (v.Id == id)
                {
                    return v;
                }
            }
            return null;
        }

        /// <summary>
        /// Each MeasuringTool child adds a new tool, in document order. The AdditionalCertificate
        /// element is handed off so that its CertificateNumber, CertificateIssueDate and
        /// CertificateExpiryDate children fill the Adv fields rather than the main fields that
        /// share those element names.
        /// </summary>
        public void load(XElement elt_com)
        {
            string name;
            foreach (XElement ce in elt_com.Elements())
            {
                name = ce.Name.ToString();
                switch (name)
                {
                    case "Name":
                        Name = ce.Value;
                        break;
                    case "CertificateNumber":
                        CertificateNumber = ce.Value;
                        break;
                    case "CertificateIssueDate":
                        CertificateIssueDate = ce.Value;
                        break;
                    case "CertificateExpiryDate":
                        CertificateExpiryDate = ce.Value;
                        break;
                    case "MeasuringTool":
                        XMeasuringTool tool = new XMeasuringTool();
                        tool.load(ce);
                        MeasuringTools.Add(tool);
                        break;
                    case "AdditionalCertificate":
                        loadAdditionalCertificate(ce);
                        break;
                }
            }
        }

        private void loadAdditionalCertificate(XElement elt_com)
        {
            // Visibility flips as soon as the element exists, even when it has no recognised
            // children.
            IsAdbLab = System.Windows.Visibility.Visible;
            string name;
            foreach (XElement ce in elt_com.Elements())
            {
                name = ce.Name.ToString();
                switch (name)
                {
                    case "CertificateNumber":
                        AdvCertificateNumber = ce.Value;
                        break;
                    case "CertificateIssueDate":
                        AdvCertificateIssueDate = ce.Value;
                        break;
                    case "CertificateExpiryDate":
                        AdvCertificateExpiryDate = ce.Value;
                        break;
                }
            }
        }
    }
    
    class XMetrologicalProperties
    {
        public string Parameter { get; set; }
        public string Range { get; set; }
        public string Inaccuracy { get; set; }
    }

    class XMeasuringTool
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string CalibrationDate { get; set; }
        public string CalibrationExpiryDate { get; set; }
        public string CalibrationDocument { get; set; }
        public string FundNumber { get; set; }
        public string SerialNumber { get; set; }
        public string Brand { get; set; }
        public List<XMetrologicalProperties> MetrologicalProperties { get; set; }

        public XMeasuringTool()
        {
            MetrologicalProperties = new List<XMetrologicalProperties>();
        }

        /// <summary>
        /// Each MetrologicalProperties child becomes its own entry, so three such elements give
        /// three entries in document order.
        /// </summary>
        public void load(XElement elt_com)
        {
            Id = GetEltId(elt_com);

            string name;

            foreach (XElement ce in elt_com.Elements())
            {
                name = ce.Name.ToString();
                switch (name)
                {
                    case "Name":
                        Name = ce.Value;
                        break;
                    case "CalibrationExpiryDate":
                        CalibrationExpiryDate = ce.Value;
                        break;
                    case "CalibrationDate":
                        CalibrationDate = ce.Value;
                        break;
                    case "CalibrationDocument":
                        CalibrationDocument = ce.Value;
                        break;
                    case "FundNumber":
                        FundNumber = ce.Value;
                        break;
                    case "SerialNumber":
                        SerialNumber = ce.Value;
                        break;
                    case "Brand":
                        Brand = ce.Value;
                        break;
                    case "MetrologicalProperties":
                        MetrologicalProperties.Add(GetMetrologicalProperty(ce));
                        break;
                }
            }
        }

        /// <summary>
        /// A new object is built per element, and any field without a matching child stays null.
        /// </summary>
        private XMetrologicalProperties GetMetrologicalProperty(XElement elt_in)
        {
            XMetrologicalProperties res = new XMetrologicalProperties();
            string name;
            foreach (XElement ce in elt_in.Elements())
            {
                name = ce.Name.ToString();
                switch (name)
                {
                    case "Parameter":
                        res.Parameter = ce.Value;
                        break;
                    case "Range":
                        res.Range = ce.Value;
                        break;
                    case "Inaccuracy":
                        res.Inaccuracy = ce.Value;
                        break;
                }
            }
            return res;
        }

        /// <summary>
        /// Builds one line per property and puts a newline between entries but none after the last.
        /// Every line contains fixed label text and is never empty, so the res != "" test is false
        /// only before the first entry. Null parts concatenate as empty text, and an empty list
        /// gives "".
        /// </summary>
        public string MPstr
        {
            get
            {
                string res = "";
                foreach(XMetrologicalProperties mp in MetrologicalProperties)
                {
                    if (res != "")
                    {
                        res += "\n";
                    }
                    res += mp.Parameter + " - Диапазон измерерния: " + mp.Range + "; Погрешность: " + mp.Inaccuracy;
                }
                return res;
            }
        }

        /// <summary>
        /// Same lookup as in XWorker: returns the value of an unqualified Id attribute, or null
        /// when there is none.
        /// </summary>
        private string GetEltId(XElement elt)
        {
            string res = null;
            foreach (XAttribute atr in elt.Attributes())
            {
                if (atr.Name == "Id")
                {
                    res = atr.Value;
                }
            }
            return res;
        }

    }
}
