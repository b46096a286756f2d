/*
 * Row holding one workplace's type, number, name and two integer counts, fourteen factor columns
 * and further string columns, all as text. The constructor gives string columns defaults so a row
 * that is only partly filled has no null text; the integer counts start at zero.
 */
namespace evrario.classes.reports {
    class xrep_doc_rm {
        public string rm_type { get; set; }
        public string rm_decl { get; set; }
        public string rm_num { get; set; }
        public string rm_name { get; set; }
        public int colrab { get; set; }
        public int colwom { get; set; }

        public string factor1 { get; set; }
        public string factor2 { get; set; }
        public string factor3 { get; set; }
        public string factor4 { get; set; }
        public string factor5 { get; set; }
        public string factor6 { get; set; }
        public string factor7 { get; set; }
        public string factor8 { get; set; }
        public string factor9 { get; set; }
        public string factor10 { get; set; }
        public string factor11 { get; set; }
        public string factor12 { get; set; }
        public string factor13 { get; set; }
        public string factor14 { get; set; }
        public string kut { get; set; }
        public string dopl { get; set; }
        public string otpusk { get; set; }
        public string week { get; set; }
        public string milk { get; set; }
        public string prof_pit { get; set; }
        public string lpo { get; set; }

        /// <summary>
        /// Every string column except rm_type, rm_num and rm_name starts as "-", so any column a
        /// caller never sets still shows a dash instead of null. rm_decl instead starts with a
        /// fixed phrase, which callers overwrite when needed.
        /// </summary>
        public xrep_doc_rm() {
            factor1 = "-";
            factor2 = "-";
            factor3 = "-";
            factor4 = "-";
            factor5 = "-";
            factor6 = "-";
            factor7 = "-";
            factor8 = "-";
            factor9 = "-";
            factor10 = "-";
            factor11 = "-";
            factor12 = "-";
            factor13 = "-";
            factor14 = "-";
            kut = "-";
            dopl = "-";
            otpusk = "-";
            week = "-";
            milk = "-";
            prof_pit = "-";
            lpo = "-";
            rm_decl = "Не декларируется";
        }
    }
}
