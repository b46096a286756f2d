/*
 * Keeps four lookup tables from substance code to a matter (a code and a name), plus a fixed table
 * of ten string pairs for ultrasound octaves. The four tables start empty, and each call of load
 * fills one of them from the Classifier element of an XML document. The get_ methods then look
 * codes up and return null for unknown codes, while the Ex variants return a placeholder instead.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.IO.Compression;
using System.Xml.Linq;
using System.Xml.XPath;

namespace evrario.classes
{
    class XDictionary
    {
        /// <summary>
        /// Filled only by the constructor, with keys "41" to "50"; nothing else adds to it.
        /// </summary>
        private Dictionary<string, string> UltrasoundOctave;
        public XDictionary()
        {
            him = new Dictionary<string, matter>();
            apfd = new Dictionary<string, matter>();
            enzyme = new Dictionary<string, matter>();
            rn = new Dictionary<string, matter>();

            UltrasoundOctave = new Dictionary<string, string>();

            // Starts as false; nothing in this class changes it.
            no_load = false;

            LoadUltrasoundOctave();
        }

        public bool no_load { get; set; }

        public Dictionary<string, matter> him { get; set; }

        public Dictionary<string, matter> apfd { get; set; }

        public Dictionary<string, matter> enzyme { get; set; }

        public Dictionary<string, matter> rn { get; set; }

        private void LoadUltrasoundOctave()
        {    
            UltrasoundOctave.Add("41", "12.5");
            UltrasoundOctave.Add("42", "16");
            UltrasoundOctave.Add("43", "20");
            UltrasoundOctave.Add("44", "25");
            UltrasoundOctave.Add("45", "31.5");
            UltrasoundOctave.Add("46", "40");
            UltrasoundOctave.Add("47", "50");
            UltrasoundOctave.Add("48", "63");
            UltrasoundOctave.Add("49", "80");
            UltrasoundOctave.Add("50", "100");
        }

        public string GetUltrasoundOctave(string key)
        {
            // TryGetValue sets res to null when the key is absent, so an unknown key such as "51"
            // returns null; a null key throws ArgumentNullException.
            string res = null;
            UltrasoundOctave.TryGetValue(key, out res);

            return res;
        }

        /// <summary>
        /// list_kind picks the target list: 1 apfd, 2 enzyme, 3 rn, and any other value him.
        /// XPathSelectElement gives null when there is no Classifier element, and then the loop
        /// throws.
        /// </summary>
        public void load(XDocument xdoc, int list_kind)
        {
            Dictionary<string, matter> dict = him;
            if (list_kind == 1) dict = apfd;
            if (list_kind == 2) dict = enzyme;
            if (list_kind == 3) dict = rn;

            XElement classifier = xdoc.XPathSelectElement("//Classifier");

            matter m;
            // Each child of Classifier becomes one matter, read only from its Kod and Name
            // children; other children are ignored.
            foreach (XElement classElement in classifier.Elements())
            {
                // A fresh object is made for each entry, because the previous one is now held by
                // the dictionary.
                m = new matter();

                foreach (XElement elt in classElement.Elements())
                {
                    switch (elt.Name.ToString())
                    {
                        case "Kod":
                            m.Kod = elt.Value;
                            break;
                        case "Name":
                            m.Name = elt.Value;
                            break;
                    }
                }

                // Add throws on a Kod that is already present, so loading the same classifier
                // twice into one list fails. An entry with no Kod child gives a null key, which
                // also throws.
                dict.Add(m.Kod, m);
            }
        }

        public matter get_apfd(string key)
        {
            matter res = null;
            apfd.TryGetValue(key, out res);
            return res;
        }

        public matter get_him(string key)
        {
            matter res = null;
            him.TryGetValue(key, out res);
            return res;
        }

        public matter get_himEx(string key)
        {
            matter res = null;
            him.TryGetValue(key, out res);
            // For an unknown key such as "123", the result is a new matter with Kod "123" and a
            // Name that starts with "123. ". It is not stored, so each call builds a new one.
            if (res == null)
            {
                res = new matter();
                res.Kod = key;
                res.Name = key + ". Неопределенное в evrario вещество";
            }
            
            return res;
        }

        public matter get_enzyme(string key)
        {
            matter res = null;
            enzyme.TryGetValue(key, out res);
            return res;
        }

        /// <summary>
        /// Works like get_himEx, but searches the enzyme table.
        /// </summary>
        public matter get_enzymeEx(string key)
        {
            matter res = null;
            enzyme.TryGetValue(key, out res);
            if (res == null)
            {
                res = new matter();
                res.Kod = key;
                res.Name = key + ". Неопределенное в evrario вещество";
            }

            return res;
        }

        public matter get_rn(string key)
        {
            matter res = null;
            rn.TryGetValue(key, out res);
            return res;
        }

    }

    /// <summary>
    /// A plain code/name pair, stored as the value in each table.
    /// </summary>
    class matter
    {
        public string Kod { get; set; }

        public string Name { get; set; }
    }
}
