/*
 * Checks the row filters of the report grids: a criterion left null lets every row pass, a set one
 * must match, and all must hold. For Report2 it checks that chosen values apply only once their
 * filter is enabled, and how an analogue workplace is found.
 */
using System.Collections.Generic;
using System.Linq;
using evrario.classes.reports;
using Xunit;

namespace evrario.Tests
{
    /// <summary>
    /// The filters of the report grids: each criterion is empty or equal, and they are ANDed.
    /// </summary>
    public class ReportFilterTests
    {
        [Fact]
        public void Report1_filter_needs_factor_and_document_to_match()
        {
            XReport1 rep = new XReport1();
            xrep_doc_data row = new xrep_doc_data { rm_id = "1 Слесарь", fac_name = "Шум", nd = "ГОСТ 12.1.003" };
            Assert.True(rep.Filter(row));

            // The factor matches but the document does not, so the row is expected to fail.
            rep.FilterFactor = "Шум";
            rep.FilterND = "СанПиН";
            Assert.False(rep.Filter(row));

            rep.FilterND = "ГОСТ 12.1.003";
            Assert.True(rep.Filter(row));
        }

        [Fact]
        public void Report4_filter_combines_factor_date_and_data()
        {
            XReport4 rep = new XReport4();
            xrep_doc_data2 row = new xrep_doc_data2 { date = "2024-03-15", fac_name = "Шум", any_data = "Шумомер" };
            rep.FilterDate = "2024-03-15";
            rep.FilterAny = "Шумомер";
            Assert.True(rep.Filter(row));

            rep.FilterFactor = "Вибрация общая";
            Assert.False(rep.Filter(row));

            // Setting the factor back to null drops that criterion, so only the wrong date makes
            // the row fail.
            rep.FilterFactor = null;
            rep.FilterDate = "2024-03-16";
            Assert.False(rep.Filter(row));
        }

        [Fact]
        public void Report5_filter_matches_the_factor_exactly()
        {
            XReport5 rep = new XReport5();
            xrep_doc_data5 row = new xrep_doc_data5 { fac_name = "Микроклимат" };
            Assert.True(rep.Filter(row));
            rep.FilterFactor = "Микроклимат";
            Assert.True(rep.Filter(row));
            rep.FilterFactor = "Шум";
            Assert.False(rep.Filter(row));
        }

        [Fact]
        public void Report2_applies_only_enabled_filters_and_finds_the_first_analogue()
        {
            rm_data_cls rm = new rm_data_cls();
            rm.data = new List<xrep_doc_rm>
            {
                new xrep_doc_rm { rm_num = "1", kut = "3.2", factor4 = "3.2" },
                new xrep_doc_rm { rm_num = "2", kut = "2", factor4 = "2" },
            };
            // Builds the filters from the loaded rows; the values of each filter are expected in
            // row order, "3.2" then "2".
            rm.init_filters();
            filter_cls kut = rm.filters.Single(f => f.name == "Итоговый класс");
            Assert.Equal(new[] { "3.2", "2" }, kut.values.Select(v => v.value));

            // Choosing a value changes nothing while the filter is still disabled, so both rows
            // are expected.
            kut.values2.Add("2");
            Assert.Equal(2, rm.GetData.Count());

            kut.IsEnabled = true;
            Assert.Equal("2", rm.GetData.Single().rm_num);

            // Ids are tried in list order: "7" has no row, so "2" is found before "1"; with no
            // match the result is null.
            Assert.Equal("2", rm.FindRM_ID(new List<string> { "7", "2", "1" }).rm_num);
            Assert.Null(rm.FindRM_ID(new List<string> { "7" }));
        }
    }
}
