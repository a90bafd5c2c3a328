using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using ExcelDataReader;
using PacketParser;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORPerson;

namespace TimeAttendanceUI.Forms.Person.Import
{
    /// <summary>
    /// The Excel import's own reading: the file's first sheet fills the grid as it stands (its first row names the
    /// columns, whose headers show their numbers from 1), and each box of the form holds the column number of one detail
    /// of the person (empty or 0: not in the file); GetItem reads one row into a new person.
    /// </summary>
    public partial class FrmAddExcelToPerson
    {
        private void BTNSelectFile_Click(object sender, EventArgs e)
        {
            try
            {
                using (var ofd = new OpenFileDialog { Multiselect = false, Filter = "Excel|*.xlsx;*.xls;*.xlsb|*.*|*.*" })
                {
                    if (ofd.ShowDialog(this) != DialogResult.OK)
                        return;
                    TXTFile_Address.Text = ofd.FileName;
                    using (var stream = File.Open(ofd.FileName, FileMode.Open, FileAccess.Read))
                    using (var reader = ExcelReaderFactory.CreateReader(stream))
                    {
                        var result = reader.AsDataSet(new ExcelDataSetConfiguration
                        {
                            ConfigureDataTable = _ => new ExcelDataTableConfiguration { UseHeaderRow = true }
                        });
                        DGrid.Columns.Clear();
                        DGrid.AutoGenerateColumns = true;
                        DGrid.DataSource = result.Tables.Count > 0 ? result.Tables[0] : null;
                        for (var i = 0; i < DGrid.Columns.Count; i++)
                            DGrid.Columns[i].HeaderText = $"{i + 1}";
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                MessageBox.Show(this, ex.Message);
            }
        }

        /// <summary>The cell of the row in the column the box names.</summary>
        private string Read(Control columnBox, int row) => GetValue(Utilities.ParseToInt(columnBox.Text), row);

        /// <summary>
        /// Row i as a new person: the group and title named in the row (or the chosen ones, when their boxes are ticked)
        /// are found or made by GetGroupIDAsync and GetTitleIdAsync; the dates are read as the calendar's dates.
        /// </summary>
        private TimeAttendanceDAL.Dal.DALNENORPerson.Person GetItem(int i)
        {
            var person = new TimeAttendanceDAL.Dal.DALNENORPerson.Person(ContextGuid)
            {
                Name = Read(txtName, i),
                Family = Read(txtFamily, i),
                FatherName = Read(txtFatherName, i),
                CodeMeli = Read(txtMeliCode, i),
                Mob1 = Read(txtMobile, i),
                Tel1 = Read(txtTel, i),
                Address = Read(txtAddress, i),
                Shsh = Read(txtShsh, i),
                SerialSh = Read(txtSerialSh, i),
                SodorSh = Read(txtMSodor, i),
                MTavalod = Read(txtMTavalod, i),
                NoBimeh = Read(txtBimehNo, i),
                ZipCode = Read(txtZipCode, i),
                MadrakTahsili = Read(txtMadrakTahsili, i),
                CodeMoein = Utilities.ParseToLong(Read(txtMoein, i)),
                CodeTafsil = Utilities.ParseToLong(Read(txtTafsil, i)),
                Jensiat = Utilities.ParseToShort(Read(txtJensiat, i))
            };
            var startWork = Read(txtStartWork, i);
            if (startWork != "") person.DateMStartWork = Utilities.CalendarToMiladi(startWork);
            var birthDate = Read(txtBirthDate, i);
            if (birthDate != "") person.DateMBirthday = Utilities.CalendarToMiladi(birthDate);
            // The group and title reads save what they make; they run off the window's thread, as GetItem waits for them.
            var group = Read(txtGrpPerson, i);
            person.GroupId = Task.Run(() => GetGroupIDAsync(group)).GetAwaiter().GetResult();
            var title = Read(txtTitle, i);
            person.TitleId = Task.Run(() => GetTitleIdAsync(title, default)).GetAwaiter().GetResult();
            return person;
        }
    }
}
