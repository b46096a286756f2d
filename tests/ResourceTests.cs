/*
 * Checks the embedded resources: the four dictionaries load and answer lookups, and each XAML
 * table template has the column and cell count that the code filling it relies on.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using evrario.classes;
using Xunit;

namespace evrario.Tests
{
    /// <summary>
    /// The dictionaries and table templates embedded in the program.
    /// </summary>
    public class ResourceTests
    {
        [Fact]
        public void Dictionaries_load_from_the_embedded_resources()
        {
            XDictionary dic = new XDictionary();
            // The second argument tells load which of the four dictionaries the document fills, 0
            // to 3 in this order.
            dic.load(XDocument.Parse(Properties.Resources.him), 0);
            dic.load(XDocument.Parse(Properties.Resources.apfd), 1);
            dic.load(XDocument.Parse(Properties.Resources.enzyme), 2);
            dic.load(XDocument.Parse(Properties.Resources.rn), 3);

            Assert.Equal("Аммиак", dic.get_him("2").Name);
            Assert.NotNull(dic.get_apfd("1"));
            Assert.NotNull(dic.get_enzyme("1"));
            Assert.NotNull(dic.get_rn("1"));
            // get_him gives null for an unknown id, while get_himEx gives a placeholder whose name
            // begins with that id.
            Assert.Null(dic.get_him("999"));
            Assert.Equal("999. Неопределенное в evrario вещество", dic.get_himEx("999").Name);
            Assert.Equal("12.5", dic.GetUltrasoundOctave("41"));
        }

        /// <summary>
        /// Each template has as many columns, and header cells, as the cells its document rows add.
        /// </summary>
        [Fact]
        public void Table_templates_have_the_columns_their_rows_fill()
        {
            // Expected number of columns for each template, keyed by its resource name.
            Dictionary<string, int> columns = new Dictionary<string, int>
            {
                ["tabl_him"] = 8, ["tabl_apfd"] = 8, ["tabl_shum_itog"] = 5, ["tabl_shum"] = 8,
                ["tabl_shum2"] = 5, ["tabl_shum3"] = 5, ["tabl_shum4"] = 4, ["tabl_kut"] = 3,
                ["tabl_ultra"] = 7, ["tabl_vibr_itog7"] = 7, ["tabl_vibr_itog8"] = 8, ["tabl_vibr7"] = 8,
                ["tabl_emp_itog"] = 2, ["tabl_emp_gen"] = 8, ["tabl_rad_gen"] = 9, ["tabl_micro_gen"] = 9,
                ["tabl_kut_date"] = 3, ["tabl_p1102"] = 9, ["tabl_tyag"] = 7, ["tabl_infra_itog"] = 6,
                ["tabl_micro_gen2"] = 7,
            };
            // The WPF presentation namespace; the templates' elements are in it, so element names
            // only match when qualified with it.
            XNamespace ns = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            foreach (KeyValuePair<string, int> t in columns)
            {
                XElement table = XElement.Parse(Properties.Resources.ResourceManager.GetString(t.Key));
                Assert.Equal(ns + "Table", table.Name);
                // The template name is the failure message, so a mismatch names the template that
                // is off.
                Assert.True(t.Value == table.Descendants(ns + "TableColumn").Count(), t.Key);
                Assert.True(t.Value == table.Descendants(ns + "TableCell").Count(), t.Key);
            }
        }
    }
}
