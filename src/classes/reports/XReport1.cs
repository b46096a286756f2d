/*
 * Builds report tables from an attestation's attested workplaces. For NormativeAct, MeasuringTool,
 * and WorkerForMeasurement or Expert elements found under each factor's XML, it gathers rows of
 * workplace, factor and item name. It then adds three views of those rows to rep_types, going from
 * full rows down to a plain list of names. fill_data must run before rep_types is read, and each
 * call replaces the list. Filter is a separate per-row test against the two filter strings.
 */
using evrario.classes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using System.Xml.XPath;


namespace evrario.classes.reports {
    class XReport1 {
        public List<xrep_type> rep_types { get; set; }
        public string FilterFactor { get; set; }
        public string FilterND { get; set; }

        public XReport1( ) {}

        /// <summary>
        /// Keeps a row only when both tests pass. A null or empty filter passes every row;
        /// otherwise the row's fac_name or nd must equal the filter exactly. Example: FilterFactor
        /// empty and FilterND "X" keep only rows whose nd is "X".
        /// </summary>
        public bool Filter( xrep_doc_data data) {
            bool FactorFilter = false;
            bool NDFilter = false;

            if ( String.IsNullOrEmpty( FilterFactor) ) {
                FactorFilter = true;
            } else if (data.fac_name == FilterFactor) {
                FactorFilter = true;
            }

            if (String.IsNullOrEmpty(FilterND)) {
                NDFilter = true;
            } else if (data.nd == FilterND) {
                NDFilter = true;
            }

            return FactorFilter & NDFilter;
        }

        /// <summary>
        /// Produces nine entries in fixed order: three views for normative acts, then three for
        /// measuring tools, then three for workers and experts.
        /// </summary>
        public void fill_data( XAttestation Attestation ) {
            rep_types = new List<xrep_type>( );

            fill_data_helper( Attestation, "descendant-or-self::NormativeAct", "Нормативные документы" );
            fill_data_helper( Attestation, "descendant-or-self::MeasuringTool", "Средства измерений" );
            fill_data_helper( Attestation, "descendant-or-self::WorkerForMeasurement|Expert", "Персонал" );
        }

