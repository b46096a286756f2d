/*
 * Holds one measured quantity of the non-ionizing radiation report and turns it into WPF table
 * rows. load reads the quantity's value, norm, working conditions, normative acts and measuring
 * places from the direct children of an XML element. fill_table then writes one bold numbered
 * summary row and one row for each measuring place. The row number comes from iEmp on the owning
 * XFactor9, so every field that shares a parent continues one sequence. Measuring places get ids
 * 1, 2, 3... in XML order. They are kept both in a list for rendering and in a dictionary that the
 * per-row buttons use to open the tools and personnel of a place.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace evrario.classes
{
    class XElectricField
    {
        /// <summary>
        /// Owning factor. fill_table increments its iEmp, so all fields of one document share a
        /// single numbering.
        /// </summary>
        XFactor9 parent;

        public XElectricField(string caption, XFactor9 Factor9)
        {
            Caption = caption;
            parent = Factor9;
            NormativeActs = new List<string>();

            MeasuringPlaces = new List<XMeasuringPlaceEmp>();
            AllMeasuringPlaces = new Dictionary<int, XMeasuringPlaceEmp>();
            isOnlyValue = false;
        }

        public string Caption { get; set; }
        public string Value { get; set; }
        public string NormValue { get; set; }
        public string WorkingConditions { get; set; }
        /// <summary>
        /// When true, each measuring-place row shows this field's own Value instead of the place's
        /// joined measurement values. XFactor9 sets it only for the hand-level energy flux density.
        /// </summary>
        public bool isOnlyValue { get; set; }

        public List<string> NormativeActs { get; set; }
        public List<XMeasuringPlaceEmp> MeasuringPlaces;
        /// <summary>
        /// Id-to-place index, filled together with MeasuringPlaces. Ids start at 1, so id 0 is
        /// never present.
        /// </summary>
        private Dictionary<int, XMeasuringPlaceEmp> AllMeasuringPlaces;

        /// <summary>
        /// Unknown tags are ignored. Repeated Value, NormValue or WorkingConditions tags overwrite
        /// earlier ones, while repeated NormativeAct and MeasuringPlace tags accumulate. Call this
        /// only once per instance: a second call restarts the id counter at 1, and Dictionary.Add
        /// would throw on the duplicate key.
        /// </summary>
        public void load(XElement elt_com)
        {
            int id_mesplace = 0;
            string tagName;
            foreach (XElement el in elt_com.Elements())
            {
                tagName = el.Name.ToString();
                switch (tagName)
                {
                    case "Value":

                        // The element text is prefixed with whatever util.get_sign returns for the
                        // same element.
                        Value = util.get_sign(el) + el.Value;

						break;
                    case "NormValue":

                        NormValue = el.Value;

						break;
                    case "WorkingConditions":

                        WorkingConditions = el.Value;
						
                        break;
                    case "NormativeAct":

                        NormativeActs.Add(el.Value);

						break;

                    case "MeasuringPlace":
                        
                        // The counter advances only for MeasuringPlace elements, so the third
                        // MeasuringPlace gets id 3 whatever other tags lie between.
                        id_mesplace += 1;
                        var mesPlace = new XMeasuringPlaceEmp();
                        mesPlace.load(el);
                        mesPlace.Id = id_mesplace;
                        MeasuringPlaces.Add(mesPlace);
                        AllMeasuringPlaces.Add(id_mesplace, mesPlace);

						break;
                }
            }
        }

        /// <summary>
        /// Every row gets eight cells, matching the eight cells of the section headers in
        /// XFactor9.getXAML. Only the summary row takes a number. For example, two fields with
        /// three places each give rows numbered 1 and 2 plus six unnumbered place rows.
        /// </summary>
        public void fill_table(Table table)
        {
            parent.iEmp += 1;
            var tableRow = util.AddTableRow(table);
            tableRow.FontWeight = FontWeights.Bold;

            util.AddCell(tableRow, TextAlignment.Center, parent.iEmp.ToString());
            util.AddCell(tableRow, TextAlignment.Center, Caption);
            util.AddCell(tableRow, TextAlignment.Center, "");
            util.AddCell(tableRow, TextAlignment.Center, Value);
            util.AddCell(tableRow, TextAlignment.Center, NormValue);
            util.AddCell(tableRow, TextAlignment.Center, "");
            util.AddCell(tableRow, TextAlignment.Center, WorkingConditions);
            util.AddButtonCell(tableRow, new RoutedEventHandler(ND_Click), 0, "НД");

            foreach (var t in MeasuringPlaces)
            {
                tableRow = util.AddTableRow(table);

                util.AddCell(tableRow, TextAlignment.Center, "");
                util.AddCell(tableRow, TextAlignment.Center, t.Name);
                util.AddCell(tableRow, TextAlignment.Center, t.Date);
                // The column shows the field's single Value when isOnlyValue is set, otherwise the
                // place's joined measurement values.
                if (isOnlyValue)
                    util.AddCell(tableRow, TextAlignment.Center, Value);
                else
                    util.AddCell(tableRow, TextAlignment.Center, t.GetMeasuringData);

                util.AddCell(tableRow, TextAlignment.Center, "");
                util.AddCell(tableRow, TextAlignment.Center, util.get_procent_from_duration(t.Duration));
                util.AddCell(tableRow, TextAlignment.Center, "");
                // Zone_Click expects this button's Tag to hold the place id passed here.
                util.AddButtonCell(tableRow, new RoutedEventHandler(Zone_Click), t.Id, "СИ/Персонал");
            }
        }

        /// <summary>
        /// Shows the normative acts in a modal dialog. The button's Tag is not read, so the 0
        /// passed in fill_table plays no part here.
        /// </summary>
        public void ND_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;

            if (button != null)
            {
                nd_frm frm = new nd_frm();
                frm.nd_grid.ItemsSource = NormativeActs;
                frm.ShowDialog();
            }
        }

        public void Zone_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;

            if (button != null)
            {
                // Unboxing cast: a Tag that is not a boxed int throws InvalidCastException, and a
                // null Tag throws NullReferenceException.
                int id = (int)button.Tag;
                var zone = GetMeasuringPlaceById(id);
                if (zone != null)
                {
                    si_pers_frm form = new si_pers_frm();
                    form.si_grid.ItemsSource = zone.MeasuringTools;
                    form.pers_grid.ItemsSource = zone.Workers;

                    form.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Returns null instead of throwing for an unknown id. Zone_Click checks for null before it
        /// opens the dialog.
        /// </summary>
        private XMeasuringPlaceEmp GetMeasuringPlaceById(int Id)
        {
            XMeasuringPlaceEmp zone = null;
            AllMeasuringPlaces.TryGetValue(Id, out zone);

            return zone;
        }



    }
}
