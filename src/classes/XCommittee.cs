/*
 * Reads a committee from XML into one chairman and a list of members, each with a position and a
 * three-part name, and flattens them into XCommitteeChlen rows that carry a status text.
 * XCommittee.load passes Chairman and Member elements to XCommitteeMember.load, which passes the
 * Name element to XFullName.load. The constructors create Chairman, Members and Name up front, so
 * loading only fills or appends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace evrario.classes
{
    class XCommittee
    {
        public XCommittee()
        {
            Chairman = new XCommitteeMember();
            Members = new List<XCommitteeMember>();
        }

        public XCommitteeMember Chairman { get; set; }
        public List<XCommitteeMember> Members { get; set; }

        /// <summary>
        /// Always starts with one chairman row, even when no Chairman element was loaded; that row
        /// then has a null Position and an empty fio. Members follow in load order, so three
        /// members give four rows.
        /// </summary>
        public List<XCommitteeChlen> All
        {
            get
            {
                List<XCommitteeChlen> chs = new List<XCommitteeChlen>();
                XCommitteeChlen chairman = new XCommitteeChlen()
                    {
                        status = "Председатель",
                        Position = Chairman.Position,
                        fio = Chairman.Name.fio
                    };
                chs.Add(chairman);

                chs.AddRange(Members.Select(m => new XCommitteeChlen() { status = "Член комиссии", Position = m.Position, fio = m.Name.fio }));
                return chs;
            }
        }

        public void load(XElement elt_com)
        {
            string name;
            XCommitteeMember member;
            foreach (XElement ce in elt_com.Elements())
            {
                name = ce.Name.ToString();
                switch (name)
                {
                    // Repeated Chairman elements load into the same object, and later values
                    // overwrite earlier ones. Each Member element adds a new entry.
                    case "Chairman":
                        Chairman.load(ce);
                        break;
                    case "Member":
                        member = new XCommitteeMember();
                        member.load(ce);
                        Members.Add(member);
                        break;
                }
            }
        }
    }

    class XCommitteeMember
    {
        public XCommitteeMember()
        {
            Name = new XFullName();
        }

        public XFullName Name { get; set; }
        public string Position { get; set; }

        public void load(XElement elt_com)
        {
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
                }
            }
        }
    }

    class XCommitteeChlen
    {
        public string status { get; set; }
        public string Position { get; set; }
        public string fio { get; set; }
    }

    class XFullName
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }

        public void load(XElement elt_com)
        {
            string name;
            foreach (XElement ce in elt_com.Elements())
            {
                name = ce.Name.ToString();
                switch (name)
                {
                    case "LastName":
                        LastName = ce.Value;
                        break;
                    case "FirstName":
                        FirstName = ce.Value;
                        break;
                    case "MiddleName":
                        MiddleName = ce.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// Joins the three parts with single spaces and trims only the ends, and null parts
        /// concatenate as empty text. For example, LastName A with MiddleName C and no FirstName
        /// gives A, two spaces, C.
        /// </summary>
        public string fio
        {
            get
            {
                return (LastName + ' ' + FirstName + ' ' + MiddleName).Trim();
            }
        }
    }
}
