/*
 * Holds one instance of each of five report types, so callers reach every report through a single
 * object.
 */
using evrario.classes.reports;

namespace evrario.classes
{
    class XReports
    {
        public XReport1 Report1 { get; set; }
        public XReport2 Report2 { get; set; }
        public XReport3 Report3 { get; set; }
        public XReport4 Report4 { get; set; }
        public XReport5 Report5 { get; set; }
        /// <summary>
        /// All five are created here, so every property is non-null once the object exists.
        /// </summary>
        public XReports()
        {
            Report1 = new XReport1();
            Report2 = new XReport2();
            Report3 = new XReport3();
            Report4 = new XReport4();
            Report5 = new XReport5();
        }
    }
}
