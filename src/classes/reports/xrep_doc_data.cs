/*
 * Report row of workplace, factor and item name whose equality compares all three strings exactly,
 * letting Distinct merge duplicates; DisplayName attributes supply column captions. Each field
 * must be non-null before comparing or hashing.
 */
using System;

namespace evrario.classes.reports {
    class xrep_doc_data : IEquatable<xrep_doc_data> {
        [System.ComponentModel.DisplayName("№ РМ")]
        public string rm_id { get; set; }
        [System.ComponentModel.DisplayName("Фактор")]
        public string fac_name { get; set; }
        [System.ComponentModel.DisplayName("Анализируемый признак")]
        public string nd { get; set; }

        public bool Equals(xrep_doc_data other) {
            return rm_id.Equals(other.rm_id) && fac_name.Equals(other.fac_name) && nd.Equals(other.nd);
        }

        public override int GetHashCode() {
            return rm_id.GetHashCode() ^ fac_name.GetHashCode() ^ nd.GetHashCode();
        }
    }
}
