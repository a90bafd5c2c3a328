/*
 * Lists the active SMS users in a grid and lets the user add, edit, soft-delete and search them.
 * LoadDataAsync fetches every user, keeps those whose Status is true and binds them through
 * SMSUserBindingSource, which the designer-built grid reads. The add, edit and delete handlers
 * read the selected row's Id through the ID property, open the FRMUser dialog or save a change,
 * and then call LoadDataAsync again to refresh the grid. Insert and UpdateSelectedItem let outside
 * callers start the same paths by clicking the buttons in code.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using PayamakDAL.Business;

using PayamakSettings;

using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using PayamakUi.Users;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Serilog;

namespace PayamakUi.UC.Others
{
    public partial class UCUser : UserControl, IHasContext
    {
        public UCUser()
        {
            try
            {

                InitializeComponent();

                // The load runs without being awaited; LoadDataAsync logs its own exceptions, so
                // this catch only sees failures from InitializeComponent.
                _ = LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Replaced on each load so that a newer load cancels the token handed to an older one
        /// still running.
        /// </summary>
        CancellationTokenSource TokenSource = new CancellationTokenSource();
        
        public async Task LoadDataAsync()
        {
            try
            {

                TokenSource?.Cancel();
                TokenSource = new CancellationTokenSource();

                DGrid.Font = await PayamakSettings.Font.GetFontProgramAsync();

                // If the call reports an error, the grid keeps whatever it showed before.
                ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<SMSUser>> get = await SMSUser.GetAll(TokenSource.Token);
                if (get.HasError is false)
                {
                    // Users with Status false are soft-deleted ones (see BtnDelete_Click), so they
                    // never reach the grid.
                    SMSUserBindingSource.DataSource = get.value.Where(p => p.Status);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void Insert()
        {
            try
            {

                // Going through the button runs the same Enabled/Visible guard as a real click.
                BtnAdd.PerformClick();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void UpdateSelectedItem()
        {
            try
            {

                BtnEdit.PerformClick();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {

                // A hidden or disabled button can still be triggered from Insert, so the handler
                // checks its own state.
                if (!BtnAdd.Enabled || !BtnAdd.Visible)
                {
                    return;
                }

                // ContextGuid is passed to the dialog; the grid is reloaded only when the dialog
                // returns OK.
                PayamakUi.Users.FRMUser frm = new PayamakUi.Users.FRMUser(ContextGuid);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _ = LoadDataAsync();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNExit_Click(object sender, EventArgs e)
        {
            try
            {

                this.Visible = false;
                this.Hide();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public int ID
        {
            get
            {
                try
                {
                    // Returns 0 for an empty grid and also for any read or parse failure, so
                    // callers treat 0 as "no valid selection".
                    if (DGrid.RowCount == 0)
                    {
                        return 0;
                    }

                    // Reads the Id column of the current row; a row whose Id cell is 7 gives 7.
                    return int.Parse(DGrid[DGID.Index, DGrid.CurrentRow.Index].Value.ToString());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    
                    return 0;
                }
            }
        }

        public string ContextGuid { get; set; }

        private async void BtnEdit_Click(object sender, EventArgs e)
        {
            try
            {

                if (BtnEdit.Enabled == false || BtnEdit.Visible == false)
                {
                    return;
                }

                // ID is read twice here, and each read parses the current row again.
                if (ID > 0)
                {
                    string contextGuid = ContextGuid;
                    // A fresh copy is loaded from storage rather than taken from the grid row, and
                    // the edit form receives that copy.
                    SMSUser cls = await SMSUser.GetAsync(ID);
                    PayamakUi.Users.FRMUser frm = new PayamakUi.Users.FRMUser(contextGuid, cls);
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        _ = LoadDataAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region جستجوی سرچبکس با هندلینگ کلید سرچ پرس

        public void Search_Press(char keyChar)
        {
            try
            {

                if (TXTSearch.Focused)
                {
                    return;
                }

                // The first key pressed elsewhere becomes the search text, which fires
                // TXTSearch_TextChanged.
                TXTSearch.Focus();
                TXTSearch.Text = keyChar.ToString();
                // A start past the text length puts the caret at the end, so later typing follows
                // the first character.
                TXTSearch.SelectionStart = 999;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        /// <summary>
        /// Holds the user last loaded for deletion.
        /// </summary>
        private SMSUser _cls;

        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {

                if (BtnDelete.Enabled == false || BtnDelete.Visible == false)
                {
                    return;
                }

                DGrid.Focus();
                if (DGrid.RowCount == 0)
                {
                    return;
                }

                // Refuses to remove the last user shown, so at least one active user remains.
                if (DGrid.RowCount == 1)
                {
                    _ = MessageBox.Show("حداقل یک کاربر باید در سیستم وجود داشته باشد", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (DGrid.RowCount > 1)
                {
                    // The user who is logged in (SMSUser.SelectedUserId) cannot delete their own
                    // record.
                    if (ID == SMSUser.SelectedUserId)
                    {
                        _ = MessageBox.Show(@"یک کاربر نمی تواند خودش را حذف کند لطفا جهت حذف این کاربر با شناسه کاربری دیگری وارد شوید ", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                        return;
                    }

                    _cls = await SMSUser.GetAsync(ID);
                    if (MessageBox.Show("مایل به حذف کاربر انتخاب شده هستید ؟", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                    {
                        // Deletion only clears Status and saves; the record remains and
                        // LoadDataAsync then leaves it out.
                        _cls.Status = false;
                        await _cls.SaveAsync();
                        _ = LoadDataAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTSearch_Enter(object sender, EventArgs e)
        {
            try
            {

                TXTSearch.BackColor = System.Drawing.Color.Yellow;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTSearch_Leave(object sender, EventArgs e)
        {
            try
            {

                TXTSearch.BackColor = System.Drawing.Color.White;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {

                string text = TXTSearch.Text.FixString().Trim();
                // An empty or blank search resets the filter to active users only.
                if (string.IsNullOrEmpty(text.Trim()))
                {
                    SMSUserBindingSource.Filter = "Status=true";
                }
                else
                {
                    // Single quotes are doubled for the filter expression syntax, so ab'c becomes
                    // ab''c inside the like pattern.
                    string escaped = text.Replace("'", "''");
                    // The match is on a substring of Name or Description.
                    SMSUserBindingSource.Filter = $" Name like '%{escaped}%' or Description like '%{escaped}%'";
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void ButtonX1_Click(object sender, EventArgs e)
        {
            try
            {
                if (BtnTwiceEnter.Visible)
                {
                    _ = BtnTwiceEnter.Enabled;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
