/*
 * Loads the ultrasound factor's measuring places from XML and renders them as a WPF FlowDocument.
 * load numbers each MeasuringPlace child from 1 in document order and stores it both in a list,
 * which sets the render order, and in a dictionary keyed by that number. getXAML writes a summary
 * table, then one row per sound-pressure octave of each place, putting the place's name, date,
 * duration and tools/personnel button only on its first row. That button carries the place number,
 * which Zone_Click looks up in the dictionary. Both collections are created only in load, so it
 * must run before getXAML or the handlers.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Documents;
using System.Windows.Markup;
using System.IO;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using evrario.classes;
using System.Windows.Media;
using System.Xml.Serialization;

namespace evrario.classes
{
    class XFactor6 : XFactor
    {
        /// <summary>
        /// The list keeps document order for rendering; the dictionary maps each place's number
        /// back to the place when a button is clicked.
        /// </summary>
        public List<XMeasuringPlaceF6> MeasuringPlaces;
        Dictionary<int, XMeasuringPlaceF6> AllMeasuringPlaces;

        public XFactor6() : base()
        {
            factor_id = 6;
            Name = "Ultrasound";
            Caption = "Ультразвук";
        }

        public override void load()
        {
            // Both collections are recreated on each call, so reloading discards earlier places
            // and restarts numbering at 1.
            MeasuringPlaces = new List<XMeasuringPlaceF6>();
            AllMeasuringPlaces = new Dictionary<int, XMeasuringPlaceF6>();
            int zone_id = 0;
            XElement elt_com = cur_tag;
            load_gen_data(elt_com);

            string elt_name;
            XMeasuringPlaceF6 zone;
            foreach (XElement el in elt_com.Elements())
            {
                elt_name = el.Name.ToString();
                if (elt_name == "MeasuringPlace")
                {
                    // Incremented before use, so places are numbered 1, 2, 3 in document order.
                    // The numbers are unique within one load, so the dictionary Add below never
                    // meets a duplicate key.
                    zone_id++;
                    zone = new XMeasuringPlaceF6();
                    zone.load(el);
                    // Id is assigned after zone.load, so the sequential number is the one the
                    // dictionary and the buttons use.
                    zone.Id = zone_id;
                    MeasuringPlaces.Add(zone);
                    AllMeasuringPlaces.Add(zone_id, zone);
                }
            }
        }
        public override FlowDocument getXAML()
        {
            FlowDocument fd = new FlowDocument();
            fd.Background = Brushes.White;
            
            //Заголовок
            util.AddParagraph(fd, Caption, FontHeaderSize, TextAlignment.Center, FontWeights.Bold);

            Table tableKUT;
            TableRow row;

            // The summary table comes from a XAML string resource parsed by XamlReader and is cast
            // to Table.
            StringReader sr = new StringReader(evrario.Properties.Resources.tabl_kut);
            XmlReader xr = XmlReader.Create(sr);
            tableKUT = (Table)XamlReader.Load(xr);
            fd.Blocks.Add(tableKUT);

            row = util.AddTableRow(tableKUT);
            util.AddCell(row, TextAlignment.Center, "Ультразвук воздушный", false);
            util.AddCell(row, TextAlignment.Center, this.WorkingConditions, false);
            util.AddButtonCell(row, ND_Click, 0, "НД");

            // tableKUT is reused and now refers to the ultrasound results table that receives the
            // per-octave rows.
            sr = new StringReader(evrario.Properties.Resources.tabl_ultra);
            xr = XmlReader.Create(sr);
            tableKUT = (Table)XamlReader.Load(xr);
            fd.Blocks.Add(tableKUT);

            foreach (XMeasuringPlaceF6 zone in MeasuringPlaces)
            {
                row = util.AddTableRow(tableKUT);
                util.AddCell(row, TextAlignment.Center, zone.Name, false);
                util.AddCell(row, TextAlignment.Center, zone.Date, false);

                // With three octaves, the first row holds name, date, octave, value, norm,
                // duration percent and button. Rows two and three hold two blank leading cells,
                // octave, value, norm and two blank trailing cells. A place with no octaves gets a
                // row with only name and date.
                int octs_count = 0;
                foreach (XSoundPressureOctave octave in zone.SoundPressureOctaves)
                {
                    if (octs_count > 0)
                    {
                        row = util.AddTableRow(tableKUT);
                        util.AddCell(row, TextAlignment.Center, "", false);
                        util.AddCell(row, TextAlignment.Center, "", false);
                    }
                    util.AddCell(row, TextAlignment.Center, util.Dictionary.GetUltrasoundOctave(octave.Octave), false);
                    util.AddCell(row, TextAlignment.Center, octave.Value, false);
                    util.AddCell(row, TextAlignment.Center, octave.NormValue, false);
                    if (octs_count == 0)
                    {
                        util.AddCell(row, TextAlignment.Center, util.get_procent_from_duration(zone.Duration), false);
                        util.AddButtonCell(row, Zone_Click, zone.Id, "СИ/Персонал");
                    }
                    else
                    {
                        util.AddCell(row, TextAlignment.Center, "", false);
                        util.AddCell(row, TextAlignment.Center, "", false);
                    }
                    octs_count++;
                }
            }
            AddExpertsInfo(fd);

            return fd;

        }

        /// <summary>
        /// TryGetValue leaves zone null when the id is absent, so callers receive null instead of
        /// an exception.
        /// </summary>
        private XMeasuringPlaceF6 GetMeasuringPlaceById(int Id)
        {
            XMeasuringPlaceF6 zone = null;
            AllMeasuringPlaces.TryGetValue(Id, out zone);

            return zone;
        }
        public void Zone_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            if (button == null) return;
            // The Tag is unboxed as int; it is expected to hold the zone.Id passed to
            // AddButtonCell in getXAML.
            int id = (int)button.Tag;
            // The XMeasuringPlaceF6 found is held through its base type, since the tool and worker
            // lists used below are base-class members.
            XMeasuringPlaceF4 zone = GetMeasuringPlaceById(id);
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
            Button button = (Button)sender;
            if (button == null) return;
            nd_frm ndf = new nd_frm();
            ndf.nd_grid.ItemsSource = this.NormativeActs;
            ndf.ShowDialog();
        }

    }
    /// <summary>
    /// A measuring place with an extra list of octave readings. The constructor creates the list,
    /// so a place without octaves has an empty list rather than null.
    /// </summary>
    class XMeasuringPlaceF6 : XMeasuringPlaceF4
    {
        public XMeasuringPlaceF6() : base()
        {
            SoundPressureOctaves = new List<XSoundPressureOctave>();
        }
        
        public List<XSoundPressureOctave> SoundPressureOctaves { get; set; }

        /// <summary>
        /// base.load reads the common fields from the same element first. The children are then
        /// scanned again for SoundPressureOctave entries, which are added in document order.
        /// </summary>
        public void load(XElement elt_com)
        {
            base.load(elt_com);
            //общие данные по замеру
            string elt_name;
            XSoundPressureOctave octave;
            foreach (XElement el in elt_com.Elements())
            {
                elt_name = el.Name.ToString();
                if (elt_name == "SoundPressureOctave")
                {
                    octave = new XSoundPressureOctave();
                    octave.load(el);
                    SoundPressureOctaves.Add(octave);
                }
            }
        }

    }
    /// <summary>
    /// A single octave reading stored as strings. A repeated child overwrites the earlier one, and
    /// a missing child leaves its property null.
    /// </summary>
    class XSoundPressureOctave{
        public string Octave { get; set; }
        public string Value { get; set; }
        public string NormValue { get; set; }

        public void load(XElement elt_com)
        {
            string elt_name;
            foreach (XElement el in elt_com.Elements())
            {
                elt_name = el.Name.ToString();
                switch (elt_name)
                {
                    case "Octave":
                        this.Octave = el.Value;
                        break;
                    case "Value":
                        this.Value = el.Value;
                        break;
                    case "NormValue":
                        this.NormValue = el.Value;
                        break;
                }
            }
        }

    }
}
