/*
 * Reads the infrasound section of a factor element into numbered measuring places and renders them
 * as a flow document. The document has a summary row for the factor, one row per place, and a
 * closing bold row with the factor's overall level and norm. load must run before getXAML, since
 * it creates both collections. Places are kept twice: in a list for ordered output, and in a
 * dictionary keyed by Id so that Zone_Click can find the place from the Id tag of the clicked
 * button.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace evrario.classes
{
    /// <summary>
    /// Infrasound factor: each MeasuringPlace becomes one zone with its sound pressure level.
    /// </summary>
    class XFactor5 : XFactor
    {
        /// <summary>
        /// Places in file order; getXAML writes one row for each.
        /// </summary>
        public List<XMeasuringPlaceF5> MeasuringPlaces;
        /// <summary>
        /// The same places keyed by their 1-based Id for Zone_Click. The Ids come from a counter,
        /// so no key repeats within one load.
        /// </summary>
        Dictionary<int, XMeasuringPlaceF5> AllMeasuringPlaces;

        public XFactor5() : base()
        {
            factor_id = 5;
            Name = "Infrasound";
            Caption = "Инфразвук";
        }

        public override void load()
        {
            MeasuringPlaces = new List<XMeasuringPlaceF5>();
            AllMeasuringPlaces = new Dictionary<int, XMeasuringPlaceF5>();
            int zone_id = 0;
            XElement elt_com = cur_tag;
            load_gen_data(elt_com);

            XMeasuringPlaceF5 zone;
            foreach (XElement el in elt_com.Elements("MeasuringPlace"))
            {
                zone_id++;
                zone = new XMeasuringPlaceF5();
                zone.load(el);
                // The Id is the 1-based position in the file, and it is passed as the button tag
                // in getXAML.
                zone.Id = zone_id;
                MeasuringPlaces.Add(zone);
                AllMeasuringPlaces.Add(zone_id, zone);
            }
        }

        public override FlowDocument getXAML()
        {
            FlowDocument fd = new FlowDocument();
            fd.Background = Brushes.White;

            util.AddParagraph(fd, Caption, FontHeaderSize, TextAlignment.Center, FontWeights.Bold);

            Table table = util.ReadTable(Properties.Resources.tabl_kut);
            fd.Blocks.Add(table);

            TableRow row = util.AddTableRow(table);
            util.AddCell(row, TextAlignment.Center, Caption, false);
            util.AddCell(row, TextAlignment.Center, WorkingConditions, false);
            // The 0 is not read: ND_Click shows the factor's own normative acts whichever button
            // is clicked.
            util.AddButtonCell(row, ND_Click, 0, "НД");

            table = util.ReadTable(Properties.Resources.tabl_infra_itog);
            fd.Blocks.Add(table);

            foreach (XMeasuringPlaceF5 zone in MeasuringPlaces)
            {
                row = util.AddTableRow(table);
                util.AddCell(row, TextAlignment.Center, zone.Name, false);
                util.AddCell(row, TextAlignment.Center, zone.Date, false);
                util.AddCell(row, TextAlignment.Center, zone.Value, false);
                util.AddCell(row, TextAlignment.Center, zone.NormValue, false);
                // The duration is shown as a percentage through util.get_procent_from_duration.
                util.AddCell(row, TextAlignment.Center, util.get_procent_from_duration(zone.Duration), false);
                util.AddButtonCell(row, Zone_Click, zone.Id, "СИ/Персонал");
            }

            // The factor's own level and norm close the table.
            row = util.AddTableRow(table);
            row.FontWeight = FontWeights.Bold;
            util.AddCell(row, TextAlignment.Center, "Общий уровень звукового давления, дБЛин", false);
            util.AddCell(row, TextAlignment.Center, "-", false);
            util.AddCell(row, TextAlignment.Center, Value, false);
            util.AddCell(row, TextAlignment.Center, NormValue, false);
            util.AddCell(row, TextAlignment.Center, "-", false);
            util.AddButtonCell(row, ND_Click, 0, "НД");

            AddExpertsInfo(fd);

            return fd;
        }

        public void Zone_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            XMeasuringPlaceF5 zone = null;
            // The Tag is cast to int, so it must hold the place Id. TryGetValue leaves zone null
            // for an Id that is not in the dictionary, and then no dialog opens.
            AllMeasuringPlaces.TryGetValue((int)button.Tag, out zone);
            if (zone != null)
            {
                si_pers_frm spf = new si_pers_frm();
                spf.si_grid.ItemsSource = zone.MeasuringTools;
                spf.pers_grid.ItemsSource = zone.Workers;
                spf.ShowDialog();
            }
        }

        public void ND_Click(object sender, RoutedEventArgs e)
        {
            nd_frm ndf = new nd_frm();
            ndf.nd_grid.ItemsSource = this.NormativeActs;
            ndf.ShowDialog();
        }
    }

    class XMeasuringPlaceF5 : XMeasuringPlaceF4
    {
        public string NormValue { get; set; }

        /// <summary>
        /// Like the other places, this hides the base load with new, so only a variable typed
        /// XMeasuringPlaceF5 runs it.
        /// </summary>
        public new void load(XElement elt_com)
        {
            base.load(elt_com);
            // The last NormValue element wins; without one, NormValue stays null.
            foreach (XElement el in elt_com.Elements("NormValue"))
            {
                NormValue = el.Value;
            }
        }
    }
}
