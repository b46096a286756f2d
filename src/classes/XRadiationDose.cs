/*
 * Holds one radiation dose (effective, or equivalent for a body part) together with its measuring
 * places and their radionuclides. load reads the dose values and creates an XMeasuringPlaceEmp for
 * each MeasuringPlace element. Each place gets an id local to this dose and is indexed by it.
 * fill_table writes a numbered dose row, then a row per place and a row per radionuclide under it.
 * The place buttons call back into this same instance, so the local ids never need to be unique
 * across doses.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Markup;


namespace evrario.classes
{
    class XRadiationDose
    {
        public String Caption { get; set; }
        public String Value { get; set; }
        public String NormValue { get; set; }
        public String WorkingConditions { get; set; }
        /// <summary>
        /// Places in XML order. Their Id values run 1..n within this dose only.
        /// </summary>
        public List<XMeasuringPlaceEmp> MeasuringPlaces;
        public List<String> NormativeActs { get; set; }
        /// <summary>
        /// Index used by Zone_Click to find a place from a button's Tag. It holds the same objects
        /// as MeasuringPlaces.
        /// </summary>
        private Dictionary<int, XMeasuringPlaceEmp> AllMeasuringPlaces;
        public XRadiationDose(String cap)
        {
            Caption = cap;
            NormativeActs = new List<String>();
            MeasuringPlaces = new List<XMeasuringPlaceEmp>();
            AllMeasuringPlaces = new Dictionary<int, XMeasuringPlaceEmp>();
        }

        /// <summary>
        /// Expects a fresh instance: id_counter restarts at 1 on every call, but the dictionary
        /// keeps earlier entries, so a second call would meet duplicate keys.
        /// </summary>
        public void load(XElement elt_com)
        {
            String elt_name;
            
            int id_counter = 0;
            XMeasuringPlaceEmp p;
            foreach (XElement elt in elt_com.Elements())
            {
                elt_name = elt.Name.ToString();
                switch (elt_name)
                {
                    case "Value":
                        // The value text is prefixed by whatever util.get_sign returns for the
                        // element.
                        Value = util.get_sign(elt) + elt.Value;
                        break;
                    case "NormValue":
                        NormValue = elt.Value;
                        break;
                    case "WorkingConditions":
                        WorkingConditions = elt.Value;
                        break;
                    case "NormativeAct":
                        NormativeActs.Add(elt.Value);
                        break;
                    case "MeasuringPlace":
                        id_counter++;
                        p = new XMeasuringPlaceEmp();
                        p.load(elt);
                        // The id is set after the place loads, so it cannot be overwritten by
                        // anything the place reads from its own element.
                        p.Id = id_counter;
                        MeasuringPlaces.Add(p);
                        AllMeasuringPlaces.Add(id_counter, p);
                        break;
                }
            }
        }
        /// <summary>
        /// Maps the codes "0" to "4" to a radiation type name. Any other value, including null,
        /// gives "-".
        /// </summary>
        private String GetRadiationType(String RadiationType)
        {
            String r = "-";                        
            switch (RadiationType)
            {
                case "0":
                    r = "Рентгеновское излучение";
                    break;
                case "1":
                    r = "Гамма излучение";
                    break;
                case "2":
                    r = "Бета излучение";
                    break;
                case "3":
                    r = "Нейтронное излучение";
                    break;
                case "4":
                    r = "Альфа излучение";
                    break;
            }
            return r;
        }
        /// <summary>
        /// Static, so the row numbers run on across the doses of one document; XFactor10.getXAML
        /// sets it to 0 first.
        /// </summary>
        internal static int row_number = 0;
        /// <summary>
        /// Only the dose row takes a number from the shared counter. Place and radionuclide rows
        /// leave that cell empty. For example, with two places, the first of which has two
        /// radionuclides, the order is: dose row, place 1, radionuclide, radionuclide, place 2.
        /// </summary>
        public void fill_table(Table table)
        {
            TableRow dose_row = util.AddTableRow(table);
            dose_row.FontWeight = FontWeights.Bold;
            util.AddCell(dose_row, TextAlignment.Center, (++row_number).ToString(), false);
            util.AddCell(dose_row, TextAlignment.Center, this.Caption, false);
            util.AddCell(dose_row, TextAlignment.Center, "-", false);
            util.AddCell(dose_row, TextAlignment.Center, "", false);
            util.AddCell(dose_row, TextAlignment.Center, this.Value, false);
            util.AddCell(dose_row, TextAlignment.Center, this.NormValue, false);
            util.AddCell(dose_row, TextAlignment.Center, "", false);
            util.AddCell(dose_row, TextAlignment.Center, this.WorkingConditions, false);
            // Tag 0 is unused because ND_Click shows this dose's own acts.
            util.AddButtonCell(dose_row, ND_Click, 0, "НД");

            foreach (XMeasuringPlaceEmp mpi in this.MeasuringPlaces)
            {
                TableRow mpi_row = util.AddTableRow(table);
                util.AddCell(mpi_row, TextAlignment.Center, "", false);
                util.AddCell(mpi_row, TextAlignment.Center, mpi.Name+" (мощность дозы, мкЗв/ч)", false);
                util.AddCell(mpi_row, TextAlignment.Center, GetRadiationType(mpi.RadiationType), false);
                util.AddCell(mpi_row, TextAlignment.Center, mpi.Date, false);
                util.AddCell(mpi_row, TextAlignment.Center, mpi.Value, false);
                util.AddCell(mpi_row, TextAlignment.Center, "", false);
                // The place's duration is shown as the percentage text that
                // util.get_procent_from_duration produces.
                util.AddCell(mpi_row, TextAlignment.Center, util.get_procent_from_duration(mpi.Duration), false);
                util.AddCell(mpi_row, TextAlignment.Center, "", false);
                // The place's local id goes in the Tag, and Zone_Click looks it up in this dose's
                // index.
                util.AddButtonCell(mpi_row, Zone_Click, mpi.Id, "СИ/Персонал");

                foreach (XRadionuclide rn in mpi.Radionuclides)//Для каждого РН
                {
                    mpi_row = util.AddTableRow(table);
                    util.AddCell(mpi_row, TextAlignment.Center, "", false);
                    String rn_name = "";
                    // If the radionuclide code is not in the dictionary, the name suffix stays
                    // empty and only the generic caption is shown.
                    matter rn_matter = util.Dictionary.get_rn(rn.Kod);//получаем РН
                    if (rn_matter != null)
                    {
                        rn_name = " (" + rn_matter.Name + ")";
                    }

                    util.AddCell(mpi_row, TextAlignment.Center, "Объемная активность радионуклида, Бк/м3" + rn_name, false);
                    util.AddCell(mpi_row, TextAlignment.Center, "-", false);
                    util.AddCell(mpi_row, TextAlignment.Center, "", false);
                    util.AddCell(mpi_row, TextAlignment.Center, rn.VolumetricActivity, false);
                    util.AddCell(mpi_row, TextAlignment.Center, "---", false);
                    util.AddCell(mpi_row, TextAlignment.Center, "", false);
                    util.AddCell(mpi_row, TextAlignment.Center, "", false);
                    util.AddCell(mpi_row, TextAlignment.Center, "", false);
                }
            }
        }         
        public void ND_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn != null)
            {
                nd_frm df = new nd_frm();
                df.nd_grid.ItemsSource = this.NormativeActs;
                df.ShowDialog();           
            }
        }

        /// <summary>
        /// Reads the place id from the Tag and opens a modal dialog with that place's measuring
        /// tools and workers. Nothing happens if the id is unknown.
        /// </summary>
        public void Zone_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn != null)
            {
                int Id = (int)btn.Tag;
                XMeasuringPlaceEmp z = GetMeasuringPlaceById(Id);
                if (z != null)
                {
                    si_pers_frm df = new si_pers_frm();
                    df.si_grid.ItemsSource = z.MeasuringTools;
                    df.pers_grid.ItemsSource = z.Workers;
                    df.ShowDialog();
                }
            }
        }
        /// <summary>
        /// Returns null when no place of this dose has the id.
        /// </summary>
        private XMeasuringPlaceEmp GetMeasuringPlaceById(int Id)
        {
            XMeasuringPlaceEmp mp = null;
            this.AllMeasuringPlaces.TryGetValue(Id, out mp);
            return mp;
        }
    }
}
