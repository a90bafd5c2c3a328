/*
 * Shows the occasion-calendar entries in a grid sorted by Ordinal and lets the user add, edit,
 * delete and reorder them, changing the list given to the constructor in place. After each change
 * to ListData, LoadData runs. It cancels any pending rebind, remembers the current row, and starts
 * SetDataAsync on the thread pool. SetDataAsync waits for the window handle and then rebinds on
 * the UI thread with BeginInvoke. CurrentChanged on the binding source keeps Current in step with
 * the grid selection, and every edit, delete and reorder handler acts on Current.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings.ApllicationSettings;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Setting.OccasionCalendar;

public partial class frmListOccasionCalendar : AccountingBaseForm
{
    #region [- Parameter -]

    /// <summary>
    /// Set by the first Dispose call so that later calls return early. IsDisposed combines it with
    /// the base flag, and pending rebinds check it before touching controls.
    /// </summary>
    private bool _isDisposed;

    public bool IsDisposed => _isDisposed || base.IsDisposed;

    /// <summary>
    /// Each LoadData call cancels the previous source, so only the newest rebind takes effect.
    /// Dispose cancels it and releases it.
    /// </summary>
    private CancellationTokenSource? _setToken = null;

    /// <summary>
    /// Current when a reload was asked for, selected again after the rebind. The grid's own
    /// handling of Ctrl+Up or Ctrl+Down moves Current to a neighbour before the rebind runs.
    /// </summary>
    private OccasionCalendarModel? _selectAfterBind = null;

    #endregion

    #region [- Properties -]

    /// <summary>
    /// The list passed by the caller, or a new one that btnAdd_OnClick creates when it was null or
    /// empty. Edits, deletes and ordinal swaps change it in place.
    /// </summary>
    public List<OccasionCalendarModel>? ListData { get; private set; }

    /// <summary>
    /// The row under the grid cursor, set from bindOccasionCalender_CurrentChanged. It is null when
    /// nothing is selected.
    /// </summary>
    public OccasionCalendarModel? Current { get; private set; }

    #endregion

    #region [- Constructor -]

    /// <summary>
    /// Called from frmOccasionCalendar_FormClosed as well as through the usual form disposal path,
    /// so the guard below stops it from running twice.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed)
                return;
            _isDisposed = true;

            _setToken?.Cancel();
            _setToken?.Dispose();
            _setToken = null;

            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task SetDataAsync(CancellationToken token = default)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested)
                return;

            // The first call comes from the constructor, possibly before the handle exists.
            // BeginInvoke needs a handle, so this polls every 100 ms until one exists or the form
            // is disposed.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
            }

            if (IsDisposed || token.IsCancellationRequested)
                return;
            BeginInvoke(new Action(() =>
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                try
                {
                    var selected = _selectAfterBind;
                    // Binds a new sorted copy, so the displayed order follows Ordinal and not the
                    // position in ListData. A null ListData binds null.
                    bindOccasionCalender.DataSource = ListData?.OrderBy(q => q.Ordinal).ToSortableBindingList(token);
                    // IndexOf finds the same model object in the new list. It returns -1 when the
                    // row was deleted, and then the position is left where the rebind put it.
                    var index = selected is null ? -1 : bindOccasionCalender.IndexOf(selected);
                    if (index >= 0)
                        bindOccasionCalender.Position = index;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }

                return;
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private void LoadData()
    {
        try
        {
            _setToken?.Cancel();
            // A 60000 ms timeout, so a rebind that has not run within a minute is dropped.
            _setToken = new CancellationTokenSource(60000);
            var token = _setToken.Token;
            // Captured here, before the task runs, so the row to reselect is the one the user
            // acted on.
            _selectAfterBind = Current;
            Task.Run(() => SetDataAsync(token));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    public frmListOccasionCalendar(string contextGuid, List<OccasionCalendarModel>? list) : base(contextGuid)
    {
        try
        {
            InitializeComponent();

            DGrid.Initialize(APPSettings.Font, true);
            btnDelete.Init(Utilities.GetTranslate("حذف(Delete)"), APPSettings.RegularFont);
            btnEdit.Init(Utilities.GetTranslate("ویرایش(F7)"), APPSettings.RegularFont);
            btnAdd.Init(Utilities.GetTranslate("افزودن(Insert)"), APPSettings.RegularFont);

            ListData = list;

            // The first bind uses the default token, so LoadData cannot cancel it.
            Task.Run(() => SetDataAsync());
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    #endregion

    #region [- Control Event -]

    private void frmOccasionCalendar_FormClosed(object sender, FormClosedEventArgs e)
    {
        try
        {
            // The query is lazy and is checked again for each item. Example: ordinals {1,2,0,0}
            // give the first zero entry 3, and the second one then gets 4.
            var a = ListData?.Where(q => q.Ordinal == 0);
            if (a is not null && a.Any())
            {
                foreach (var model in a)
                {
                    // Each entry still at ordinal 0 is given one past the highest ordinal in the
                    // list, so it sorts after the ordered entries. This mutates the caller's list.
                    model.Ordinal = (short)(ListData.Max(q => q.Ordinal) + 1);
                }
            }
            Dispose(true);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void frmOccasionCalendar_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Insert:
                    btnAdd.PerformClick();
                    break;
                case Keys.Delete:
                    btnDelete.PerformClick();
                    break;
                // Enter opens the editor for Current, the same as double-clicking the grid.
                case Keys.Enter:
                case Keys.F7:
                    btnEdit.PerformClick();
                    break;
                case Keys.Escape:
                    btn_cancel.PerformClick();
                    break;
                case Keys.F5:
                    btnSabt.PerformClick();
                    break;
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async void btnAdd_OnClick(object sender, EventArgs e)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            try
            {
                // Example: the highest ordinal is 4, so the new entry gets 5. For an empty list
                // ord stays 0 and is raised to 1 below.
                var ord = 0;
                if (ListData is not null && ListData.Any())
                {
                    ord = ListData.Max(q => q.Ordinal) + 1;
                }
                else
                {
                    ListData = new List<OccasionCalendarModel>();
                }

                if (ord == 0)
                    ord = 1;
                // The new entry starts with Status set to true. It is not added to ListData here.
                var frm = new frmOccasionCalender(ContextGuid, new OccasionCalendarModel { Ordinal = (short)ord, Status = true }, ListData);
                await frm.ShowAsync(this);
                if (frm.DialogResult != DialogResult.OK)
                    return;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
            return;
        }
        finally
        {
            // The finally block also runs after the early return above, so the grid reloads even
            // when the dialog was cancelled, unless res reports an error.
            if (res.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(res, title: "پیغام سیستم");
            else
                LoadData();
        }
    }

    private void bindOccasionCalender_CurrentChanged(object sender, EventArgs e)
    {
        // The cast assumes the binding source only ever holds OccasionCalendarModel items.
        Current = (OccasionCalendarModel?)bindOccasionCalender.Current;
    }

    private async void btnEdit_OnClick(object sender, EventArgs e)
    {
        try
        {
            if (Current is null)
                return;
            var frm = new frmOccasionCalender(ContextGuid, Current, ListData);
            await frm.ShowAsync(this);
            if (frm.DialogResult != DialogResult.OK)
                return;
            LoadData();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void btnDelete_OnClick(object sender, EventArgs e)
    {
        try
        {
            if (Current is null)
                return;
            if (MessageBox.Show(Utilities.GetTranslate("آیا از حذف سطر مورد نظر اطمینان دارید؟"), Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;
            // The ordinals of the remaining rows are not renumbered, so a gap can appear.
            // Ctrl+arrow swaps need a neighbour at exactly one above or one below, so a gap stops
            // a row from moving past it.
            ListData!.Remove(Current);
            LoadData();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void DGrid_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // Ctrl+Down swaps Current with the entry one ordinal higher. Example: Current at 2 and
            // next at 3 leaves next at 2 and Current at 3. Nothing happens for the last entry, for
            // an ordinal below 1, or when no entry holds ordinal+1.
            if (e.KeyCode == Keys.Down && e.Control)
            {
                e.Handled = true;
                if (Current is null) return;;
                var ms = ListData?.Max(q => q.Ordinal);
                if (Current.Ordinal >= 1 && ms != Current.Ordinal)
                {
                    var next = ListData?.FirstOrDefault(q => q.Ordinal == Current.Ordinal + 1);
                    if (next is null) return;
                    next.Ordinal = Current.Ordinal;
                    Current.Ordinal++;
                    LoadData();
                }
            }
            else if (e.KeyCode == Keys.Up && e.Control)
            {
                e.Handled = true;
                if (Current is null) return;;
                var min = ListData?.Min(q => q.Ordinal);
                // The mirror of Ctrl+Down. Current must be above 1 and not the lowest ordinal, and
                // it trades places with the entry at ordinal-1.
                if (Current.Ordinal > 1 && min != Current.Ordinal)
                {
                    var previous = ListData?.FirstOrDefault(q => q.Ordinal == Current.Ordinal - 1);
                    if (previous is null) return;
                    previous.Ordinal = Current.Ordinal;
                    Current.Ordinal--;
                    LoadData();
                }
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void btn_cancel_OnClick(object sender, EventArgs e)
    {
        try
        {
            // Close raises FormClosed, which moves zero-ordinal entries to the end and disposes
            // the form.
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void btnSabt_OnClick(object sender, EventArgs e)
    {
        try
        {
            // Same closing path as cancel; the only difference is that the caller sees
            // DialogResult.OK.
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    #endregion
}
