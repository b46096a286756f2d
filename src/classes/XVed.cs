/*
 * Holds nine XRM objects, each created by the constructor so that no property starts out null.
 * Each XRM carries five integer counts that default to 0. Neither class computes anything; both
 * only store values that other code sets.
 */
using System.Xml.XPath;

namespace evrario.classes
{
    class XVed
    {
        public XVed()
        {
            rm_all = new XRM();
            rm_sout = new XRM();
            rm_1 = new XRM();
            rm_2 = new XRM();
            rm_31 = new XRM();
            rm_32 = new XRM();
            rm_33 = new XRM();
            rm_34 = new XRM();
            rm_4 = new XRM();
        }


        public XRM rm_all { get; set; }
        public XRM rm_sout { get; set; }
        public XRM rm_1 { get; set; }
        public XRM rm_2 { get; set; }
        public XRM rm_31 { get; set; }
        public XRM rm_32 { get; set; }
        public XRM rm_33 { get; set; }
        public XRM rm_34 { get; set; }
        public XRM rm_4 { get; set; }

    }

    class XRM
    {
        public int col_rm { get; set; }
        public int col_rab { get; set; }
        public int col_wom { get; set; }
        public int col_18 { get; set; }
        public int col_inv { get; set; }
    }
}
