/*
 * Shows one leave request for review and writes the reviewer's choices back into it. The
 * constructor stores the request and starts LoadDataAsync on a worker thread. That method waits
 * for the window handle and then fills the controls on the UI thread, setting _isLoaded when it
 * finishes. BtnAccept_Click copies the radio buttons, manager message and date/hour fields back
 * into Item, saves it, and closes with OK unless the save reports an error. Dispose cancels any
 * load still running.
 */
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BehComponents;
using EntityCache.Business.Attendance;
using TimeAttendanceDAL.Dal.DALNENORPerson;

namespace TimeAttendanceUI.AttPersonLeave
{
    public partial class frmAttPersonLeave : CacheBaseForm
    {
        /// <summary>
        /// Created in the constructor with a 60-second timeout and cancelled by Dispose, so a load
        /// still waiting for the handle or the person lookup stops on timeout or close.
        /// </summary>
        CancellationTokenSource _loadToken;
        /// <summary>
        /// Set at the start of Dispose so that a second call, for example from FormClosed and then
        /// from normal disposal, returns at once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Becomes true only after every control has been filled from Item; until then the save
        /// button does nothing, so unfilled radio defaults can't be written into Item.
        /// </summary>
        private bool _isLoaded;
        public AttPersonLeaveBusiness Item { get; private set; }

        /// <summary>
        /// Hides the base member and also reports true once this form's own Dispose has begun,
        /// before base.Dispose has run.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Order matters: mark disposed, cancel the load, then release components and the base
        /// form. Exceptions are logged, not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (this.IsDisposed)
                {
                    return;
                }

                this._isDisposed = true;

                this._loadToken?.Cancel();
                this._loadToken = null;

                this.components?.Dispose();

