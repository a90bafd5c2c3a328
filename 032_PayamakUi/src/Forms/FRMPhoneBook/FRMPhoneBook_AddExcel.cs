using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using FormCustom.Cache;
using PayamakDAL.Business;
using Serilog;

namespace PayamakUi.Forms.FRMPhoneBook
{
    /// <summary>
    /// Adds contacts from a spreadsheet (ورود مخاطبین از اکسل), opened from the phone book's Excel button: the first
    /// sheet of an .xlsx file (or a .csv file) is read as rows of name, family and mobile (columns A, B, C); rows
    /// whose mobile is not a number (a header row) are passed over, and a mobile already in the chosen group counts
    /// as a repeat, as in the add-list window. The others are saved into the chosen group.
    /// </summary>
    public class FRMPhoneBook_AddExcel : CacheBaseForm
    {
        private readonly ComboBox CmbGroup = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = nameof(PhonBookGroup.Name), ValueMember = nameof(PhonBookGroup.ID) };
        private readonly Button BtnOpen = new Button { Dock = DockStyle.Top, Text = "انتخاب فایل و ثبت مخاطبین" };
        private readonly Label LblResult = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };

        public FRMPhoneBook_AddExcel(string contextGuid, System.Drawing.Font font) : base(contextGuid)
        {
            Text = "ورود مخاطبین از اکسل";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Width = 420; Height = 200;
            if (font != null) Font = font;
            Controls.Add(LblResult);
            Controls.Add(BtnOpen);
            Controls.Add(CmbGroup);
            Load += async (s, e) => CmbGroup.DataSource = (await PhonBookGroup.GetAllAsync()).value;
            BtnOpen.Click += BtnOpen_Click;
        }

        private async void BtnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                if (!(CmbGroup.SelectedItem is PhonBookGroup group)) return;
                using var dialog = new OpenFileDialog { Filter = "Excel / CSV|*.xlsx;*.csv" };
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                BtnOpen.Enabled = false;
                int added = 0, repeated = 0;
                var rows = await Task.Run(() => ReadRows(dialog.FileName));
                foreach (var row in rows)
                {
                    var mob = row.ElementAtOrDefault(2)?.Trim() ?? "";
                    if (mob == "" || !mob.All(char.IsDigit)) continue;
                    var existing = await PhoneBook.GetAsync(mob, group.ID);
                    if (existing.Mob1 == mob && existing.GroupId == group.ID) { repeated++; continue; }
                    var contact = new PhoneBook { Name = row.ElementAtOrDefault(0) ?? "", Family = row.ElementAtOrDefault(1) ?? "", GroupId = group.ID, GroupName = group.Name, Mob1 = mob };
                    if (await contact.SaveAsync()) added++;
                }
                LblResult.Text = $"ثبت شده: {added}   تکراری: {repeated}";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                LblResult.Text = ex.Message;
            }
            finally
            {
                BtnOpen.Enabled = true;
            }
        }

        /// <summary>The cells of each row, by column (A = 0); a .csv file is split on commas.</summary>
        private static List<string[]> ReadRows(string path)
        {
            if (!path.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase))
                return File.ReadAllLines(path).Select(l => l.Split(',')).ToList();
            using var zip = ZipFile.OpenRead(path);
            XNamespace ns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
            var shared = zip.GetEntry("xl/sharedStrings.xml") is ZipArchiveEntry s
                ? XDocument.Load(s.Open()).Descendants(ns + "si").Select(si => string.Concat(si.Descendants(ns + "t").Select(t => t.Value))).ToList()
                : new List<string>();
            var sheet = XDocument.Load(zip.GetEntry("xl/worksheets/sheet1.xml").Open());
            var rows = new List<string[]>();
            foreach (var row in sheet.Descendants(ns + "row"))
            {
                var cells = new string[3];
                foreach (var c in row.Elements(ns + "c"))
                {
                    var col = ((string)c.Attribute("r") ?? "").TakeWhile(char.IsLetter).Aggregate(0, (n, ch) => n * 26 + char.ToUpperInvariant(ch) - 'A' + 1) - 1;
                    if (col < 0 || col > 2) continue;
                    var v = (string)c.Element(ns + "v") ?? string.Concat(c.Descendants(ns + "t").Select(t => t.Value));
                    cells[col] = (string)c.Attribute("t") == "s" && int.TryParse(v, out var i) && i < shared.Count ? shared[i] : v;
                }
                rows.Add(cells);
            }
            return rows;
        }
    }
}
