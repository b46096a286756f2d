/*
 * Checks that exporting two protocols writes rows 4 to 6 of a temporary copy of the template, one
 * row per piece of equipment or per approved user, with whole-protocol data only on the first row.
 * The test reads the result back with the Open XML SDK and deletes the copy afterwards.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using evrario.classes;
using Xunit;

namespace evrario.Tests
{
    /// <summary>
    /// "Сохранить в Excel": the protocols fill a copy of the shipped template from row 4 on.
    /// </summary>
    public class ExcelExportTests
    {
        [Fact]
        public void Protocols_fill_the_template_one_row_per_equipment_or_user()
        {
            // Two pieces of equipment and one user: this protocol is expected to take rows 4 and
            // 5.
            Xload2fgis load = new Xload2fgis();
            load.protocols.Add(new Xload2fgis_protocol
            {
                number = "12-Ш", date = "2024-03-20", isCustomerPlace = true,
                customer = new Xcustomer { type = "Юр. лицо", YLname = "ООО \"Ромашка\"", ogrn = "1027700132195", inn = "7701234567" },
                testObject = new XtestObject { type = "Рабочее место", name = "Слесарь" },
                testAddresses = new ObservableCollection<XtestAddress> { new XtestAddress { city = "Тула" } },
                equipments = new ObservableCollection<Xequipment> { new Xequipment { name = "Шумомер" }, new Xequipment { name = "Люксметр" } },
                approvedUsers = new ObservableCollection<XapprovedUser> { new XapprovedUser { lastName = "Иванов", firstName = "Иван", surName = "Иванович", role = "Исполнитель" } },
            });
            // An individual entrepreneur with no equipment and an empty test object; it is
            // expected to take only row 6.
            load.protocols.Add(new Xload2fgis_protocol
            {
                number = "13-М", isEquipmentNotSpecified = true,
                customer = new Xcustomer { type = "ИП", IPfio = "Петров П.П.", ogrn = "нет" },
                testObject = new XtestObject(),
                testAddresses = new ObservableCollection<XtestAddress>(),
                approvedUsers = new ObservableCollection<XapprovedUser> { new XapprovedUser { lastName = "Сидоров" } },
            });

            // The export writes into the file, so it works on a copy under a random name and
            // leaves the shipped template unchanged.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            File.Copy("load2fgis.xlsx", path);
            try
            {
                Assert.True(util_xls.ExportFgis2Loader(path, load));

                using (SpreadsheetDocument doc = SpreadsheetDocument.Open(path, false))
                {
                    // rId1 is the relationship id under which the first worksheet part is
                    // expected.
                    Worksheet sheet = ((WorksheetPart)doc.WorkbookPart.GetPartById("rId1")).Worksheet;
                    // Gives null for a cell that was never written, so the assertions can tell an
                    // absent cell from an empty one.
                    string CellText(string reference)
                    {
                        Cell c = sheet.Descendants<Cell>().FirstOrDefault(x => x.CellReference == reference);
                        return c == null ? null : c.InnerText;
                    }

                    Assert.Equal("12-Ш", CellText("A4"));
                    Assert.Equal("Тула", CellText("H4"));
                    Assert.Equal("Да", CellText("J4"));
                    Assert.Equal("ООО \"Ромашка\"", CellText("O4"));
                    Assert.Equal("1027700132195", CellText("P4"));
                    // U is expected to be Нет here and Да on row 6, matching
                    // isEquipmentNotSpecified false and true.
                    Assert.Equal("Нет", CellText("U4"));
                    Assert.Equal("Шумомер", CellText("V4"));
                    Assert.Equal("Иванов Иван Иванович", CellText("AD4"));
                    // Excel wants the cells of a row in ascending column order.
                    string[] columns = sheet.Descendants<Row>().First(r => r.RowIndex == 4).Elements<Cell>().Select(c => c.CellReference.Value.TrimEnd('4')).ToArray();
                    // Sorting by length first gives column order: "V" (length 1) comes before "AD"
                    // (length 2), although "AD" < "V" in plain ordinal order.
                    Assert.Equal(columns.OrderBy(c => c.Length).ThenBy(c => c, System.StringComparer.Ordinal), columns);
                    // The second row of a protocol repeats only the number beside its equipment.
                    Assert.Equal("12-Ш", CellText("A5"));
                    // Row 5 is expected to carry only the number and the second piece of
                    // equipment; the address, customer and user cells stay unwritten.
                    Assert.Null(CellText("B5"));
                    Assert.Equal("Люксметр", CellText("V5"));
                    Assert.Null(CellText("AD5"));

                    Assert.Equal("13-М", CellText("A6"));
                    Assert.Equal("Петров П.П.", CellText("S6"));
                    // For an individual entrepreneur the name goes to S, and O and P stay
                    // unwritten even though ogrn is set to "нет".
                    Assert.Null(CellText("O6"));
                    Assert.Null(CellText("P6"));
                    Assert.Equal("Да", CellText("U6"));
                    // No row 7: a protocol with one user and no equipment is expected to take a
                    // single row.
                    Assert.Null(CellText("A7"));
                }
            }
            finally
            {
                // Runs even when an assertion fails, so no temporary file is left behind.
                File.Delete(path);
            }
        }
    }
}
