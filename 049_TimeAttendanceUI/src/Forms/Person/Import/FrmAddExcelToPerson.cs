/*
 * Shows person rows in a grid bound to Person records and saves them one row at a time. Group and
 * title lists are loaded into in-memory caches, LstPrsnGroup and LstPersonTitles. This happens
 * when the form is built, again on Load, and after a group dialog returns OK; the group list also
 * feeds cbGroupPerson. BTNAdd_List_Click runs every grid row through SaveItemAsync, which asks
 * GetItem for that row's record. GetValue reads trimmed cell text by a 1-based column.
 * GetGroupIDAsync and GetTitleIdAsync turn names into ids, creating and caching any that are
 * missing so later rows reuse them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities.Interfaces;
using PayamakUi.Forms.FRMOthers;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Utility;
using TimeAttendanceUI.Forms.Person.Group;
using TimeAttendanceUI.Forms.Taradod;

namespace TimeAttendanceUI.Forms.Person.Import
{
    public partial class FrmAddExcelToPerson : Form, IHasContext
    {
        /// <summary>
        /// Font passed on to FRMPersonGroupMain when the group list dialog is opened.
        /// </summary>
        private Font _font;

        public FrmAddExcelToPerson(string contextGuid, Font font)
        {

            ContextGuid = contextGuid;
            try
            {
                InitializeComponent();

                // Not awaited, so the constructor returns before the lists arrive;
                // FrmAddExcelToPerson_Load loads them again.
                LoadDataAsync();



            }
            catch (System.Exception ex)
            {

                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            _font = font;


        }

        /// <summary>
        /// Yields 0 when nothing is selected in cbGroupPerson; otherwise the selected value is
        /// parsed to a short.
        /// </summary>
        private short SelectedGroupId => (cbGroupPerson.SelectedValue == null)
            ? (short)0
            : Utilities.ParseToShort(cbGroupPerson.SelectedValue.ToString());

        public string ContextGuid { get; set; }
        public List<PersonTitle> LstPersonTitles;
        public List<string> ListNames = new List<string>();
        /// <summary>
        /// Group cache shared by cbGroupPerson and GetGroupIDAsync; LoadDataAsync replaces it with
        /// a freshly loaded list.
        /// </summary>
        public List<PersonGroup> LstPrsnGroup = new List<PersonGroup>();
        private async Task LoadDataAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
             
                // An empty filter is passed, and the result becomes the cache that GetTitleIdAsync
                // searches.
                LstPersonTitles = await PersonTitle.SelectAllAsync(ContextGuid, "", token);
                this.cbGroupPerson.Focus();
                LstPrsnGroup = await PersonGroup.SelectAllAsync(ContextGuid, true, token);
                cbGroupPerson.DataSource = LstPrsnGroup;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }


        private async void FrmAddExcelToPerson_Load(object sender, EventArgs e)
        {
            try
            {
                await LoadDataAsync();

            }
            catch (Exception ex)
            {

                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Handles clicks from both btnMoreTitlePerson and BtnMoreGroup; both open the group list
        /// dialog and reload the caches when it returns OK.
        /// </summary>
        private async void BtnMoreGroupPerson_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMPersonGroupMain(ContextGuid, _font, true);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    await LoadDataAsync();
                }

            }
            catch (Exception ex)
            {

                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Shared by both combo boxes: Insert opens an empty group form, and F7 opens the currently
        /// selected group (id 0 when none is selected). Either one reloads the lists after OK.
        /// </summary>
        private async void CmbGroup_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Insert:
                        var frm = new FRMPersonGroup(ContextGuid);
                        if (await frm.ShowAsync(this) == DialogResult.OK)
                        {
                            await LoadDataAsync();
                        }
                        break;
                    case Keys.F7:
                        var frm2 = new FRMPersonGroup(ContextGuid, SelectedGroupId);
                        if (await frm2.ShowAsync(this) == DialogResult.OK)
                        {
                            await LoadDataAsync();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {

                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async void BTNAdd_List_Click(object sender, EventArgs e)
        {
            try
            {
                DGrid.Focus();
                ListNames.Clear();
                // The Enabled flag guards against re-entry, since a second click while saves are
                // awaited would start another pass over the rows.
                if (!BTNAdd_List.Enabled) return;
                BTNAdd_List.Enabled = false;
                if (DGrid.RowCount == 0)
                {
                    Utility.MessageBoxShowError("هیچ داده ای جهت ثبت وجود ندارد", ContextGuid);
                    BTNAdd_List.Enabled = true;
                    return;
                }
                // The progress form is given RowCount - 1, so a grid of 5 rows passes 4.
                var frm = new FRMProgress(ContextGuid, DGrid.RowCount - 1);
                frm.Show(this);
                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    // Rows are saved strictly in sequence, so a group or title created for one row
                    // is already in the cache when the next row looks it up.
                    await SaveItemAsync(i);
                }
                frm.Close();
                frm.Dispose();
                BTNAdd_List.Enabled = true;
                // Reached only after every row has been attempted; SaveItemAsync logs its own
                // failures, so one bad row does not stop the loop.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                BTNAdd_List.Enabled = true;
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async Task SaveItemAsync(int i)
        {
            try
            {

                var item = GetItem(i);
                // The thrown exception is caught just below and logged, so a row without a record
                // is skipped rather than ending the import.
                if (item == null)
                    throw new NullReferenceException("getItem result is null!!");
                await item.SaveAsync();
            }
            catch (Exception ex)
            {

                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private string GetValue(int col, int row)
        {
            try
            {
                // Columns are 1-based here: col 0 or a negative row returns "" without touching
                // the grid.
                if (row < 0 || col <= 0)
                    return "";
                // Converts to the grid's 0-based index, so GetValue(1, 0) reads DGrid[0, 0].
                col = col - 1;
                if (DGrid[col, row].Value != null)
                    return DGrid[col, row].Value.ToString().FixString().Trim();
                return "";
            }
            catch (Exception ex)
            {

                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            // Reached after a logged failure, such as an index outside the grid, so callers always
            // get a string.
            return "";
        }

        public async Task<short> GetGroupIDAsync(string input, CancellationToken token = default(CancellationToken))
        {
            // Default group id 1 is returned when the input is null or empty with the box
            // unchecked, or when the box is checked but no group is selected.
            short gid = 1;
            try
            {
                if (!chbxGroupPerson.Checked && input != "")
                {
                    if (string.IsNullOrEmpty(input))
                    {
                        gid = 1;
                    }
                    else
                    {
                        // Substring match: input "Sales" finds a group named "Sales Team", and the
                        // first match in list order wins.
                        var found = LstPrsnGroup.FirstOrDefault(q => q.Name.Contains(input));
                        if (found != null)
                        {
                            gid = found.Id;
                        }
                        else
                        {
                            var tmpGrp = new PersonGroup(ContextGuid) { Name = input };
                            await tmpGrp.SaveAsync();
                            gid = tmpGrp.Id;
                            // The new group is added to the cache so later rows with the same name
                            // reuse it instead of creating duplicates.
                            LstPrsnGroup.Add(tmpGrp);
                        }
                    }
                }
                else
                {
                    if (chbxGroupPerson.Checked && SelectedGroupId > 0)
                    {
                        gid = SelectedGroupId;
                    }
                }
            }
            catch (Exception ex)
            {

                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return gid;
        }
        private async Task<short> GetTitleIdAsync(string input, CancellationToken token)
        {
            short tid = 0;
            try
            {
                // An empty input matches the first title, since every name contains "". If
                // LstPersonTitles is still null, this throws, the error is logged and 0 is
                // returned.
                var found = LstPersonTitles.FirstOrDefault(q => q.Name.Contains(input));
                if (found != null)
                {
                    tid = found.Id;
                }
                else
                {
                    var tmp = new PersonTitle(ContextGuid) { Name = input };
                    await tmp.SaveAsync(token);
                    tid = tmp.Id;
                    LstPersonTitles.Add(tmp);
                }
            }
            catch (Exception ex)
            {

                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return tid;
        }
    }
}
