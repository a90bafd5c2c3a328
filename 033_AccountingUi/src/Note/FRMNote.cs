/*
 * Edits one note object that is passed in and written back on save. The constructor sets the
 * window title, fills in the cashier and the due date where needed, and starts FillFormAsync on
 * the thread pool. FillFormAsync loads the cashier and note-group lists, waits for the window
 * handle, and then uses BeginInvoke to bind the lists and copy the note into the controls. When
 * that step ends it completes _loadDataTask, which FRMNote_Load awaits before it offers to create
 * a note group. The accept, print and delete buttons close the form with OK on success and show
 * the errors otherwise.
 */
using DevComponents.Editors;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Note;
using EntityCache.Business.Core;
using FormCustom;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = FormCustom.Utilities;

namespace AccountingUi.Note
{
    public partial class FRMNote : AccountingBaseForm
    {
        /// <summary>
        /// The note being edited. SaveAsync writes control values into it before saving, and the
        /// fill step reads it back into the controls.
        /// </summary>
        readonly NoteBusiness _cls;
        /// <summary>
        /// Each fill gets the token of the source current when it starts. Starting a new fill
        /// cancels and replaces the source, so an older fill that is still waiting for the handle
        /// stops.
        /// </summary>
        private CancellationTokenSource _loadDataToken = new CancellationTokenSource();
        /// <summary>
        /// Completed from the finally block of the UI-thread part of FillFormAsync. TrySetResult is
        /// used because a second fill, started from FRMNote_Load, reaches the same call, and that
        /// repeat call is ignored.
        /// </summary>
        readonly TaskCompletionSource<bool> _loadDataTask = new TaskCompletionSource<bool>();

        /// <summary>
        /// The entity passed to the constructor. SaveAsync uses it only when the note has no entity
        /// link of its own.
        /// </summary>
        Guid? _hGuid;
        HesabType? _hType;

        /// <summary>
        /// A non-null _dateM ticks the due-date box, which enables the date and time controls
        /// through ChbYad_CheckedChanged, and stores the date on the note. Without it DateYad shows
        /// today. The controls are filled later by FillFormAsync, not here.
        /// </summary>
        public FRMNote(string contextGuid, NoteBusiness _note, Guid? _tafsilGuid = null, HesabType? _tafsilType = null, DateTime? _dateM = null):base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _cls = _note;
                if (_cls.ChangeStatus==EntityChangeSt.New)
                {
                    Text = PacketParser.Utilities.GetTranslate("افــزودن یــادداشــت");
                    if (!_cls.CashierGuid.HasValue)
                        _cls.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                }
                else
                    Text = PacketParser.Utilities.GetTranslate("ویــرایــش یــادداشـــت");

                if (_dateM == null)
                    DateYad.Text = Calendar.MiladiToCalture(DateTime.Now);
                else
                {
                    ChbYad.Checked = true;
                    _cls.DateSarResidM = _dateM.Value;
                }