                base.Dispose(disposing);
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            { 
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle, and it exists only once the form is shown;
                // this polls every 100 ms until then, bounded by the 60-second token.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                // Control updates must run on the UI thread. BeginInvoke does not await the async
                // delegate, so its errors are caught by the inner try.
                this.BeginInvoke(new Func<Task>(async () =>
                {
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {

                        // If no name comes back, a message is shown and _isLoaded stays false,
                        // leaving the form read-only in effect.
                        var person = await Person.GetBypersonGuidAsync(ContextGuid, Item.PersonGuid, token);

                        var fullName = person?.FullName;
                        if (fullName == null)
                        {
                            MessageBox.Show("درخواست دهنده نامشخص است. لذا امکان بررسی وجود ندارد");
                            return;
                        }

                        this.Text = "ویرایش درخواست " + fullName;
                        dateRequestDate.Text = Item?.RequestDateSh;
                        // Shows the Shamsi date plus HH:mm; a time of 14:07:33 formats as
                        // "14:07:33", and Substring(0, 5) keeps "14:07".
                        dateModifiedDate.Text = (Item == null ? null : Calendar.MiladiToShamsi(Item.Modified)) + " " + Item?.Modified.TimeOfDay.ToString().Substring(0, 5);

                        // Daily requests show 00:00 in both hour boxes, so a save places both
                        // dates at midnight.
                        if (Item.Type == EnPersonLeaveType.Daily)
                        {
                            txtToHour.Text = "00:00";
                            txtFromHour.Text = "00:00";
                        }
                        else
                        {
                            txtFromHour.Text = Item?.DateFrom.TimeOfDay.ToString().Substring(0, 5);
                            txtToHour.Text = Item?.DateTo.TimeOfDay.ToString().Substring(0, 5);
                        }

                        dateToDate.Text = Item?.DateToSh;
                        dateFromDate.Text = Item?.DateFromSh;
                        txtReason.Text = Item?.Reason;
                        txtManagerMessage.Text = Item?.ManagerMessage;

                        // A type other than Hourly or Daily is shown as hourly, and unless the
                        // user changes it, the save writes Hourly back. Status falls back to
                        // Pending and kind to Estehghaghi in the same way.
                        switch (Item.Type)
                        {
                            case EnPersonLeaveType.Hourly:
                                rbnHourly.Checked = true; break;
                            case EnPersonLeaveType.Daily:
                                rbnDaily.Checked = true; break;
                            default:
                                rbnHourly.Checked = true; break;
                        }

                        switch (Item.LeaveStatus)
                        {
                            case EnPersonLeaveStatus.Pending: rbnPending.Checked = true; break;
                            case EnPersonLeaveStatus.Failed: rbnFailed.Checked = true; break;
                            case EnPersonLeaveStatus.Accepted: rbnAccepted.Checked = true; break;
                            case EnPersonLeaveStatus.Removed: rbtnRemoved.Checked = true; break;
                            default:
                                rbnPending.Checked = true; break;
                        }

                        switch (Item.Kind)
                        {
                            case EnPersonLeaveKind.Estehghaghi: rbnEstehghaghi.Checked = true; break;
                            case EnPersonLeaveKind.Estelaji: rbnEstelaji.Checked = true; break;
                            case EnPersonLeaveKind.BiHoghogh: rbnBiHoghogh.Checked = true; break;
                            case EnPersonLeaveKind.Mission: RbnMission.Checked = true; break;
                            case EnPersonLeaveKind.Tashvighi: RbnTashvighi.Checked = true; break;
                            default:
                                rbnEstehghaghi.Checked = true; break;
                        }

                        _isLoaded = true;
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

        public frmAttPersonLeave(string contextGuid, AttPersonLeaveBusiness item)
            : base(contextGuid, false)
        {
            // Checked before InitializeComponent, so a null item creates no controls.
            if (item == null)
                throw new NullReferenceException(nameof(item));

            try
            {
                InitializeComponent();
                this.Item = item;

                _loadToken?.Cancel();
                _loadToken = new CancellationTokenSource(60000);
                // The task is discarded; LoadDataAsync catches and logs its own exceptions.
                _ = Task.Run(() => LoadDataAsync(_loadToken.Token));
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmAttPersonLeave_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is set in InitializeComponent, so these keys reach the form even
                // while a child control has focus.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;
                    case Keys.F5:
                        BtnAccept.PerformClick();
                        break;
                }
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmAttPersonLeave_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes as soon as the form closes; the _isDisposed guard makes later dispose calls
            // return early.
            Dispose(true);
        }

        private void frmAttPersonLeave_Load(object sender, EventArgs e) { }

        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            if (!_isLoaded)
                return;

            var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

            try
            {
                // The status radios share one panel, so at most one branch applies. If none is
                // checked, the previous status is kept; the kind and type lines below follow the
                // same rule.
                if (rbnAccepted.Checked) Item.LeaveStatus = EnPersonLeaveStatus.Accepted;
                if (rbnFailed.Checked) Item.LeaveStatus = EnPersonLeaveStatus.Failed;
                if (rbnPending.Checked) Item.LeaveStatus = EnPersonLeaveStatus.Pending;
                if (rbtnRemoved.Checked) Item.LeaveStatus = EnPersonLeaveStatus.Removed;
                Item.ManagerMessage = txtManagerMessage.Text;
                Item.ManagerDate = DateTime.Now;
                Item.Modified = DateTime.Now;


                if (rbnEstehghaghi.Checked) Item.Kind = EnPersonLeaveKind.Estehghaghi;
                if (rbnEstelaji.Checked) Item.Kind = EnPersonLeaveKind.Estelaji;
                if (rbnBiHoghogh.Checked) Item.Kind = EnPersonLeaveKind.BiHoghogh;
                if (RbnMission.Checked) Item.Kind = EnPersonLeaveKind.Mission;
                if (RbnTashvighi.Checked) Item.Kind = EnPersonLeaveKind.Tashvighi;

                if (rbnHourly.Checked) Item.Type = EnPersonLeaveType.Hourly;
                if (rbnDaily.Checked) Item.Type = EnPersonLeaveType.Daily;

                Item.DateFrom = Utilities.CalendarToMiladi(dateFromDate.Text);

                // A failed parse leaves the value at TimeSpan.Zero, so unreadable hour text gives
                // midnight. "08:30" gives 510 minutes, so the date becomes 08:30 on that day.
                TimeSpan.TryParse(txtFromHour.Text, out TimeSpan fromTs);
                TimeSpan.TryParse(txtToHour.Text, out TimeSpan toTs);

                Item.DateFrom = Item.DateFrom.Date.AddMinutes(fromTs.TotalMinutes);
                Item.DateTo =   Utilities.CalendarToMiladi(dateToDate.Text).Date.AddMinutes(toTs.TotalMinutes);


                // Errors returned by the save and any exception caught below both go into res,
                // which decides what the finally block does.
                res.AddReturnedValue(await Item.SaveAsync(system, true));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                // On error the details are shown and the form stays open for correction. Otherwise
                // it closes with OK.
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
        /// This also runs when rbnHourly is unchecked by choosing rbnDaily, so the date boxes are
        /// enabled again for daily leave and disabled for hourly.
        /// </summary>
        private void rbnHourly_CheckedChanged(object sender, EventArgs e)
        {
            if (rbnHourly.Checked)
            {
                dateToDate.Enabled = false;
                dateFromDate.Enabled = false;
            }
            else
            {
                dateToDate.Enabled = true;
                dateFromDate.Enabled = true;
            }
        }
    }
}
