/*
 * Builds a one-sheet .xlsx by hand in a temp file, points frmAddExcel at it through its private
 * txtPath field, and calls its private LoadSheets and LoadDataGridViewAsync by reflection instead
 * of raising the form's events. The test's Master offers two fields whose SetValueAsync puts each
 * cell into a dictionary keyed by PropertyEnName, so the records the form writes into
 * master.Records can be read back cell by cell. The sheet has a header row and two data rows, and
 * the asserts expect exactly two records, so the header row must not become a record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Excel;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>frmAddExcel (029): reads the sheets of an .xlsx it is given into its master's records.</summary>
    public class FrmAddExcelTests
    {
        /// <summary>
        /// When record is not already a dictionary (null, for instance), a new one is started.
        /// Returning it lets the caller hand the same dictionary back for the next field, so one
        /// row gathers all its cells.
        /// </summary>
        private class Field : IExcelProperty
        {
            public string PropertyName { get; set; }
            public string PropertyEnName { get; set; }
            /// <summary>
            /// Values 1 and 2 match the zero-based positions of the Name and Price columns, with
            /// the Row column at 0; the Apple and 1200 asserts rely on that match.
            /// </summary>
            public int RowIndex { get; set; }

            public Task<object> SetValueAsync(object record, string value)
            {
                var row = record as Dictionary<string, string> ?? new Dictionary<string, string>();
                // Every value is stored as the string the form passes in, so the numeric cell 1200
                // is checked as "1200".
                row[PropertyEnName] = value;
                return Task.FromResult<object>(row);
            }
        }

        private class Master : IExcellMaster
        {
            /// <summary>
            /// Order matters: the grid's first column header is asserted to be the first field's
            /// PropertyName.
            /// </summary>
            public List<IExcelProperty> Filds { get; } = new List<IExcelProperty>
            {
                new Field { PropertyName = "نام کالا", PropertyEnName = "Name", RowIndex = 1 },
                new Field { PropertyName = "قیمت", PropertyEnName = "Price", RowIndex = 2 },
            };
            public List<ExcellRecord> Records { get; set; }
        }

        [Fact]
        public async Task FrmAddExcel_ReadsTheRowsOfAWorkbook()
        {
            // A Guid in the name keeps runs apart; the finally block deletes the file.
            string path = Path.Combine(Path.GetTempPath(), "frmAddExcel-" + Guid.NewGuid().ToString("N") + ".xlsx");
            // Numbers go in as numeric cells and strings as inline strings, so both kinds of cell
            // are read.
            WriteWorkbook(path, "Goods", new[]
            {
                new object[] { "Row", "Name", "Price" },
                new object[] { 1, "Apple", 1200 },
                new object[] { 2, "Pear", 3500 },
            });
            try
            {
                var master = new Master();
                using (var form = new frmAddExcel("test-context", master))
                {
                    // Setting the private text box stands in for choosing a file in the dialog.
                    Private<TextBox>(form, "txtPath").Text = path;
                    Call(form, "LoadSheets");
                    var sheets = Private<ComboBox>(form, "cmbSheets");
                    Assert.Equal(new object[] { "Goods" }, sheets.Items.Cast<object>().ToArray());

                    // Call returns object, so the result is cast to Task before awaiting; the
                    // sheet name picked from cmbSheets is passed on.
                    await (Task)Call(form, "LoadDataGridViewAsync", "Goods");

                    Assert.Equal(2, master.Records.Count);
                    // Value is a dictionary only because Field.SetValueAsync built it.
                    var first = (Dictionary<string, string>)master.Records[0].Value;
                    Assert.Equal("Apple", first["Name"]);
                    Assert.Equal("1200", first["Price"]);
                    var second = (Dictionary<string, string>)master.Records[1].Value;
                    Assert.Equal("Pear", second["Name"]);
                    Assert.Equal("3500", second["Price"]);
                    // The grid shows the records under the mapped field names.
                    Assert.Equal(2, Private<DataGridView>(form, "DGrid").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
                    Assert.Equal("نام کالا", Private<DataGridView>(form, "DGrid").Columns[0].HeaderText);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// If the field is renamed, GetField returns null and the cast line throws
        /// NullReferenceException.
        /// </summary>
        internal static T Private<T>(object target, string field)
            => (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

        /// <summary>
        /// Invoke wraps a synchronous throw in TargetInvocationException; for an async method,
        /// failures come out when the returned Task is awaited.
        /// </summary>
        internal static object Call(object target, string method, params object[] args)
            => target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);

        /// <summary>A minimal OpenXml workbook of one sheet: numbers as numbers, text as inline strings.</summary>
        private static void WriteWorkbook(string path, string sheetName, object[][] rows)
        {
            // Worksheet XML, built row by row.
            var sheet = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            for (int r = 0; r < rows.Length; r++)
            {
                // The r attribute is one-based, so the header is row 1.
                sheet.Append($"<row r=\"{r + 1}\">");
                for (int c = 0; c < rows[r].Length; c++)
                {
                    // 'A' + c gives the column letter, so r = 1, c = 2 gives "C2"; a single letter
                    // covers at most 26 columns.
                    string cell = (char)('A' + c) + (r + 1).ToString();
                    // Text goes in without XML escaping, so the strings used here must not contain
                    // characters such as < or &.
                    if (rows[r][c] is string s)
                        sheet.Append($"<c r=\"{cell}\" t=\"inlineStr\"><is><t>{s}</t></is></c>");
                    else
                        sheet.Append($"<c r=\"{cell}\"><v>{rows[r][c]}</v></c>");
                }
                sheet.Append("</row>");
            }
            sheet.Append("</sheetData></worksheet>");

            // The smallest package Excel readers accept: content types, a root relation to the
            // workbook, the workbook naming the one sheet as rId1, and its relations mapping rId1
            // to sheet1.xml.
            var parts = new Dictionary<string, string>
            {
                ["[Content_Types].xml"] = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>",
                ["_rels/.rels"] = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>",
                ["xl/workbook.xml"] = $"<?xml version=\"1.0\" encoding=\"UTF-8\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"{sheetName}\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>",
                ["xl/_rels/workbook.xml.rels"] = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>",
                ["xl/worksheets/sheet1.xml"] = sheet.ToString(),
            };
            // Create mode allows only one open entry at a time; disposing each writer closes its
            // entry before the next is made. UTF8Encoding(false) writes no byte-order mark.
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
                foreach (var part in parts)
                    using (var writer = new StreamWriter(zip.CreateEntry(part.Key).Open(), new UTF8Encoding(false)))
                        writer.Write(part.Value);
        }
    }
}
