/*
 * Shows phone book contacts in a grid bound to PhoneBookBindingSource. Lets the user filter them
 * by the groups checked in UcGroup1 and by words typed in TXTSearch, and add, edit, soft-delete,
 * blacklist or pick the checked contacts. LoadDataAsync fills lstPhoneBook. SearchAsync then
 * builds a filtered view of that list and hands it to the binding source on the UI thread. Two
 * CancellationTokenSource fields, tokenSource for loading and SearchToken for filtering, are
 * cancelled and replaced on every new request, so a superseded request stops at its next token
 * check. The unbound DGCheck column holds the row checkmarks used by delete, blacklist, mobile
 * selection and the counters.
 */
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PayamakDAL.Business;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PayamakUi.UC.UCPhoneBook;

public partial class UCPhoneBook_Main
{

    /// <summary>
    /// Raised by BTNSelect_Click, and only when GetMobiles produced a non-empty Mobiles string.
    /// </summary>
    public event SelectionFinishedEventHandler SelectionFinished;

    public delegate void SelectionFinishedEventHandler();

    /// <summary>
    /// Raised by BTNExit_Click after the control has hidden itself.
    /// </summary>
    public event Exit_ClickEventHandler Exit_Click;

    public delegate void Exit_ClickEventHandler();

    /// <summary>
    /// Group ids as strings, copied from UcGroup1.Checked_Groups. SearchAsync parses each one with
    /// int.Parse, so a non-numeric id throws inside its try and that search is logged and
    /// abandoned.
    /// </summary>
    private List<string> _GroupFilter = new();
    /// <summary>
    /// Last search text. LoadDataAsync reuses it so a reload keeps the filter currently typed.
    /// </summary>
    public string SearchString = "";

    /// <summary>
    /// Unfiltered contact list. It is replaced as a whole, never edited in place, and SearchAsync
    /// captures the reference it sees when it starts.
    /// </summary>
    private List<PhoneBook> lstPhoneBook = new List<PayamakDAL.Business.PhoneBook>();

    /// <summary>
    /// Exceptions from InitializeComponent are logged and swallowed, so a failure leaves the
    /// control partly built rather than throwing to the caller.
    /// </summary>
    public UCPhoneBook_Main()
    {
        try
        {
            InitializeComponent();
        }
        catch (Exception c)
        {
            Log.Error(c, "");
        }
    }

