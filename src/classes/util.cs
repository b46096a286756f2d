using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;

namespace evrario.classes
{
    /// <summary>
    /// Helpers shared by the loaders, the factor documents and the reports.
    /// </summary>
    static class util
    {
        public static XAttestation Attestation { get; set; }

        public static XDictionary Dictionary { get; set; }

        public static void MsgBox(string text)
        {
            MessageBox.Show(text, "evrario");
        }

        /// <summary>
        /// Removes license.lock left in the program's folder; a failure never stops the start.
        /// </summary>
        public static void del_locked_license()
        {
            try
            {
                string path = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "license.lock");
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception)
            {
            }
        }

        public static Table ReadTable(string xaml)
        {
            XmlReader reader = XmlReader.Create(new StringReader(xaml));
            return (Table)System.Windows.Markup.XamlReader.Load(reader);
        }

        public static TableRow AddTableRow(Table table)
        {
            if (table.RowGroups.Count == 0)
            {
                table.RowGroups.Add(new TableRowGroup());
            }
            TableRow row = new TableRow();
            table.RowGroups.Last().Rows.Add(row);
            return row;
        }

        /// <summary>
        /// indent pads the text away from the border, for left-aligned names.
        /// </summary>
        public static void AddCell(TableRow row, TextAlignment alignment, string text, bool indent = false)
        {
            TableCell cell = NewCell(row, new Paragraph(new Run(text ?? "")) { TextAlignment = alignment });
            if (indent)
            {
                cell.Padding = new Thickness(4, 2, 2, 2);
            }
        }

        public static void AddCell2(TableRow row, TextAlignment alignment, string text, int columnSpan)
        {
            NewCell(row, new Paragraph(new Run(text ?? "")) { TextAlignment = alignment }).ColumnSpan = columnSpan;
        }

        public static void AddButtonCell(TableRow row, RoutedEventHandler handler, object tag, string caption)
        {
            Button button = new Button();
            button.Content = caption;
            button.Tag = tag;
            button.Click += handler;
            NewCell(row, new BlockUIContainer(button));
        }

        private static TableCell NewCell(TableRow row, Block block)
        {
            TableCell cell = new TableCell(block);
            cell.BorderBrush = Brushes.Black;
            cell.BorderThickness = new Thickness(0.5);
            cell.Padding = new Thickness(2);
            row.Cells.Add(cell);
            return cell;
        }

        public static void AddParagraph(FlowDocument doc, string text, int size, TextAlignment alignment, FontWeight weight)
        {
            Paragraph para = new Paragraph(new Run(text));
            para.FontSize = size;
            para.TextAlignment = alignment;
            para.FontWeight = weight;
            doc.Blocks.Add(para);
        }

        /// <summary>
        /// The comparison sign of a value element, from its Sign attribute ("&lt;" for "&lt;0.5");
        /// "" when there is none.
        /// </summary>
        public static string get_sign(XElement elt)
        {
            XAttribute sign = elt.Attribute("Sign");
            return sign == null ? "" : sign.Value;
        }

        /// <summary>
        /// Duration holds the share of the working time in percent: "60" gives "60%".
        /// </summary>
        public static string get_procent_from_duration(string duration)
        {
            if (string.IsNullOrEmpty(duration))
            {
                return "";
            }
            return duration + "%";
        }

        /// <summary>
        /// A class of working conditions as a number: "3.2" gives 3.2; null, "-" or any other
        /// text gives 0.
        /// </summary>
        public static double Val(string value)
        {
            double res;
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out res))
            {
                res = 0;
            }
            return res;
        }

        public static string replace_chars(string text)
        {
            if (text == null)
            {
                return "";
            }
            return text.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ');
        }
    }
}
