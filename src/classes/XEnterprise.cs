/*
 * Loads an enterprise's identification fields, OKVED codes, work places, groups of work place ids
 * and accident records from one XML element. XEnterprise.load routes each child by name. Scalar
 * text goes into properties, and each work place element goes into the matching typed group inside
 * XWorkPlaces. Each SimilarWorkPlacesGroup goes into XAnalGroups, and each Accident becomes an
 * XAccident. Only after every child has been read does load build XWorkPlaces.PlaceGroups and the
 * id index in XAnalGroups. FindAnalRMNums and FindAnalRMNums2 then query that index to list the
 * other ids that share a group.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace evrario.classes
{
    class XEnterprise
    {
        public XEnterprise()
        {
            OKVED = new List<string>();            
            WorkPlaces = new XWorkPlaces();
            AnalGroups = new XAnalGroups();
            Accidents = new List<XAccident>();
        }

        public string Name { get; set; }
        public string OGRN { get; set; }
        public string INN { get; set; }
        public string KPP { get; set; }
        public string OKPO { get; set; }
        public List<string> OKVED { get; set; }
        public string OKATO { get; set; }
        public string OKOGU { get; set; }
        public string DeJureAddress { get; set; }
        public string PostAddress { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Director { get; set; }
        public XWorkPlaces WorkPlaces { get; set; }
        public XAnalGroups AnalGroups { get; set; }
        public List<XAccident> Accidents { get; set; }

        /// <summary>
        /// Appends a semicolon after every code, the last one included. Codes 01 and 02 give
        /// "01;02;", and an empty list gives "".
        /// </summary>
        public string OKVEDstr
        {
            get
            {
                string s = "";
                foreach (string i in OKVED)
                {
                    s += i + ";";
                }
                return s;
            }
        }

        /// <summary>
        /// Repeated scalar elements keep their last value. Work place, group and accident elements
        /// each add a new entry in document order.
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
                    case "OGRN":
                        OGRN = ce.Value;
                        break;
                    case "INN":
                        INN = ce.Value;
                        break;
                    case "KPP":
                        KPP = ce.Value;
                        break;
                    case "OKPO":
                        OKPO = ce.Value;
                        break;
                    case "OKVED":
                        loadOKVED(ce);
                        break;
                    case "OKATO":
                        OKATO = ce.Value;
                        break;
                    case "OKOGU":
                        OKOGU = ce.Value;
                        break;
                    case "DeJureAddress":
                        DeJureAddress = ce.Value;
                        break;
                    case "PostAddress":
                        PostAddress = ce.Value;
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
                    case "WorkPlaceAttested":
                        // Each work place receives this enterprise before its own load runs.
                        // Enterprise fields whose elements come later in the document are not yet
                        // set at that moment.
                        XWorkPlaceAttested rma = new XWorkPlaceAttested(this);                        
                        rma.load(ce);
                        WorkPlaces.WorkPlacesAttested.RMs.Add(rma);
                        break;
                    case "WorkPlaceDeclared":
                        XWorkPlaceDeclared rmd = new XWorkPlaceDeclared(this);
                        rmd.load(ce);
                        WorkPlaces.WorkPlacesDeclared.RMs.Add(rmd);
                        break;
                    case "WorkPlaceImpossibleMeasurements":
                        XWorkPlaceImpossible rmi = new XWorkPlaceImpossible(this);
                        rmi.load(ce);
                        WorkPlaces.WorkPlacesImpossible.RMs.Add(rmi);
                        break;
                    case "SimilarWorkPlacesGroup":
                        XAnalGroup ag = new XAnalGroup();
                        ag.load(ce);
                        AnalGroups.Groups.Add(ag);
                        break;
                    case "SimilarWorkPlace":
                        XSimilarWorkPlace srm = new XSimilarWorkPlace(this);
                        srm.load(ce);
                        WorkPlaces.SimilarWorkPlaces.RMs.Add(srm);
                        break;
                    case "Accident":
                        LoadAccidents(ce);
                        break;
                }                
            }
            // Both calls must follow the loop, because InitPlaceGroups checks group counts and
            // init_groups indexes the ids of every group. A second call to load appends the groups
            // to PlaceGroups again, and init_groups then reports every id it already indexed as a
            // repeat.
            WorkPlaces.InitPlaceGroups();
            AnalGroups.init_groups();
        }

        /// <summary>
        /// Each Accident element becomes exactly one XAccident, even when it has neither child, in
        /// which case both numbers stay 0.
        /// </summary>
        private void LoadAccidents(XElement elt_com)
        {
            XAccident a = new XAccident();
            string name;
            foreach (XElement ce in elt_com.Elements())
            {
                name = ce.Name.ToString();
                switch (name)
                {
                    case "VictimsNumber":
                        int victims = 0;
                        // TryParse sets the value to 0 on empty or non-numeric text, so bad input
                        // never throws here. A category of 0 maps to the unknown-category text.
                        int.TryParse(ce.Value, out victims);
                        a.VictimsNumber = victims;
                        break;
                    case "Category":
                        int category = 0;
                        int.TryParse(ce.Value, out category);
                        a.Category = category;
                        break;
                }
            }
            Accidents.Add(a);
        }
        /// <summary>
        /// Only Kod children are kept, as raw text in document order.
        /// </summary>
        public void loadOKVED(XElement elt_com)
        {
            string name;
            foreach (XElement ce in elt_com.Elements())
            {
                name = ce.Name.ToString();
                switch (name)
                {
                    case "Kod":
                        OKVED.Add(ce.Value);
                        break;

                }
            }
        }
    }



    class XAccident
    {
        public int VictimsNumber { get; set; }
        public int Category { get; set; }
        /// <summary>
        /// Only the values 1, 2 and 3 have their own text; 0, negative numbers and anything above 3
        /// get the default text.
        /// </summary>
        public string CategoryName
        {
            get
            {
                switch (Category)
                {
                    case 1:
                        return "Легкие несчастные случаи";
                    case 2:
                        return "Тяжелые несчастные случаи";
                    case 3:
                        return "Со смертельным исходом";
                    default:
                        return "Неизвестная категория";
                }
            }
        }

        public XAccident()
        {
        }
    }

    class XWorkPlaces
    {
        public XWorkPlaces()
        {
            WorkPlacesDeclared = new XWorkPlaceGroup<XWorkPlaceDeclared>("Декларируемые по результатам идентификации");
            WorkPlacesImpossible = new XWorkPlaceGroup<XWorkPlaceImpossible>("Не оцениваемые");
            WorkPlacesAttested = new XWorkPlaceGroup<XWorkPlaceAttested>("Аттестованные, в т.ч. декларируемые");
            SimilarWorkPlaces = new XWorkPlaceGroup<XSimilarWorkPlace>("Аналогичные без измерений, в т.ч. декларируемые");
            PlaceGroups = new List<object>();
        }
        public XWorkPlaceGroup<XWorkPlaceDeclared> WorkPlacesDeclared { get; set; }
        public XWorkPlaceGroup<XWorkPlaceImpossible> WorkPlacesImpossible { get; set; }
        public XWorkPlaceGroup<XWorkPlaceAttested> WorkPlacesAttested { get; set; }
        public XWorkPlaceGroup<XSimilarWorkPlace> SimilarWorkPlaces { get; set; }
        public List<object> PlaceGroups { get; set; }

        /// <summary>
        /// Fixes the display order: declared, impossible, attested, then similar. The attested
        /// group is always added, even when empty, while the other three are added only when they
        /// hold at least one work place. PlaceGroups is a List of object because the groups have
        /// different generic types.
        /// </summary>
        public void InitPlaceGroups()
        {
            if (WorkPlacesDeclared.RMs.Count > 0)
            {
                PlaceGroups.Add(WorkPlacesDeclared);
            }
            if (WorkPlacesImpossible.RMs.Count > 0)
            {
                PlaceGroups.Add(WorkPlacesImpossible);
            }
            PlaceGroups.Add(WorkPlacesAttested);
            if (SimilarWorkPlaces.RMs.Count > 0)
            {
                PlaceGroups.Add(SimilarWorkPlaces);
            }
        }
    }
    /// <summary>
    /// Pairs a display name with a list of work places of one type.
    /// </summary>
    class XWorkPlaceGroup<T>
    {
        public XWorkPlaceGroup(string name)
        {
            Name = name;
            RMs = new List<T>();
        }
        public string Name { get; set; }
        public List<T> RMs { get; set; }
    }

    class XAnalGroups
    {
        /// <summary>
        /// Maps each work place id to the group that lists it. It is filled only by init_groups.
        /// </summary>
        private Dictionary<string, XAnalGroup> group_by_rm_id = new Dictionary<string, XAnalGroup>();

        public XAnalGroups()
        {
            Groups = new List<XAnalGroup>();
        }
        public List<XAnalGroup> Groups { get; set; }

        /// <summary>
        /// Must run after Groups is complete. An id listed in more than one group stays mapped to
        /// the first group, and util.MsgBox reports each later occurrence.
        /// </summary>
        public void init_groups()
        {
            foreach (XAnalGroup ag in Groups)
            {
                foreach(string i in ag.RM_IDs)
                {                    
                    if (!group_by_rm_id.ContainsKey(i))
                    {
                        group_by_rm_id.Add(i, ag);
                    }
                    else
                    {
                        util.MsgBox("Повторно определенное аналогичное РМ - " + i);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the other ids in rm_id's group joined by "; ", leaving out rm_id itself. A group
        /// of 1, 2 and 3 queried with 2 gives "1; 3". An id not in any group, or alone in its
        /// group, gives "".
        /// </summary>
        public string FindAnalRMNums(string rm_id)
        {
            string s = "";
            XAnalGroup ag = null;
            group_by_rm_id.TryGetValue(rm_id, out ag);
            if (ag != null)
            {
                foreach (string i in ag.RM_IDs)
                {
                    if (i != rm_id)
                    {
                        s += s == "" ? i : "; " + i;
                    }                    
                }
            }
            return s;
        }

        /// <summary>
        /// Same lookup as FindAnalRMNums, but the ids are returned as a list in group order.
        /// </summary>
        public List<string> FindAnalRMNums2(string rm_id)
        {
            List<string> ls = new List<string>();
            XAnalGroup ag = null;
            group_by_rm_id.TryGetValue(rm_id, out ag);
            if (ag != null)
            {
                foreach (string i in ag.RM_IDs)
                {
                    if (i != rm_id)
                    {
                        ls.Add(i);
                    }
                }
            }
            return ls;
        }
    }

    class XAnalGroup
    {
        public XAnalGroup()
        {
            RM_IDs = new List<string>();
        }
        public List<string> RM_IDs { get; set; }

        /// <summary>
        /// Collects the text of each WorkPlaceId child, so a group's ids follow document order.
        /// </summary>
        public void load(XElement elt_com)
        {
            string name;
            foreach (XElement ce in elt_com.Elements())
            {                
                name = ce.Name.ToString();
                switch (name)
                {
                    case "WorkPlaceId":
                        RM_IDs.Add(ce.Value);
                        break;
                }
            }
        }
    }

}