    private void ExpandablePanel2_SizeChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Opens the add dialog modally. On OK it marks the data expired and reloads on the thread
    /// pool; the task is not awaited, so errors surface only in LoadDataAsync's own logging.
    /// </summary>
    private void BtnAddUser_tel_Click(object sender, EventArgs e)
    {
        try
        {
            DGrid.Focus();
            Forms.FRMPhoneBook.FRMPhoneBook frm = new Forms.FRMPhoneBook.FRMPhoneBook(ContextGuid);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                PhoneBook.PhoneBookDataExpired = true;

                Task.Run(() => { return LoadDataAsync(); });
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// ISSimCardSelect receives the ComboBoxEx1 index; 1, the second item, empties the list instead
    /// of fetching. Callers run this through Task.Run, which is why every control access goes
    /// through OnUi or BeginInvoke.
    /// </summary>
    public async Task LoadDataAsync(int ISSimCardSelect = 0)
    {
        try
        {

            System.Drawing.Font font = await PayamakSettings.Font.GetFontProgramAsync(default);

            OnUi(() => DGrid.Font = font);

            if (ISSimCardSelect != 1)
            {

                // Groups are fetched only while UcGroup1 is empty, fire-and-forget with a 60000 ms
                // timeout token.
                if (OnUi(() => UcGroup1.ItemCount <= 0))
                {
                    var token = new CancellationTokenSource(60000).Token;
                    Task.Run(() => UcGroup1.LoadDataAsync(token));
                }

                PhoneBook.PhoneBookDataExpired = true;

                // Cancelling the previous source lets a newer load abandon an older GetAll still
                // in flight.
                tokenSource?.Cancel();
                tokenSource = new CancellationTokenSource();

                var lst = await PhoneBook.GetAll(tokenSource.Token);

                // On error the old lstPhoneBook stays and no search runs, so the grid keeps
                // showing the previous data.
                if (lst.HasError)
                {
                    return;
                }

                lstPhoneBook = lst.value;
            }
            else
            {
                lstPhoneBook = new List<PayamakDAL.Business.PhoneBook>();


            }
            // Re-runs the current filter over the new list so the grid reflects both the reload
            // and SearchString.
            SearchToken?.Cancel();
            SearchToken = new CancellationTokenSource(60000);
            var token2 = SearchToken.Token;
            await SearchAsync(SearchString, token2);
        }

        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Invoke is synchronous, so a background caller blocks until the UI thread has evaluated func
    /// and then gets its result.
    /// </summary>
    private T OnUi<T>(Func<T> func)
    {
        return InvokeRequired ? (T)Invoke(func) : func();
    }

    /// <summary>
    /// Soft delete: each checked row's record is fetched by id, its St set to false and saved, one
    /// row at a time since each await finishes before the next row. It relies on every DGCheck cell
    /// holding a value, which RefreshLables sets to false after each bind.
    /// </summary>
    private async void BTNDelete_Click(object sender, EventArgs e)
    {
       
        try
        {
            if (DGrid.RowCount == 0)
            {
                return;
            }

            DGrid.Focus();

            if (MessageBox.Show("مایل به حذف مخاطب یا مخاطبین انتخاب شده هستید ؟", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.No)
            {
                return;
            }

            for (int index = 0, loopTo = DGrid.Rows.Count - 1; index <= loopTo; index++)
            {
                if (bool.Parse(DGrid[DGCheck.Index, index].Value.ToString()))
                {
                    // Ids are read from the hidden DGID column and parsed as int.
                    var phoneBook = await PhoneBook.GetAsync(int.Parse(DGrid[DGID.Index, index].Value.ToString()));
                    phoneBook.St = false;
                    await phoneBook.SaveAsync(default);
                }
            }

            Task.Run(() => LoadDataAsync());

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }

    }


    /// <summary>
    /// Edits the binding source's current row, not the checked rows. A null selection or an Id of 0
    /// or less maps to -1 or below and returns.
    /// </summary>
    private void BTNEdite_Click(object sender, EventArgs e)
    {
        try
        {
            DGrid.Focus();

            PhoneBook selectedPhoneBook = SelectedPhoneBook;

            if ((selectedPhoneBook?.Id??-1) <= 0)
            {
                return;
            }

            Forms.FRMPhoneBook.FRMPhoneBook frm = new Forms.FRMPhoneBook.FRMPhoneBook(ContextGuid,selectedPhoneBook.Id);
            if (frm.ShowDialog() == DialogResult.OK)
            {

                Task.Run(() => LoadDataAsync());
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Returns BindingSource.Current cast to PhoneBook; a failed cast is logged and yields null.
    /// </summary>
    public PhoneBook SelectedPhoneBook
    {
        get
        {
            try
            {
                return PhoneBookBindingSource.DataSource == null ? null : (PhoneBook)PhoneBookBindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
    }


    /// <summary>
    /// The guard checks the current row, but the work is done on every checked row. For each row,
    /// Mob1, Mob2 and Mob3 are parsed to long and saved when NewBlackList.STMob returns true. A
    /// non-numeric mobile throws and stops the remaining rows. The reload after the dialog runs
    /// even when the answer was No.
    /// </summary>
    private async void BTNBlackList_Click(object sender, EventArgs e)
    {
        try
        {
            DGrid.Focus();

            if ((SelectedPhoneBook?.Id ?? -1) <= 0)
            {
                return;
            }

            if (MessageBox.Show("مایل به ثبت مخاطب انتخاب شده در لیست سیاه هستید ؟", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.Yes)
            {
                for (int index = 0, loopTo = DGrid.RowCount - 1; index <= loopTo; index++)
                {
                    if (bool.Parse(DGrid[DGCheck.Index, index].Value.ToString()))
                    {
                        var phoneBook = await PhoneBook.GetAsync(int.Parse(DGrid[DGID.Index, index].Value.ToString()));

                        string Mob1 = phoneBook.Mob1;
                        string Mob2 = phoneBook.Mob2;
                        string Mob3 = phoneBook.Mob3;
                        if (!string.IsNullOrEmpty(Mob1) && NewBlackList.STMob(long.Parse(Mob1)))
                        {
                            NewBlackList.Save(long.Parse(Mob1));
                        }

                        if (!string.IsNullOrEmpty(Mob2) && NewBlackList.STMob(long.Parse(Mob2)))
                        {
                            NewBlackList.Save(long.Parse(Mob2));
                        }

                        if (!string.IsNullOrEmpty(Mob3) && NewBlackList.STMob(long.Parse(Mob3)))
                        {
                            NewBlackList.Save(long.Parse(Mob3));
                        }
                    }
                }
            }

            Task.Run(() => LoadDataAsync());

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// The grid's EditMode is EditProgrammatically, so a click cannot tick the checkbox; this
    /// handler flips it in code and recounts.
    /// </summary>
    private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if (DGrid.RowCount == 0)
            {
                return;
            }

            if (DGrid.CurrentCell.ColumnIndex != DGCheck.Index)
            {
                return;
            }

            DGrid[DGCheck.Index, DGrid.CurrentRow.Index].Value = !bool.Parse(DGrid[DGCheck.Index, DGrid.CurrentRow.Index].Value.ToString());

            RefreshLables();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void CMASelectAll_Click(object sender, EventArgs e)
    {
    }

    private void CMASelectNone_Click(object sender, EventArgs e)
    {
    }

    private void CMASelectReverce_Click(object sender, EventArgs e)
    {
    }


    private void DGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if (!(Enabled & Visible))
            {
                return;
            }

            if (!Visible)
            {
                return;
            }

            if (DGrid.RowCount == 0)
            {
                return;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }


    /// <summary>
    /// Passed to every dialog this control opens.
    /// </summary>
    public string ContextGuid { get; set; }

    /// <summary>
    /// Highlights the box and selects its text so the next keystroke replaces the old query.
    /// </summary>
    private void TXTSearch_GotFocus(object sender, EventArgs e)
    {
        try
        {
            TXTSearch.BackColor = Color.Yellow;
            TXTSearch.SelectAll();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }


    private void TXTSearch_LostFocus(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// The text is copied to a local before Task.Run, so the search uses the value at this
    /// keystroke even if more typing follows.
    /// </summary>
    private void TXTSearch_TextChanged(object sender, EventArgs e)
    {
        try
        {
            var Text = TXTSearch.Text;
            SearchString = Text;
            SearchToken?.Cancel();
            SearchToken = new CancellationTokenSource(60000);
            var token = SearchToken.Token;
            Task.Run(async () => await SearchAsync(Text, token));

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Replaces the group filter with the currently checked groups, then re-runs the search with
    /// the current box text.
    /// </summary>
    private void UcGroup1_CheckChanged()
    {
        try
        {
            _GroupFilter = new List<string>();
            _GroupFilter = UcGroup1.Checked_Groups;

            SearchString = TXTSearch.Text;
            SearchToken?.Cancel();
            SearchToken = new CancellationTokenSource(60000);
            var token = SearchToken.Token;
            Task.Run(async () => await SearchAsync(SearchString, token));

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }

    }

    /// <summary>
    /// The 500 ms delay debounces typing. Typing "abc" quickly starts three searches; the first two
    /// are cancelled during their delay, so only the last one filters. The Where chain is lazy and
    /// is evaluated by ToSortableBindingList on the UI thread.
    /// </summary>
    private async Task SearchAsync(string Text, CancellationToken token)
    {
        IEnumerable<PhoneBook> lstTempBook = lstPhoneBook;
        try
        {
            await Task.Delay(500);

            if (token.IsCancellationRequested) return;

            if (_GroupFilter.Any())
            {
                if (token.IsCancellationRequested) return;

                var groupIds = _GroupFilter.Select(item => int.Parse(item)).ToList();
                // Keeps a contact when its GroupId equals any checked group id.
                lstTempBook = lstTempBook.Where(p => groupIds.Any(id => p.GroupId == id));
            }

            if (!string.IsNullOrEmpty(Text))
            {
                // Each separated word must match (AND). For "Ali 12", a contact needs "Ali" in one
                // of FullName, Family, Mob1 or Mob2 and "12" in one of them; Contains is
                // case-sensitive. Since C# 5 the foreach variable is fresh per iteration, so each
                // lazy Where keeps its own word.
                foreach (var txt in PacketParser.Text.SplitString(Text, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                {
                    lstTempBook = lstTempBook.Where(p =>
                        (p.FullName.Contains(txt)) || (p.Family.Contains(txt)) || (p.Mob1.Contains(txt)) ||
                        (p.Mob2.Contains(txt)));
                }
            }

            if (token.IsCancellationRequested || token.IsCancellationRequested)
            {
                return;
            }

            // Posts to the UI thread without waiting. The token is checked again there because a
            // newer search may have started in the meantime.
            this.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (token.IsCancellationRequested || token.IsCancellationRequested)
                    {
                        return;
                    }

                    // Rebinding builds new rows, so the unbound DGCheck cells start empty;
                    // RefreshLables then sets them to false.
                    PhoneBookBindingSource.DataSource = lstTempBook.ToSortableBindingList();
                    RefreshLables();

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// The visibility of BTNSelect is itself the mode flag; turning it on also brings the button to
    /// the front.
    /// </summary>
    public bool SelectMode
    {
        get
        {
            try
            {
                return BTNSelect.Visible;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        set
        {
            try
            {
                BTNSelect.Visible = value;
                if (value)
                {
                    BTNSelect.BringToFront();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }

    /// <summary>
    /// Filled by GetMobiles and read through Mobiles.
    /// </summary>
    private string _Mobiles;

    public string Mobiles
    {
        get
        {
            try
            {
                return _Mobiles;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return "";
            }
        }
    }

    private void BTNSelect_Click(object sender, EventArgs e)
    {
        try
        {
            GetMobiles();
            if (!string.IsNullOrEmpty(Mobiles))
            {
                SelectionFinished?.Invoke();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Joins the Mob1 cell of each checked row with a trailing ';'. Two checked rows holding "A"
    /// and "B" give "A;B;". A checked row with an empty Mob1 still adds ";", which makes Mobiles
    /// non-empty.
    /// </summary>
    private void GetMobiles()
    {
        try
        {
            _Mobiles = "";

            for (var i = 0; i <= DGrid.RowCount - 1; i++)
            {
                if (DGrid[DGCheck.Index, i].Value != null && bool.Parse(DGrid[DGCheck.Index, i].Value.ToString()))
                {
                    _Mobiles += DGrid[Mob1.Index, i].Value + ";";
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void AddToMobList(int i)
    {
    }

    private void AddToMobList(string Mob)
    {
    }

    /// <summary>
    /// Hides the control before raising Exit_Click, so the handler sees it already hidden.
    /// </summary>
    private void BTNExit_Click(object sender, EventArgs e)
    {
        try
        {
            Hide();
            Visible = false;
            Exit_Click?.Invoke();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// If the double click landed on DGCheck, the current cell moves to the same row's FullName
    /// cell before recounting.
    /// </summary>
    private void DGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if (DGrid.RowCount == 0)
            {
                return;
            }

            if (DGrid.CurrentCell.ColumnIndex == DGCheck.Index)
            {
                DGrid.CurrentCell = DGrid[DGFullName.Index, DGrid.CurrentRow.Index];
            }

            RefreshLables();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }

    }

    /// <summary>
    /// Counts checked rows for LBLSelected and writes false into any empty DGCheck cell; later
    /// bool.Parse calls depend on that. LBLTotal shows the row count after filtering.
    /// </summary>
    private void RefreshLables()
    {
        try
        {
            int cnt = 0;
            if (DGrid.RowCount > 0)
            {
                {
                    var withBlock = DGrid;
                    for (var i = 0; i <= withBlock.RowCount - 1; i++)
                    {
                        if (withBlock[DGCheck.Index, i].Value != null)
                        {
                            if (bool.Parse(DGrid[DGCheck.Index, i].Value.ToString()))
                            {
                                cnt += 1;
                            }
                        }
                        else
                        {
                            withBlock[DGCheck.Index, i].Value = false;
                        }
                    }
                }
            }

            LBLTotal.Text = DGrid.RowCount.ToString();
            LBLSelected.Text = cnt.ToString();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }


    /// <summary>
    /// Moves focus to UcGroup1's name box; the method returns either way.
    /// </summary>
    public void Search_Press(char keyChar)
    {
        try
        {

            if (UcGroup1.TXTName.Focus())
            {
                return;
            }

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Insert, UpdateSelectedItem and Delete go through PerformClick, so keyboard commands share
    /// the button handlers and their guards.
    /// </summary>
    public void Insert()
    {
        try
        {
            BTNAdd.PerformClick();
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
            BTNEdite.PerformClick();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }

    }

    public void Delete()
    {
        try
        {
            BTNDelete.PerformClick();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// The index is captured in a local and passed to LoadDataAsync as ISSimCardSelect; index 1
    /// clears the list.
    /// </summary>
    private void ComboBoxEx1_SelectedIndexChanged(object sender, EventArgs e)
    {
        int i;
        try
        {
            i = ComboBoxEx1.SelectedIndex;
            Task.Run(() => LoadDataAsync(i));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Bulk add: on OK the data is marked expired and reloaded, the same way as a single add.
    /// </summary>
    private void BTNAdd_List_Click(object sender, EventArgs e)
    {
        try
        {
            Forms.FRMPhoneBook.FRMPhoneBook_AddList frm = new Forms.FRMPhoneBook.FRMPhoneBook_AddList(ContextGuid);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                PhoneBook.PhoneBookDataExpired = true;
                Task.Run(() => LoadDataAsync());
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }

    }



    /// <summary>
    /// اصلی
    /// </summary>
    private CancellationTokenSource tokenSource= new CancellationTokenSource();
    /// <summary>
    /// جستجو
    /// </summary>
    private CancellationTokenSource SearchToken = new CancellationTokenSource();

    /// <summary>
    /// Loads the program font before opening the Excel import dialog. Its result is ignored and no
    /// reload follows here.
    /// </summary>
    private async void Btn_Excel_Click(object sender, EventArgs e)
    {
        try
        {
            var font = await PayamakSettings.Font.GetFontProgramAsync(default);

            var frm = new Forms.FRMPhoneBook.FRMPhoneBook_AddExcel(ContextGuid, font);
            frm.ShowDialog(this);

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }

    }

    /// <summary>
    /// A deleted group triggers a full reload of contacts and the search.
    /// </summary>
    private void UcGroup1_Delete()
    {
        try
        {
            Task.Run(() => LoadDataAsync());
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Enter or Down moves focus to the grid. Escape first clears the text; a second Escape on an
    /// empty box moves focus to the grid.
    /// </summary>
    private void TXTSearch_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if ((e.KeyCode == Keys.Return) | (e.KeyCode == Keys.Down))
            {
                DGrid.Focus();
            }
            else if ((TXTSearch.Text != "") & (e.KeyCode == Keys.Escape))
            {
                TXTSearch.Text = "";
            }
            else if ((TXTSearch.Text == "") & (e.KeyCode == Keys.Escape))
            {
                DGrid.Focus();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
}