        private void fill_data_helper( XAttestation Attestation, string xpath, string header_name  ) {

            ObservableCollection<xrep_doc_data> data = new ObservableCollection<xrep_doc_data>();
            ObservableCollection<xrep_doc_data> data2 = new ObservableCollection<xrep_doc_data>();
            ObservableCollection<xrep_doc_data> data3 = new ObservableCollection<xrep_doc_data>();

            // Maps person Id to full name. Experts go in first, and a repeated expert Id makes Add
            // throw. Workers only fill Ids not yet present, so an expert's name wins when both
            // share an Id.
            Dictionary<string, string> fio_by_id = new Dictionary<string, string>();

            foreach (XExpert Expert in Attestation.AttestationOrganization.Experts) {
                fio_by_id.Add( Expert.Id, Expert.Name.fio);
            }

            foreach (XWorker Worker in Attestation.AttestationOrganization.Workers) {
                if (! fio_by_id.ContainsKey(Worker.Id))
                    fio_by_id.Add( Worker.Id, Worker.Name.fio);
            }

            foreach (XWorkPlaceAttested RM in Attestation.Enterprise.WorkPlaces.WorkPlacesAttested.RMs) {
                foreach (XFactor RM_Factor in RM.Conditions.factors) {
                    // Factors whose WorkingConditions is "-" are skipped and add no rows.
                    if ( RM_Factor.WorkingConditions != "-" ) {
                        IEnumerable<XElement> TMs = RM_Factor.getXML.XPathSelectElements(xpath);

                        if ( TMs != null ) {

                            List<xrep_doc_data> factor_rows = new List<xrep_doc_data>( );

                            foreach (XElement TM in TMs) {
                                xrep_doc_data row = new xrep_doc_data();
                                row.rm_id = util.replace_chars(RM.Id + " " + RM.Position);
                                row.fac_name = util.replace_chars(RM_Factor.Caption);
                                // NormativeAct elements contribute their text. Every other match
                                // must carry both Name and Id attributes, or reading Value throws;
                                // this includes MeasuringTool, which keeps its Name unchanged.
                                if ( xpath.Contains("NormativeAct") ) {
                                    row.nd = TM.Value;
                                } else {
                                    row.nd = TM.Attribute("Name").Value;
                                    string fio = row.nd;
                                    string person_id = TM.Attribute("Id").Value;

                                    // For people, the looked-up full name replaces Name when the
                                    // Id is known, and the role suffix is appended either way.
                                    if (TM.Name == "Expert") {
                                        if (fio_by_id.TryGetValue(person_id, out fio)) {
                                            row.nd = fio;
                                        }
                                        row.nd = row.nd + " - эксперт, проводивший оценку";
                                    }
                                    
                                    if ( TM.Name == "WorkerForMeasurement" ) {
                                        if (fio_by_id.TryGetValue(person_id, out fio)) {
                                            row.nd = fio;
                                        }
                                        row.nd = row.nd + " - сотрудник, проводивший измерения"; 
                                    }

                                }
                                
                                row.nd = util.replace_chars(row.nd);
                                factor_rows.Add(row);
                            }

                            // Distinct uses xrep_doc_data's IEquatable equality, so identical rows
                            // within one factor collapse to one, while rows from different factors
                            // or workplaces stay.
                            foreach (xrep_doc_data row in factor_rows.Distinct())
                                data.Add(row);
                        }
                    }
                }
            }

            {
                // Clearing rm_id merges rows that differ only by workplace: (RM1, F, A) and (RM2,
                // F, A) become one ("", F, A). Empty strings rather than null are required because
                // Equals and GetHashCode call methods on every field.
                var r2 = data.Select(m => new xrep_doc_data { rm_id = "",fac_name = m.fac_name, nd = m.nd }).Distinct();
                foreach (xrep_doc_data row in r2.Distinct())
                    data2.Add(row);
            }

            {
                // Keeping only nd gives one row per distinct name across all workplaces and
                // factors.
                var r3 = data.Select(m => new xrep_doc_data {  rm_id = "",fac_name = "", nd = m.nd }).Distinct();
                foreach (xrep_doc_data row in r3.Distinct())
                    data3.Add(row);
            }

            xrep_type xrep_Type = new xrep_type();
            xrep_Type.header = header_name;
            xrep_Type.Name = header_name + " (РМ - Фактор - Наименование)";
            xrep_Type.data = data;
            // The factor and name lists come from the full rows, in first-seen order, and rely on
            // the constructor having created them empty.
            xrep_Type.factors.AddRange( data.Select( m => m.fac_name ).Distinct() ); 
            xrep_Type.ND.AddRange( data.Select( m => m.nd ).Distinct() );
            xrep_Type.cols = 3;
            rep_types.Add(xrep_Type);

            xrep_type xrep_Type2 = new xrep_type();
            xrep_Type2.header = header_name;
            xrep_Type2.Name = header_name + " (Фактор - Наименование)";
            xrep_Type2.data = data2;
            // The second view shares the same list instances, so changing one view's lists changes
            // the other's.
            xrep_Type2.factors = xrep_Type.factors;
            xrep_Type2.ND = xrep_Type.ND;
            xrep_Type2.IsRM_id = Visibility.Collapsed;
            xrep_Type2.cols = 2;
            rep_types.Add(xrep_Type2);

            xrep_type xrep_Type3 = new xrep_type();
            xrep_Type3.header = header_name;
            xrep_Type3.Name = header_name + " (Общий список по отчету)";
            xrep_Type3.data = data3;
            // The name-only view has no filter lists; code reading its factors or ND gets null.
            xrep_Type3.factors = null;
            xrep_Type3.ND = null;
            xrep_Type3.IsRM_id = Visibility.Collapsed;
            xrep_Type3.IsFactor = Visibility.Collapsed;
            xrep_Type3.cols = 1;
            rep_types.Add(xrep_Type3);

        }
    }
}