                // Appends to the existing title instead of replacing it, so an empty title becomes
                // just the translated word.
                if (_tafsilGuid != null && _tafsilGuid != Guid.Empty)
                    _cls.Title += PacketParser.Utilities.GetTranslate("یادداشت");
                _hGuid = _tafsilGuid;
                _hType = _tafsilType;
                TxtTitle.Focus();

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                // Runs on the thread pool, so the constructor returns before any list is loaded or
                // any control is filled from the note.
                _ = Task.Run(() => FillFormAsync(_loadDataToken.Token));
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        /// <summary>
        /// Replaces the three designer ComboItems with display strings. SelectedIndex is cast to
        /// and from NotePirority, so each item's position is the value that gets stored.
        /// </summary>
        void LoadPiriority()
        {
            try
            {
                CmbPriority.Items.Clear();
                CmbPriority.Items.Add(NotePirority.Zarori.GetDisplay());
                CmbPriority.Items.Add(NotePirority.Mohem.GetDisplay());
                CmbPriority.Items.Add(NotePirority.Mamoli.GetDisplay());
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        /// <summary>
        /// Fetches both lists off the UI thread. If the form is disposed or the token is cancelled
        /// while the handle is still missing, it returns without touching any control.
        /// </summary>
        private async Task FillFormAsync(CancellationToken token = default)
        {
            try
            {
                var cashierList = await CashierBusiness
                    .GetAllAsync(ContextGuid, true);

                var groupList = await NoteGroupBusiness
                    .GetAllAsync(ContextGuid);

                // BeginInvoke needs a window handle, and this runs from the constructor before the
                // form is shown, so it polls every 100 ms. The token and disposal are only checked
                // inside this loop.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                //Call Async
                BeginInvoke(new Action(() =>
                {
                    // Runs on the UI thread after BeginInvoke queues it. FillFormAsync itself has
                    // already returned by then.
                    try
                    {
                        //Start InvokeRequired ----------------------------------------------
                        CashierBingingSource.DataSource = cashierList?.ToSortableBindingList(token);
                        noteGroupBindingSource.DataSource = groupList?.ToSortableBindingList(token);

                        LoadPiriority();
                        // The default selection is overwritten two lines down by the note's stored
                        // priority.
                        CmbPriority.SelectedIndex = 0;

                        TxtTitle.Text = _cls.Title;
                        TxtMain.Text = _cls.Text;
                        CmbPriority.SelectedIndex = (int)_cls.Pirority;
                        // An empty GroupGuid leaves whatever item the binding selected first.
                        if (_cls.GroupGuid != Guid.Empty)
                            cmbgroup.SelectedValue = _cls.GroupGuid;
                        // Only an exact empty string skips this block. In that case the due-date
                        // controls keep the values the constructor gave them.
                        if (_cls.DateSarResidSh != "")
                        {
                            ChbYad.Checked = true;
                            DateYad.Text = _cls.DateSarResidSh;
                            // Falls back to 0 when no due date is stored, for example 00:00.
                            Hour.Value = _cls.DateSarResidM?.Hour ?? 0;
                            Min.Value = _cls.DateSarResidM?.Minute ?? 0;
                        }
                        // Uses the note's own cashier, or the current cashier when it has none.
                        if ((_cls?.CashierGuid ?? Guid.Empty) != Guid.Empty)
                            cmbNameUser.SelectedValue = _cls.CashierGuid;
                        else
                            cmbNameUser.SelectedValue = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                    }
                    catch(Exception ex)
                    { Log.Error(ex, ""); }
                    finally
                    {
                        // Set whether or not binding throws. If FillFormAsync returns early or
                        // throws before BeginInvoke, this is never reached and FRMNote_Load keeps
                        // waiting.
                        _loadDataTask.TrySetResult(true);
                    }
                    //End InvokeRequired----------------------------------------------
                }));
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        /// <summary>
        /// Set as soon as Dispose starts, so the polling loop in FillFormAsync sees the form as
        /// disposed right away.
        /// </summary>
        bool _isDisposed = false;

        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// The flag makes any repeated call return at once. FRMNote_FormClosed calls this directly,
        /// and a later disposal of the form can reach it again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        /// <summary>
        /// Copies every control into _cls before the title check, so a failed check still leaves
        /// the note changed. With the box ticked, a date of 2024-02-04 with Hour 9 and Min 5 builds
        /// "2024/2/4 9:5", which DateTime.Parse reads under the current culture as 09:05. DateM
        /// gets today's date with the same time.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> SaveAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (_cls.Guid == Guid.Empty)
                {
                    _cls.Guid = Guid.NewGuid();
                    _cls.Modified = DateTime.Now;
                }
                _cls.Title = TxtTitle.Text.FixString().Trim();
                _cls.Text = TxtMain.Text.FixString().Trim();
                // Unboxing a null SelectedValue, when no group is selected, throws. The catch
                // below turns that into an error in res.
                _cls.GroupGuid = (Guid)cmbgroup.SelectedValue;
                // An existing entity link is kept; only an empty one is taken from the constructor
                // arguments.
                if (_cls.EntityGuid == null || _cls.EntityGuid == Guid.Empty)
                    _cls.EntityGuid = _hGuid;
                // Assigns only when EntityType is null, converting the HesabType through a
                // nullable cast.
                _cls.EntityType ??= (Document?)_hType;
                if (ChbYad.Checked)
                {

                    _cls.DateSarResidM = DateTime.Parse(string.Format("{0}/{1}/{2} {3}:{4}", DateYad.MiladiDate.Year, DateYad.MiladiDate.Month, DateYad.MiladiDate.Day, Hour.Value, Min.Value));
                    _cls.DateM = DateTime.Parse(string.Format("{0}/{1}/{2} {3}:{4}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, Hour.Value, Min.Value));
                }
                else
                {
                    // With the box unticked, the date controls are ignored and both dates get the
                    // current time.
                    _cls.DateM = DateTime.Now;
                    _cls.DateSarResidM = DateTime.Now;
                }
                // Every save resets the note to UnRead, including edits.
                _cls.Status = NoteStatus.UnRead;
                // The list position becomes the stored enum value; see LoadPiriority.
                _cls.Pirority = (NotePirority)CmbPriority.SelectedIndex;
                _cls.CashierGuid = (Guid)cmbNameUser.SelectedValue;

                // Tests the raw text, so a title of only spaces passes and is stored as an empty
                // string after Trim.
                if (string.IsNullOrEmpty(TxtTitle.Text))
                {
                    res.AddError(PacketParser.Utilities.GetTranslate("لطفا عنوان یادداشت را وارد نمایید"));
                    TxtTitle.Focus();
                    return res;
                }
                // The save's result is merged into res, so its errors reach the caller.
                res.AddReturnedValue(await _cls.SaveAsync(system, true));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        #region Events

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        /// <summary>
        /// Enables or disables the date, hour and minute controls together, to match the box.
        /// </summary>
        private void ChbYad_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (ChbYad.Checked)
                {
                    DateYad.Enabled = true;
                    Min.Enabled = true;
                    Hour.Enabled = true;
                }
                else
                {
                    DateYad.Enabled = false;
                    Min.Enabled = false;
                    Hour.Enabled = false;
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        /// <summary>
        /// If the button is disabled or hidden, nothing is saved, res has no error, and the form
        /// still closes with OK.
        /// </summary>
        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (BtnAccept.Enabled && BtnAccept.Visible)
                {
                    res.AddReturnedValue(await SaveAsync());
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // On error the message is shown and the form stays open for correction.
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// The designer sets KeyPreview, so these keys reach the form before the focused control.
        /// </summary>
        private void FRMNote_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        e.Handled = true;
                        // Enter is replaced by a Tab, which moves focus to the next control.
                        System.Windows.Forms.SendKeys.Send("{Tab}");
                        break;
                    case Keys.F5:
                        e.Handled = true;
                        // PerformClick sends F5 through BtnAccept_Click, including its Enabled and
                        // Visible check.
                        BtnAccept.PerformClick();
                        break;
                    case Keys.Escape:
                        e.Handled = true;
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        /// <summary>
        /// The focus handlers below turn the control yellow on Enter and white on Leave. This one
        /// casts the sender, DateYad, to TextBox.
        /// </summary>
        private void Date_Enter(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = System.Drawing.Color.Yellow;
        }

        private void Date_Leave(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = System.Drawing.Color.White;
        }

        private void CmbPriority_Leave(object sender, EventArgs e)
        {
            ((ComboBox)sender).BackColor = System.Drawing.Color.White;
        }

        private void CmbPriority_Enter(object sender, EventArgs e)
        {
            ((ComboBox)sender).BackColor = System.Drawing.Color.Yellow;
        }

        private void TxtTitle_Enter(object sender, EventArgs e)
        {
            TxtTitle.BackColor = System.Drawing.Color.Yellow;
        }

        private void TxtTitle_Leave(object sender, EventArgs e)
        {
            TxtTitle.BackColor = System.Drawing.Color.White;
        }

        private void TxtMain_Enter(object sender, EventArgs e)
        {
            TxtMain.BackColor = System.Drawing.Color.Yellow;
            // A position past any text length puts the caret after the existing text.
            TxtMain.SelectionStart = 9999999;
        }

        private void TxtMain_Leave(object sender, EventArgs e)
        {
            TxtMain.BackColor = System.Drawing.Color.White;
        }

        private void Hour_Enter(object sender, EventArgs e)
        {
            // Selects the first two characters, so typing replaces the current hour.
            Hour.Select(0, 2);
            Hour.BackColor = System.Drawing.Color.Yellow;
        }

        private void Hour_Leave(object sender, EventArgs e)
        {
            Hour.BackColor = System.Drawing.Color.White;
        }

        private void Min_Enter(object sender, EventArgs e)
        {
            // Same as Hour_Enter, for the minute.
            Min.Select(0, 2);
            Min.BackColor = System.Drawing.Color.Yellow;
        }

        private void Min_Leave(object sender, EventArgs e)
        {
            Min.BackColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// Deletes by setting the status to Deleted, not by removing the row. For an unsaved note,
        /// with an empty Guid, no prompt appears, declined stays false, and the form closes with
        /// OK.
        /// </summary>
        private async void BTNDelete_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var declined = false;
            try
            {
                // Deletion is offered only for a note that has been saved, and the confirmation
                // defaults to No. Answering No keeps the form open.
                if (_cls.Guid != Guid.Empty && System.Windows.Forms.MessageBox.Show(PacketParser.Utilities.GetTranslate("مایل به حذف یادداشت جاری هستید ؟."), PacketParser.Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                {
                    res.AddReturnedValue(await NoteBusiness
                        .ChangeStatusAsync(ContextGuid, system, _cls.Guid, NoteStatus.Deleted, true));
                }
                else if (_cls.Guid != Guid.Empty)
                    declined = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else if (!declined)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Waits for the first fill so noteGroupBindingSource.Count is real. With no groups, it
        /// opens the group dialog, and if that returns OK it refills the form so the new group
        /// appears.
        /// </summary>
        private async void FRMNote_Load(object sender, EventArgs e)
        {
            try
            {
                await this._loadDataTask.Task;
                if (noteGroupBindingSource.Count > 0) return;
                frmNoteGroup frm = new frmNoteGroup(ContextGuid, new NoteGroupBusiness(ContextGuid));
                Utilities.CheckVisibility(this, nameof(FRMNote_Load)); ;
                if (frm.ShowDialog(this) != DialogResult.OK) return;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                // The token is copied to a local so the lambda keeps this fill's token even if
                // _loadDataToken is replaced later.
                var token = _loadDataToken.Token;
                _ = Task.Run(() => FillFormAsync(token));
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        #endregion

        private void FRMNote_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Goes through the guarded Dispose above.
            Dispose(true);
        }

        /// <summary>
        /// Saves first and stops if the save fails; the finally block then shows the error. The
        /// preview choice and printer type come from the current cashier's settings, and SanadGuid
        /// points the report at the saved note. After a preview or a print the form closes with OK.
        /// </summary>
        private async void btnPrint_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await SaveAsync());
                if (res.HasError) return;
                var C = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                bool preview = C.Settings.Print.ShowPreview;
                ENPrintType papperType = C.Settings.Print.PrinterType;
                var rptFactory = await PrintV6.ReportGenerator
                        .GetFactoryAsync(ContextGuid, PacketParser.Entities.StiType.Note, papperType);
                rptFactory.SanadGuid = _cls.Guid;
                if (preview)
                {
                    await rptFactory.PrintPreviewAsync(this);
                    return;
                }
                await rptFactory.Print2PrinterAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }
    }
}
