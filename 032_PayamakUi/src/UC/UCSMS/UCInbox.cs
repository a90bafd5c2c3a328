/*
 * Lists received SMS messages in a grid bound through SMSInboxBindingSource, filters them by the
 * search text, and lets the user tick rows to reply to or delete, forward the current message, or
 * add its sender to the phone book. LoadDataAsync fetches every message into lstInbox, binds it,
 * then reapplies Search and RefreshLables; actions that open a send form reload through it when
 * that form returns OK. Rows are tied to records only through the ID column: ticking, deleting and
 * marking read all fetch the record again by ID with SMSInBox.GetAsync. Entering, clicking or
 * double-clicking a row marks its message read.
 */
using DevComponents.DotNetBar.Controls;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using PacketParser.Payamak.Entities;
using PayamakDAL.Business;
using PayamakSettings;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PayamakUi.UC.UCSMS
{
    public partial class UCInbox : UserControl, IHasContext
    {
        public UCInbox()
        {
            // If building the controls throws, the error is only logged and the control stays
            // partly built, so later handlers may fail on missing columns.
            try
            {
                InitializeComponent();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Owned by LoadDataAsync: each load cancels the previous token and starts a new one, so
        /// only the newest fetch has an active token.
        /// </summary>
        CancellationTokenSource TokenSource = new CancellationTokenSource();
        /// <summary>
        /// Holds the list last bound to SMSInboxBindingSource; CheckForMarckAsReadMessageAsync
        /// updates the read mark in these same objects so the bound rows see the change without a
        /// reload.
        /// </summary>
        List<SMSInBox> lstInbox = new List<SMSInBox>();
        /// <summary>
        /// Callers run this through Task.Run, so every grid and binding change below is sent to the
        /// UI thread with Invoke; only the font lookup and the fetch run off it.
        /// </summary>
        public async Task LoadDataAsync()
        {
            try
            {
                var font = await PayamakSettings.Font.GetFontProgramAsync();
                this.Invoke(new Action(() => { DGrid.Focus(); DGrid.Font = font; }));
                // Cancels any load still running before the new fetch starts.
                TokenSource?.Cancel();
                TokenSource = new CancellationTokenSource();
                var ret = await SMSInBox.GetAll(TokenSource.Token);
                this.Invoke(new Action(() =>
                {
                    // The control may have been closed while the fetch was awaited; touching the
                    // grid then would throw.
                    if (this.IsDisposed) return;
                    // On an error result the old list and counters stay as they were and nothing
                    // is reported to the user.
                    if (!ret.HasError)
                    {
                        lstInbox = ret.value;
                        SMSInboxBindingSource.DataSource = lstInbox;
                        // Search runs after rebinding so the current search text still filters the
                        // new list, and RefreshLables then counts the rows left visible.
                        Search();
                        RefreshLables();
                    }
                }));
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        public delegate void SelectionFinishedEventHandler();

        public event SelectionFinishedEventHandler SelectionFinished;
        /// <summary>
        /// The check column never keeps the current cell; focus moves to the message cell in the
        /// same row before the tick is toggled.
        /// </summary>
        private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (DGrid.CurrentCell.ColumnIndex == DGCheck.Index) DGrid.CurrentCell = DGrid[DGMessage.Index, DGrid.CurrentRow.Index];

                // Header clicks have RowIndex -1 and toggle nothing.
                if (e.RowIndex < 0) return;


                if (e.ColumnIndex == DGCheck.Index)
                {
                    // Toggles every row whose ID equals the current row's ID, not only the clicked
                    // row. The current row is used rather than e.RowIndex; both point to the same
                    // row because the click has already made it current. bool.Parse depends on the
                    // cell holding true or false, which the bind handler sets.
                    int FixedID = int.Parse(DGrid[DGID.Index, DGrid.CurrentRow.Index].Value.ToString());
                    for (int i = 0; i <= DGrid.RowCount - 1; i++)
                    {
                        if (FixedID == int.Parse(DGrid[DGID.Index, i].Value.ToString()))
                        {
                            DGrid[DGCheck.Index, i].Value = !bool.Parse(DGrid[DGCheck.Index, i].Value.ToString());
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Space toggles the tick the same way a click does; Return opens the send form addressed
        /// to the current row's number and reloads the list if the form returns OK.
        /// </summary>
        private void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DGrid.Focus();
                // With no rows CurrentRow is null, so the method stops before reading it.
                if (DGrid.RowCount <= 0) return;
                if (DGrid.CurrentCell.ColumnIndex == DGCheck.Index) DGrid.CurrentCell = DGrid[DGMessage.Index, DGrid.CurrentRow.Index];
                if (e.KeyCode == Keys.Space)
                {
                    int FixedID = int.Parse(DGrid[DGID.Index, DGrid.CurrentRow.Index].Value.ToString());
                    for (int i = 0; i <= DGrid.RowCount - 1; i++)
                    {
                        if (FixedID == int.Parse(DGrid[DGID.Index, i].Value.ToString()))
                        {
                            DGrid[DGCheck.Index, i].Value = !bool.Parse(DGrid[DGCheck.Index, i].Value.ToString());
                        }
                    }
                }
                else if (e.KeyCode == Keys.Return)
                {
                    // Handled stops the grid's own Return handling, which would otherwise move to
                    // the next row.
                    e.Handled = true;
                    string mobNum = DGrid[DGNumber.Index, DGrid.CurrentRow.Index].Value.ToString();
                    var frmSend = new Forms.FRMOprate.FRMSend(ContextGuid) { Mobiles = mobNum };
                    if (frmSend.ShowDialog(this) == DialogResult.OK) Task.Run(() => LoadDataAsync());
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private void CMASelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                // Ticks every row currently in the grid; rows hidden by the search filter are not
                // in DGrid.Rows and are left as they are.
                for (int i = 0; i <= DGrid.RowCount - 1; i++) DGrid[DGCheck.Index, i].Value = true;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private void CMASelectNone_Click(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i <= DGrid.RowCount - 1; i++) DGrid[DGCheck.Index, i].Value = false;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private void CMASelectReverce_Click(object sender, EventArgs e)
        {
            try
            {
                // Flips each row on its own, so ticks on rows sharing an ID flip together only if
                // they already matched.
                for (int i = 0; i <= DGrid.RowCount - 1; i++) DGrid[DGCheck.Index, i].Value = !bool.Parse(DGrid[DGCheck.Index, i].Value.ToString());
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Deleting is a soft delete: each ticked record is fetched again by ID, its ST is set
        /// false and it is saved, and the list is then reloaded.
        /// </summary>
        private async void BtnDelete_Inbox_Click(object sender, EventArgs e)
        {
            DGrid.Focus();
            try
            {
                // The prompt defaults to the second button (No), so pressing Enter cancels.
                if (DGrid.RowCount > 0)
                    if (MessageBox.Show("مایل به حذف پیام دریافتی انتخاب شده هستید ؟", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                    {
                        RefreshLables();
                        for (int i = 0; i < DGrid.RowCount; i++)
                            if (bool.Parse(DGrid[DGCheck.Index, i].Value.ToString()))
                            {
                                // Each save is awaited before the next row is read. If a fetch or
                                // save throws, the loop stops, later ticked rows are left unsaved
                                // and the reload below does not run.
                                var o = await SMSInBox.GetAsync(int.Parse(DGrid[DGID.Index, i].Value.ToString()));
                                o.ST = false;
                                await o.SaveAsync();
                            }
                    }
                // The reload starts whether or not anything was deleted and is not awaited, so the
                // RefreshLables call below counts the grid as it was before the reload arrives.
                Task.Run(LoadDataAsync);
                RefreshLables();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private async void DGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // The read mark is applied before the row checks below, so it is also tried when
                // the grid is empty; GetRowInfoAsync then returns null.
                await CheckForMarckAsReadMessageAsync();
                if (DGrid.RowCount == 0) return;
                if (e.RowIndex < 0) return;
                if (DGrid.CurrentCell.ColumnIndex == DGCheck.Index) DGrid.CurrentCell = DGrid[DGMessage.Index, DGrid.CurrentRow.Index];
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private void TXTSearch_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TXTSearch.BackColor = System.Drawing.Color.Yellow;
                TXTSearch.SelectAll();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private void TXTSearch_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter or Down Arrow moves to the grid. Escape first clears a non-empty search,
                // which re-filters through TextChanged; a second Escape on the empty box moves to
                // the grid.
                if (e.KeyCode == Keys.Return | e.KeyCode == Keys.Down)
                {
                    DGrid.Focus();
                }
                else if (!string.IsNullOrEmpty(TXTSearch.Text) & e.KeyCode == Keys.Escape)
                {
                    TXTSearch.Text = "";
                }
                else if (string.IsNullOrEmpty(TXTSearch.Text) & e.KeyCode == Keys.Escape)
                {
                    DGrid.Focus();
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private void TXTSearch_LostFocus(object sender, EventArgs e)
        {
            try
            {
                TXTSearch.BackColor = System.Drawing.Color.White;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private void TXTSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Search();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Joins the numbers of all ticked rows with ';', for example rows with numbers A and B
        /// give "A;B". With nothing ticked the form opens with an empty recipient list.
        /// </summary>
        private void BTNReply_Click(object sender, EventArgs e)
        {
            try
            {
                DGrid.Focus();
                if (DGrid.RowCount <= 0) return;
                string Numbers = "";
                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                    if (bool.Parse(DGrid[DGCheck.Index, i].Value.ToString()))
                    {
                        // A separator goes in only after a number has already been added, so the
                        // string never starts with ';'.
                        if (!string.IsNullOrEmpty(Numbers.Trim()))
                            Numbers += ";";
                        Numbers += DGrid[DGNumber.Index, i].Value.ToString();
                    }
                var frmSend = new Forms.FRMOprate.FRMSend(ContextGuid);
                frmSend.Mobiles = Numbers;
                if (frmSend.ShowDialog(this) == DialogResult.OK) Task.Run(() => LoadDataAsync());
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private void BTNForward_Click(object sender, EventArgs e)
        {
            try
            {
                DGrid.Focus();
                if (DGrid.RowCount <= 0) return;
                // Only the current row's message is forwarded; ticks are ignored here.
                string text = DGrid[DGMessage.Index, DGrid.CurrentRow.Index].Value.ToString();
                var frmSend = new Forms.FRMOprate.FRMSend(ContextGuid);
                frmSend.Message = text;
                if (frmSend.ShowDialog(this) == DialogResult.OK) Task.Run(() => LoadDataAsync());
                RefreshLables();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private void BTNExit_Click(object sender, EventArgs e)
        {
            try
            {
                // Hides the control rather than disposing it, so its data and any running load
                // stay in place.
                Visible = false;
                Hide();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private async void DGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (DGrid.CurrentCell.ColumnIndex == DGCheck.Index) DGrid.CurrentCell = DGrid[DGMessage.Index, DGrid.CurrentRow.Index];
                await CheckForMarckAsReadMessageAsync();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Marks the current row's message read unless it is already Read or Delivered; a Delivered
        /// mark is never changed to Read.
        /// </summary>
        async Task CheckForMarckAsReadMessageAsync()
        {
            try
            {
                // The record is fetched again by ID, so the mark check uses the stored value
                // rather than the grid's copy.
                SMSInBox cls = await GetRowInfoAsync();
                if (cls is null) return;
                if (cls.Marck != MessageMarck.Read & cls.Marck != MessageMarck.Delivered)
                {
                    cls.Marck = MessageMarck.Read;
                    await cls.SaveAsync();
                    // The same change is applied to the matching entry in lstInbox so the bound
                    // row agrees with what was saved, without a reload.
                    for (int i = 0; i <= lstInbox.Count - 1; i++)
                        if (lstInbox[i].ID == cls.ID)
                        {
                            lstInbox[i].Marck = MessageMarck.Read;
                            RefreshLables();
                        }
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Returns null when the grid is empty or the lookup fails, so callers need to check for
        /// null instead of catching an exception.
        /// </summary>
        async Task<SMSInBox> GetRowInfoAsync()
        {
            try
            {
                if (DGrid.RowCount == 0) return null;
                return await GetRowInfoAsync(DGrid.CurrentRow.Index);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                return null;
            }
        }

        /// <summary>
        /// Returns null, and logs the error, when the ID cell is empty or not an integer or the
        /// fetch throws.
        /// </summary>
        async Task<SMSInBox> GetRowInfoAsync(int index)
        {
            try
            {
                return await SMSInBox.GetAsync(int.Parse(DGrid[DGID.Index, index].Value.ToString()));
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                return null;
            }
        }

        private async void DGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                await CheckForMarckAsReadMessageAsync();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        void Search()
        {
            try
            {
                // The text goes through PacketParser.Text.FixString before matching, and a blank
                // result clears the filter so all rows show again.
                string s = PacketParser.Text.FixString(TXTSearch.Text).Trim();
                if (string.IsNullOrEmpty(s.Trim()))
                {
                    SMSInboxBindingSource.Filter = "";
                }
                else
                {
                    // A single quote ends a string in a filter expression, so each one is doubled:
                    // typing it's builds "Message like '%it''s%' or Number like '%it''s%'".
                    s = s.Replace("'", "''");
                    SMSInboxBindingSource.Filter = "Message like '%" + s + "%' or Number like '%" + s + "%'";
                }
                RefreshLables();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Wired to TXTSearch.TextChanged, so each edit of the search box re-filters the grid at
        /// once.
        /// </summary>
        private void TextBoxX1_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Search();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Counts only the rows the grid currently shows, so the totals follow the search filter.
        /// Each row is classed by the text of its RStr1 cell compared with the integer value of
        /// MessageMarck.Read or Delivered.
        /// </summary>
        void RefreshLables()
        {
            try
            {
                int readed = 0;
                int deliverd = 0;
                int unReadRow = 0;
                int AllCount = DGrid.RowCount;
                if (DGrid.RowCount > 0)
                    for (int i = 0; i <= DGrid.RowCount - 1; i++)
                    {
                        string marck;
                        // An empty RStr1 cell reads as "" and is counted as unread.
                        if (DGrid[DGRStr1.Index, i].Value is null)
                            marck = "";
                        else
                            marck = DGrid[DGRStr1.Index, i].Value.ToString();
                        if (marck == ((int)MessageMarck.Read).ToString()) // Readed
                        {
                            readed += 1;
                        }
                        else if (marck == ((int)MessageMarck.Delivered).ToString()) // Delivered
                        {
                            deliverd += 1;
                        }
                        else
                        {
                            unReadRow += 1;
                        }
                    }

                // Read and delivered are shown together: marks Read, Delivered and empty give read
                // 2, unread 1 and total 3.
                LBLReaded.Text = (deliverd + readed ).ToString();
                LBLUNReaded.Text = unReadRow.ToString();
                LBLTotal.Text = AllCount.ToString();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private void BTNAddPeople_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty number cell is passed to the phone book form as "0".
                string mobNum = DGrid[DGNumber.Index, DGrid.CurrentRow.Index].Value?.ToString() ?? "0";
                var frm = new Forms.FRMPhoneBook.FRMPhoneBook(ContextGuid, mobNum);
                frm.ShowDialog();
                RefreshLables();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private void BtnDeleteuser_Inbox_Click(object sender, EventArgs e)
        {
            try
            {
                RefreshLables();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Lets the host send a typed character into the search box: the box takes focus, its text
        /// is replaced by that character, which re-filters through TextChanged, and the caret moves
        /// past the end. If the box already has focus it handles the key itself.
        /// </summary>
        public void Search_Press(char keyChar)
        {
            try
            {
                if (TXTSearch.Focused) return;
                TXTSearch.Focus();
                TXTSearch.Text = keyChar.ToString();
                // 999 is past the end of any one-character text, and the text box then places the
                // caret at the end.
                TXTSearch.SelectionStart = 999;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Passed to every send and phone book form this control opens.
        /// </summary>
        public string ContextGuid { get; set; }
    }
}
