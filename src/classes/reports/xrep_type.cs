/*
 * Describes one report view: its title, rows, factor and name lists for filtering, column count,
 * and whether the workplace and factor columns show.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace evrario.classes.reports {
    class xrep_type {
        public Visibility IsRM_id { get; set; }
        public Visibility IsFactor { get; set; }
        public string Name { get; set; }
        public string header { get; set; }
        public ObservableCollection<xrep_doc_data> data { get; set; }
        public ObservableCollection<xrep_doc_data> data2 { get; set; }
        public List<string> factors { get; set; }
        public List<string> ND { get; set; }
        public int cols { get; set; }

        /// <summary>
        /// Both columns start visible and both lists start empty, so callers can AddRange without
        /// creating them.
        /// </summary>
        public xrep_type( ) { 
            IsRM_id = Visibility.Visible;
            IsFactor = Visibility.Visible;
            factors = new List<string>();
            ND = new List<string>();
        }
    }
}
