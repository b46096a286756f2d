namespace evrario.classes
{
    class XReports
    {
        public classes.reports.XReport1 Report1 { get; set; }
        public classes.reports.XReport2 Report2 { get; set; }
        public classes.reports.XReport3 Report3 { get; set; }
        public classes.reports.XReport4 Report4 { get; set; }
        public classes.reports.XReport5 Report5 { get; set; }
        /// <summary>
        /// Creates all five reports up front, so none of the Report properties is null after
        /// construction.
        /// </summary>
        public XReports()
        {
            Report1 = new classes.reports.XReport1();
            Report2 = new classes.reports.XReport2();
            Report3 = new classes.reports.XReport3();
            Report4 = new classes.reports.XReport4();
            Report5 = new classes.reports.XReport5();
        }
    }
}
