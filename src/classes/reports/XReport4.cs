/*
 * Builds report 4, tables of the measuring tools and staff used in the assessment, from the XML of
 * each attested workplace's factors. fill_data rebuilds rep_types from scratch. For each of the
 * two kinds, fill_data_helper adds a table keyed by date, factor and name, plus a second table
 * without the factor. Filter then tests single rows against the three filter strings. Removing
 * duplicate rows relies on xrep_doc_data2 equality over all three fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using System.Xml.XPath;

namespace evrario.classes.reports {
    /// <summary>
    /// Measuring tools and staff of every assessed factor, each with the date of the measurement
    /// they took part in.
    /// </summary>
    class XReport4 {
        public List<xrep_type2> rep_types { get; set; }
        public string FilterFactor { get; set; }
        public string FilterDate { get; set; }
        public string FilterAny { get; set; }

        /// <summary>
        /// A row passes when each filter is empty or matches exactly.
        /// </summary>
        public bool Filter( xrep_doc_data2 data ) {
            // A null or empty filter passes every row; otherwise the comparison is exact and
            // case-sensitive.
            bool FactorFilter = String.IsNullOrEmpty( FilterFactor ) || data.fac_name == FilterFactor;
            bool DateFilter = String.IsNullOrEmpty( FilterDate ) || data.date == FilterDate;
            bool AnyFilter = String.IsNullOrEmpty( FilterAny ) || data.any_data == FilterAny;

            return FactorFilter & DateFilter & AnyFilter;
        }

        /// <summary>
        /// Rebuilds rep_types: for instruments, then staff, one view with the factor and one without.
        /// </summary>
        public void fill_data( XAttestation Attestation ) {
            rep_types = new List<xrep_type2>( );

            // The call order fixes the table order: tools with factor, tools without, then staff
            // with factor, staff without.
            fill_data_helper( Attestation, "descendant-or-self::MeasuringTool", "Средства измерений" );
            fill_data_helper( Attestation, "descendant-or-self::WorkerForMeasurement", "Персонал" );
        }

        private void fill_data_helper( XAttestation Attestation, string xpath, string header_name ) {
            ObservableCollection<xrep_doc_data2> data = new ObservableCollection<xrep_doc_data2>();
            ObservableCollection<xrep_doc_data2> data2 = new ObservableCollection<xrep_doc_data2>();

            foreach (XWorkPlaceAttested RM in Attestation.Enterprise.WorkPlaces.WorkPlacesAttested.RMs) {
                foreach (XFactor RM_Factor in RM.Conditions.factors) {
                    // A factor whose class is "-" was not assessed and contributes no rows.
                    if (RM_Factor.WorkingConditions != "-") {
                        // descendant-or-self searches the factor's whole subtree, so tools nested
                        // at any depth are found.
                        foreach (XElement TM in RM_Factor.getXML.XPathSelectElements( xpath )) {
                            xrep_doc_data2 row = new xrep_doc_data2();
                            // Passing the factor's parent as stop keeps the date search inside the
                            // factor element itself.
                            row.date = get_date( TM, RM_Factor.getXML.Parent );
                            row.fac_name = util.replace_chars( RM_Factor.Caption );
                            string name = TM.Attribute( "Name" ).Value;
                            if (TM.Name == "WorkerForMeasurement") {
                                // Staff rows show the worker's full name when the Id resolves;
                                // otherwise they show the Name attribute as written.
                                XWorker worker = Attestation.AttestationOrganization.get_WorkerById( TM.Attribute( "Id" ).Value );
                                if (worker != null)
                                    name = worker.Name.fio;
                            }
                            row.any_data = util.replace_chars( name );
                            // Contains uses the three-field Equals, so the same name on the same
                            // date under the same factor is listed once.
                            if (!data.Contains( row ))
                                data.Add( row );
                        }
                    }
                }
            }

            // Blanking the factor merges rows that differed only by factor. A tool used on one
            // date under two factors gives two rows in data but one row here. fac_name is ""
            // rather than null because Equals and GetHashCode call methods on every field.
            foreach (xrep_doc_data2 row in data.Select( m => new xrep_doc_data2 { date = m.date, fac_name = "", any_data = m.any_data } ).Distinct())
                data2.Add( row );

            xrep_type2 xrep_Type = new xrep_type2();
            xrep_Type.Name = header_name + " (Дата - Фактор - Наименование)";
            xrep_Type.data = data;
            xrep_Type.factors.AddRange( data.Select( m => m.fac_name ).Distinct() );
            xrep_Type.dates.AddRange( data.Select( m => m.date ).Distinct() );
            xrep_Type.any.AddRange( data.Select( m => m.any_data ).Distinct() );
            rep_types.Add( xrep_Type );

            xrep_type2 xrep_Type2 = new xrep_type2();
            xrep_Type2.Name = header_name + " (Дата - Наименование)";
            xrep_Type2.data = data2;
            // This view keeps no factor list and hides the factor column. Its date and name lists
            // are the same list objects as in the first view.
            xrep_Type2.factors = null;
            xrep_Type2.dates = xrep_Type.dates;
            xrep_Type2.any = xrep_Type.any;
            xrep_Type2.IsFactor = Visibility.Collapsed;
            rep_types.Add( xrep_Type2 );
        }

        /// <summary>
        /// The Date of the nearest enclosing element inside the factor, or the first 10 characters
        /// of a noise measurement's DateTime; "" when none up to the factor has one.
        /// </summary>
        private string get_date( XElement elt, XElement stop ) {
            // Walks up from the element's parent and stops on reaching stop, so the factor element
            // is the last one checked. At each level, Date is preferred over DateTime.
            for (XElement a = elt.Parent; a != null && a != stop; a = a.Parent) {
                XElement d = a.Element( "Date" );
                if (d != null)
                    return d.Value;
                d = a.Element( "DateTime" );
                if (d != null)
                    return d.Value.Length > 10 ? d.Value.Substring( 0, 10 ) : d.Value;
            }
            return "";
        }
    }

    /// <summary>
    /// One selectable table of report 4; the flags hide the date and factor columns.
    /// </summary>
    class xrep_type2 {
        /// <summary>
        /// Both flags start Visible; in this file only IsFactor is changed, by the view without
        /// factors.
        /// </summary>
        public Visibility IsRM_id { get; set; }
        public Visibility IsFactor { get; set; }
        public string Name { get; set; }
        public ObservableCollection<xrep_doc_data2> data { get; set; }
        public List<string> factors { get; set; }
        public List<string> dates { get; set; }
        public List<string> any { get; set; }

        public xrep_type2( ) {
            IsRM_id = Visibility.Visible;
            IsFactor = Visibility.Visible;
            factors = new List<string>();
            dates = new List<string>();
            any = new List<string>();
        }
    }

    /// <summary>
    /// Row equality covers all three fields, which is what Distinct relies on.
    /// </summary>
    class xrep_doc_data2 : IEquatable<xrep_doc_data2> {
        [System.ComponentModel.DisplayName("Дата измерения")]
        public string date { get; set; }
        [System.ComponentModel.DisplayName("Фактор")]
        public string fac_name { get; set; }
        [System.ComponentModel.DisplayName("Сведения")]
        public string any_data { get; set; }

        /// <summary>
        /// Compares field by field with string.Equals, so every field must be non-null on the row
        /// being compared.
        /// </summary>
        public bool Equals(xrep_doc_data2 other) {
            return date.Equals(other.date) && fac_name.Equals(other.fac_name) && any_data.Equals(other.any_data);
        }

        public override int GetHashCode() {
            // XOR of the three hashes gives equal rows equal hashes, as Distinct requires.
            return date.GetHashCode() ^ fac_name.GetHashCode() ^ any_data.GetHashCode();
        }
    }
}
