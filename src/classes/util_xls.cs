/*
 * Writes protocol data into an existing spreadsheet file in place, using the Open XML SDK.
 * ExportFgis2Loader opens the package and takes one worksheet, and fill_rows lays out each
 * protocol across consecutive rows starting at row 4. The protocol's main data goes on its first
 * row, and its equipment and approved users go one per row. Cells are addressed by a number that
 * GetExcelColumnName turns into letters. New cells are placed through InsertCell so that each row
 * keeps ascending column order. Text goes in as inline strings, and identifiers go in as numbers
 * only when they parse to a non-zero value.
 */
using System;
using System.IO;
using System.Linq;


using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Packaging;
using System.Windows;
using DocumentFormat.OpenXml;

namespace evrario.classes
{
    static class util_xls
    {

        /// <summary>
        /// The file must already exist, since FileMode.Open does not create it. It returns true
        /// whenever it returns at all; file and package errors come out as exceptions.
        /// </summary>
        public static bool ExportFgis2Loader(string filepath, Xload2fgis load2fgis)
        {
            using (var fileStream = new FileStream(filepath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                using (var document = SpreadsheetDocument.Open(fileStream, true))
                {
                    var workBookPart = document.WorkbookPart;
                    var workSheetPart = (WorksheetPart)workBookPart.GetPartById("rId1");
                    var workSheet = workSheetPart.Worksheet;
                    fill_rows(workSheet, load2fgis);
                    // The worksheet is saved before the workbook, and the document is closed while
                    // the stream is still open, so the edits are written back into the same file.
                    workSheet.Save();
                    workBookPart.Workbook.Save();
                    document.Close();
                }
            }
            return true;
        }

        private static void fill_rows(Worksheet worksheet, Xload2fgis load2fgis)
        {
            Row row = null;
            var sheetData = worksheet.GetFirstChild<SheetData>();


            // Writing starts at row 4, so rows 1–3 of the sheet are never touched.
            uint rowIndex = 4;
            foreach (var prot in load2fgis.protocols)
            {
                // Each protocol takes as many rows as its longer list. For example, 3 equipments
                // and 2 users give 3 rows, and the third row has no user columns. With both lists
                // null or empty, rowCount stays 0 and nothing is written for that protocol, not
                // even its number.
                bool needAddMainData = true;
                int rowCount = 0;
                if(prot.equipments!=null)
                {
                    rowCount = prot.equipments.Count;
                }
                if (prot.approvedUsers != null)
                {
                    if (prot.approvedUsers.Count > rowCount)
                    {
                        rowCount  = prot.approvedUsers.Count;
                    }
                }
                for(int i=0; i<rowCount; i++)
                {
                    row = GetRow(sheetData, rowIndex);
                    // The protocol number goes on every row, so each equipment or user row can be
                    // tied to its protocol.
                    AddCellStr(row, rowIndex, 1, prot.number);

                    // Main data is written only on the first row of a protocol, because
                    // needAddMainData is cleared after the first iteration.
                    if(needAddMainData)
                    {
                        AddMainData(prot, row, rowIndex);
                    }
                    AddEquipData(prot, i, row, rowIndex);
                    AddPersData(prot, i, row, rowIndex);
                    rowIndex++;
                    needAddMainData = false;
                }
            }
        }

        /// <summary>
        /// Reuses a row that already has this index, so existing template rows are filled in place.
        /// Otherwise a new row is appended at the end of the sheet data.
        /// </summary>
        private static Row GetRow(SheetData sheetData, uint rowIndex)
        {
            var row = sheetData.Elements<Row>().FirstOrDefault(r => r.RowIndex == rowIndex);
            if (row == null)
            {
                row = new Row() { RowIndex = rowIndex };
                sheetData.Append(row);
            }
            return row;
        }

        private static void AddEquipData(Xload2fgis_protocol item, int index, Row row, uint rowIndex)
        {
            if (item.equipments == null)
                return;

            // When this protocol has fewer equipments than rows, the later rows leave columns V–Y
            // empty.
            if(index < item.equipments.Count)
            {
                var eq = item.equipments[index];
                AddCellStr(row, rowIndex, 22, eq.name);
                AddCellStr(row, rowIndex, 23, eq.factoryNumber);
                AddCellStr(row, rowIndex, 24, eq.inventoryNumber);
                AddCellStr(row, rowIndex, 25, eq.exploitationStartYear);
            }
        }

        private static void AddPersData(Xload2fgis_protocol item, int index, Row row, uint rowIndex)
        {
            if (item.approvedUsers == null)
                return;

            if (index < item.approvedUsers.Count)
            {
                var user =  item.approvedUsers[index];
                // A null name part contributes an empty string, so the separating spaces remain.
                string fio = user.lastName + " " + user.firstName + " " + user.surName;
                AddCellStr(row, rowIndex, 30, fio);
                AddCellStr(row, rowIndex, 31, user.position);
                AddCellStr(row, rowIndex, 32, user.role);
            }
        }

        /// <summary>
        /// Fills columns B–U plus Z, AA and AC, the data shared by the whole protocol. The
        /// customer's type decides which of columns O, S and T receive a name. Column L always gets
        /// FLfio.
        /// </summary>
        private static void AddMainData(Xload2fgis_protocol item, Row row, uint rowIndex)
        {

            AddCellStr(row, rowIndex, 2, item.date);
            AddCellStr(row, rowIndex, 3, item.testStartDate);
            AddCellStr(row, rowIndex, 4, item.testEndDate);
            // Only the first test address is exported; any further addresses are not written.
            if (item.testAddresses.Count > 0)
            {
                var testAddress = item.testAddresses.First();
                AddCellStr(row, rowIndex, 5, testAddress.country);
                AddCellStr(row, rowIndex, 6, testAddress.subject);
                AddCellStr(row, rowIndex, 7, testAddress.subregion);
                AddCellStr(row, rowIndex, 8, testAddress.city);
                AddCellStr(row, rowIndex, 9, testAddress.otherAddress);
            }
            AddCellStr(row, rowIndex, 10, item.isCustomerPlaceString);
            AddCellStr(row, rowIndex, 11, item.customer.type);
            AddCellStr(row, rowIndex, 12, item.customer.FLfio);
            // The type check is an exact ordinal match, so a differently spelled type fills none
            // of the conditional name columns.
            if (String.Equals(item.customer.type, "Юр. лицо"))
            {
                AddCellStr(row, rowIndex, 15, item.customer.YLname);
            }

            AddCellVal(row, rowIndex, 16, item.customer.ogrn);
            AddCellVal(row, rowIndex, 17, item.customer.inn);
            AddCellStr(row, rowIndex, 18, item.customer.kpp);
            if (String.Equals(item.customer.type, "ИП"))
            {
                AddCellStr(row, rowIndex, 19, item.customer.IPfio);
            }
            if (String.Equals(item.customer.type, "Иностранное лицо"))
            {
                AddCellStr(row, rowIndex, 20, item.customer.alienYL);
            }
            AddCellStr(row, rowIndex, 21, item.isEquipmentNotSpecifiedString);
            AddCellStr(row, rowIndex, 26, item.testObject.type);
            AddCellStr(row, rowIndex, 27, item.testObject.name);
            AddCellStr(row, rowIndex, 29, item.applicationDate);
        }

        /// <summary>
        /// Writes a number cell only when the string parses as an unsigned 64-bit value other than
        /// zero. An empty, non-numeric, negative, too-large or "0" string writes nothing, and the
        /// cell keeps any earlier content.
        /// </summary>
        private static void AddCellVal(Row row, uint rowIndex, int columnIndex, string num_str)
        {
            string columnName = GetExcelColumnName(columnIndex);
            string cellReference = columnName + rowIndex;
            UInt64 num = 0;
            UInt64.TryParse(num_str, out num);
            if(num == 0)
            {
                return;
            }

            Cell cell = row.Elements<Cell>().FirstOrDefault(c => c.CellReference.Value == cellReference);
            if (cell == null)
            {
                cell = new Cell();
                cell.CellReference = cellReference;
                cell.DataType = CellValues.Number;
                cell.CellValue = new CellValue(num.ToString());
                InsertCell(row, cell, columnName);
            }
            else
            {
                cell.DataType = CellValues.Number;
                cell.CellValue = new CellValue(num_str);
            }
        }

        /// <summary>
        /// Finds the cell for this column and row, or creates it in column order, then marks it as
        /// an inline string and attaches the text to it.
        /// </summary>
        private static void AddCellStr(Row row, uint rowIndex, int columnIndex, string text)
        {
            string columnName = GetExcelColumnName(columnIndex);
            string cellReference = columnName + rowIndex;

            Cell cell = row.Elements<Cell>().FirstOrDefault(c => c.CellReference.Value == cellReference);
            if (cell == null)
            {
                cell = new Cell();
                cell.CellReference = cellReference;
                InsertCell(row, cell, columnName);
            }
            cell.DataType = CellValues.InlineString;
            var inlineString = new InlineString();
            var textElement = new Text();
            textElement.Text = text;
            inlineString.AppendChild(textElement);
            cell.AppendChild(inlineString);
        }

        /// <summary>
        /// Keeps the cells of a row in ascending column order: a new cell goes before the first
        /// cell whose column comes after it, or at the end.
        /// </summary>
        private static void InsertCell(Row row, Cell cell, string columnName)
        {
            Cell next = row.Elements<Cell>().FirstOrDefault(c =>
            {
                string column = new string(c.CellReference.Value.TakeWhile(char.IsLetter).ToArray());
                // Shorter column names come first, and names of equal length are compared letter
                // by letter, so "Z" sorts before "AA". For example, inserting column C into a row
                // holding A, B and AD puts it before AD, because AD is longer.
                return column.Length > columnName.Length || (column.Length == columnName.Length && string.CompareOrdinal(column, columnName) > 0);
            });
            if (next == null)
            {
                row.AppendChild(cell);
            }
            else
            {
                row.InsertBefore(cell, next);
            }
        }

        /// <summary>
        /// Converts a 1-based column number into bijective base-26 letters. For 30: modulo is 29 %
        /// 26 = 3, giving 'D', and the next value is (30 − 3) / 26 = 1, giving 'A', so the result
        /// is "AD". For 26 the result is "Z". Zero or a negative number gives an empty string.
        /// </summary>
        private static string GetExcelColumnName(int columnNumber)
        {
            string columnName = "";
            while (columnNumber > 0)
            {
                int modulo = (columnNumber - 1) % 26;
                columnName = Convert.ToChar('A' + modulo) + columnName;
                columnNumber = (columnNumber - modulo) / 26;
            }
            return columnName;
        }
    }
}
