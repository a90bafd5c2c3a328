/*
 * A form for editing one floating shift detail record, kept in ClsShiftDet. The constructor starts
 * LoadDataAsync under a Waiter: it first binds the list of floating shift codings to the combo
 * box, then reloads the current coding and copies the record's days, dates and description into
 * the controls. Choosing a coding, from the combo box or from the list dialog, goes through
 * FillPanelTaradodAsync, which loads that coding and refreshes the labels. GetData copies the
 * controls back into ClsShiftDet, and three linked handlers keep the Friday options and the
 * holiday check box consistent.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static FormCustom.Utilities;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities.Attendance;
using PacketParser.Entities;
using static PacketParser.Entities.WebErrorLog;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORShift;

namespace TimeAttendanceUI.Salary.Shift
{
    public partial class FrmCrtShiftShenavar : FormCustom.BaseForm
    {
        #region Feilds

        /// <summary>
        /// Detail record edited by this form; loaded in InitPanelTaradodAsync, repointed by
        /// FillPanelTaradodAsync and filled from the controls by GetData.
        /// </summary>
        public ShiftDet ClsShiftDet;
        private readonly Font _font;

        /// <summary>
        /// Token for the initial load; Dispose cancels it, and every async step checks it before
        /// touching controls.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _searchToken;
        private string frm_Text = "شیفت شناور";

        private bool _isDisposed;

        #endregion

        #region Properties

        public bool WorkOnHaliday => ChbSTTatili.Checked;
        /// <summary>
        /// Combines the flag that Dispose sets first with the base state, so background
        /// continuations stop as soon as disposal starts, even while base.Dispose is still running.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        #endregion

        #region Events

        public FrmCrtShiftShenavar(string contextGuid, Font font) : base(contextGuid)
        {
            try
            {
                _font = font;
                InitializeComponent();

                ClsShiftDet = new ShiftDet(ContextGuid);

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                // LoadDataAsync starts here and runs on while the constructor continues, so the
                // description set below may be replaced by ClsShiftDet.Description once the panel
                // load reaches its UI update.
                _ = new Waiter("بارگذاری داده",this, LoadDataAsync(token));

                // The three Friday/holiday handlers are not wired in the designer; they are
                // attached only here and in EnableEvents.
                EnableEvents(true);

                TxtDesc.Text = "شیفت شناور";
                frm_Text = "[شیفت شناور]";
            }
            catch (Exception eX)
            {
                ErrorLogInstance.StartLog(eX, "");
            }
        }

        /// <summary>
        /// Order matters: the combo box is bound before the panel is filled. A cancellation ends
        /// the load silently, and other errors are only logged.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                await CmbShiftCodingTypes_load(token);
                await InitPanelTaradodAsync(token);
            }
            catch (OperationCanceledException) { }
            catch (Exception e){ Log.Error(e, "");}
        }

        private async Task InitPanelTaradodAsync(CancellationToken token = default)
        {
            try
            {
                // Reloads the coding for the record's current id so ShiftCodeing is filled before
                // the labels are built from it.
                await ClsShiftDet.SetShiftCodingIdAsync(ClsShiftDet.ShiftCodingId);

                var text_TaradodShenavar = Utilities.GetTranslate("[تردد شناور]");
                var text_StartTime = Utilities.GetTranslate("[مدت زمان حضور] : ");

                var coding = ClsShiftDet.ShiftCodeing;
                // With no coding loaded, the peak labels and the duration value keep their
                // designer text.
                if (coding != null)
                {
                    InitPeakLables(coding);
                }

                // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
                // exists and gives up if the form is disposed or the load is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                // Checked again after the loop, because the loop body is skipped when the handle
                // already exists.
                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // The queued delegate runs later on the UI thread, so the form may have
                        // been disposed or the token cancelled in the meantime.
                        if (IsDisposed || token.IsCancellationRequested) return;

                        groupPanelTaradod.Text = text_TaradodShenavar;
                        LblStartTime.Text = text_StartTime;

                        TxtDesc.Text = ClsShiftDet.Description;
                        ChbSat.Checked = ClsShiftDet.Sat;
                        ChbSun.Checked = ClsShiftDet.Sun;
                        ChbMon.Checked = ClsShiftDet.Mon;
                        ChbTue.Checked = ClsShiftDet.Tue;
                        ChbWed.Checked = ClsShiftDet.Wed;
                        ChbThr.Checked = ClsShiftDet.Tur;
                        // Dates are stored in Gregorian form and shown through
                        // Calendar.MiladiToCalture.
                        TXTStartDate.Text = Calendar.MiladiToCalture(ClsShiftDet.DateStartM);
                        TxtFinishM.Text = Calendar.MiladiToCalture(ClsShiftDet.DateFinishM);

                        if (coding != null)
                        {
                            // Shows the coding's H2 and M2 as two-digit hours and minutes; H2 = 8
                            // and M2 = 5 give "08 : 05".
                            LblValStartTime.Text = $"{coding.H2:00} : {coding.M2:00}";
                        }
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception e){Log.Error(e, "");}
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception e)
            {
                ErrorLogInstance.StartLog(e, "");
            }
        }

        private async Task CmbShiftCodingTypes_load(CancellationToken token = default)
        {
            try
            {
                // Fetches every coding of the floating type; the UI work waits for the window
                // handle, as in InitPanelTaradodAsync.
                var data = await ShiftCodeing.GetAllAsync(ContextGuid, TypeShiftEnumType.Shenavar, token);

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;

                        // Users without the ShiftAdvance right do not see the date and coding
                        // selection panel at all.
                        if (!TimeAttendanceDAL.Dal.User.UserAttendance.SelectedUser.AccessLevelMerg.Shift.ShiftAdvance)
                            groupPanelSelTaradod.Visible = false;

                        // Display and value members are set before DataSource so the binding uses
                        // them at once; the new DataSource can raise SelectedIndexChanged and so
                        // reach FillPanelTaradodAsync.
                        TxtSelectTaradod.DisplayMember = "NameShiftCodeing";
                        TxtSelectTaradod.ValueMember = "Id";
                        TxtSelectTaradod.DataSource = data.ToSortableBindingList();
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception e){Log.Error(e, "");}
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception e)
            {
                ErrorLogInstance.StartLog(e, "");
            }
        }

        /// <summary>
        /// Writes the controls back into ClsShiftDet and returns that same instance. If a step
        /// throws, the error is logged and the object comes back partly updated.
        /// </summary>
        public ShiftDet GetData()
        {
            try
            {
                ClsShiftDet.Sat = ChbSat.Checked;
                ClsShiftDet.Sun = ChbSun.Checked;
                ClsShiftDet.Mon = ChbMon.Checked;
                ClsShiftDet.Tue = ChbTue.Checked;
                ClsShiftDet.Wed = ChbWed.Checked;
                ClsShiftDet.Tur = ChbThr.Checked;

                // Fri is set true for the first and third Friday options, where attendance counts
                // or is required. With the "optional and not counted" option Fri stays false.
                ClsShiftDet.Fri = false;
                if (RbOptionalKarkerd.Checked || RbMustWork.Checked)
                    ClsShiftDet.Fri = true;

                ClsShiftDet.Description = TxtDesc.Text.FixString();
                // The start is cut to midnight and the finish pushed to the last second of its
                // day: a finish of 2021-12-11 is stored as 2021-12-11 23:59:59.
                ClsShiftDet.DateStartM = TXTStartDate.MiladiDate.Date;
                ClsShiftDet.DateFinishM = TxtFinishM.MiladiDate.Date.AddDays(1).AddSeconds(-1);
            }
            catch (Exception ex) { ErrorLogInstance.StartLog(ex, ""); }

            return ClsShiftDet;
        }

        private void FRMCrtShiftShenavar_Load(object sender, EventArgs e)
        {
            try
            {
                // frm_Text was set to a bracketed key in the constructor; it is translated here
                // and becomes the window title.
                frm_Text = Utilities.GetTranslate(frm_Text);
                Text = frm_Text;
                TXTStartDate.Focus();
            }
            catch (Exception ex) { ErrorLogInstance.StartLog(ex, ""); }
        }

        private void FRMCrtShiftShenavar_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        e.Handled = true;
                        // Enter moves focus to the next tab stop, going into nested containers and
                        // wrapping past the last control.
                        SelectNextControl(ActiveControl, true, true, true, true);
                        break;

                    case Keys.Escape:
                        e.Handled = true;
                        // Escape closes the form with Cancel, so the caller can tell it from an
                        // accepted edit.
                        this.DialogResult = DialogResult.Cancel;
                        Close();
                        break;

                    // F12 is taken by the switch but does nothing.
                    case Keys.F12:
                        break;
                }
            }
            catch (Exception ex) { ErrorLogInstance.StartLog(ex, ""); }
        }

        private void TxtDesc_Enter(object sender, EventArgs e)
        {
            try
            {
                TxtDesc.SelectAll();
                TxtDesc.BackColor = Color.Yellow;
            }
            catch (Exception ex) { ErrorLogInstance.StartLog(ex, ""); }
        }

        private void TxtDesc_Leave(object sender, EventArgs e)
        {
            try { TxtDesc.BackColor = Color.White; }
            catch (Exception ex) { ErrorLogInstance.StartLog(ex, ""); }
        }

        /// <summary>
        /// Loads the coding with id pid into ClsShiftDet and refreshes the labels. Returns at once
        /// when pid is already the current id: with ShiftCodingId 3, picking 3 again changes
        /// nothing.
        /// </summary>
        private async Task FillPanelTaradodAsync(short pid, CancellationToken token = default)
        {
            try
            {
                if (ClsShiftDet.ShiftCodingId == pid) return;

                await ClsShiftDet.SetShiftCodingIdAsync(pid);
                var text_shiftShenavar = Utilities.GetTranslate("[شیفت شناور]");
                var text_ShenavarStr3 = Utilities.GetTranslate("[مدت حضور] :");

                // Peak and next-day labels are built from the newly loaded coding before the
                // handle wait.
                InitPeakLables(ClsShiftDet.ShiftCodeing);

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;

                        LblStartTime.Text = text_ShenavarStr3;
                        groupPanelTaradod.Text = text_shiftShenavar;
                        // This panel shows the presence duration of the coding, H2 and M2, as the
                        // initial load does.
                        LblValStartTime.Text = $"{ClsShiftDet.ShiftCodeing.H2:00} : {ClsShiftDet.ShiftCodeing.M2:00}";
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception e){ Log.Error(e, "");}
                }));
            }
            catch (Exception e)
            {
                ErrorLogInstance.StartLog(e, "");
            }
        }

        /// <summary>
        /// Opens the coding list in selection mode for floating codings, then reloads the combo box
        /// so codings added in that dialog are listed.
        /// </summary>
        private async void BtnMorePlace_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FrmShiftCodeingList(ContextGuid, _font, true, TypeShiftEnumType.Shenavar);

                if (frm.ShowDialog() != DialogResult.OK) return;
                await CmbShiftCodingTypes_load();
                // Returns to the message loop so the rebinding that CmbShiftCodingTypes_load
                // queued with BeginInvoke can run before SelectedValue is set.
                await Task.Yield();

                // Setting SelectedValue can itself run FillPanelTaradodAsync through
                // SelectedIndexChanged; the explicit call after it then returns early when the id
                // already matches.
                TxtSelectTaradod.SelectedValue = frm.SelectedRow.Id;
                await FillPanelTaradodAsync(frm.SelectedRow.Id);
            }
            catch (Exception ex) { ErrorLogInstance.StartLog(ex, ""); }
        }

        private async void TxtSelectTaradod_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedValue is null when nothing is selected, for example with an empty list;
                // otherwise its text is parsed as a short id.
                if (TxtSelectTaradod.SelectedValue != null)
                {
                    await FillPanelTaradodAsync(Convert.ToInt16(TxtSelectTaradod.SelectedValue.ToString()));
                }
            }
            catch (Exception ex) { ErrorLogInstance.StartLog(ex, ""); }
        }

        private void InitPeakLables(ShiftCodeing pShiftCodeing)
        {
            try
            {
                // The message embeds MaxTimeCanExit formatted by Time.IntToTime between two
                // translated fragments, all passed to GetTranslate as one string.
                var nextDayText = Utilities.GetTranslate("[انتقال از روز قبل دارد و حداکثر زمان خروج] " + Time.IntToTime(pShiftCodeing.MaxTimeCanExit) + " [میباشد و از این ساعت به بعد بعنوان ورود در نظر گرفته میشود.]");
                LblPeakOvertime.Text = Time.IntToTime((int)pShiftCodeing.PeakOvertime);
                // The explanation beside the overtime ceiling appears only when the coding sets a
                // positive PeakOvertime.
                LblDescPeakOverTime.Visible = pShiftCodeing.PeakOvertime > 0;

                LblNextDay.Visible = false;
                if (pShiftCodeing.NextDay)
                {
                    LblNextDay.Visible = true;
                    LblNextDay.Text = nextDayText;
                }
                else
                {
                    LblNextDay.Visible = false;
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex) { ErrorLogInstance.StartLog(ex, ""); }
        }

        private void BtnHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // The three help lines describe the three Friday radio buttons in their on-screen
                // order, top to bottom.
                var helpText = "[1- حضور اختیاری در جمعه ها، حتی در صورت عدم حضور جزء کارکرد میباشد و در صورت حضور جمعه کاری نیز لحاظ میشود]\r\n";
                helpText += "[2- حضور اختیاری در جمعه ها، فقط در صورت حضور جزء کارکرد میباشد و در صورت حضور جمعه کاری لحاظ میشود]\r\n";
                helpText += "[3- حضور در روز جمعه الزامی است و مشابه روزهای عادی محاسبه می شود و در صورت عدم حضور غیبت محسوب میشود]\r\n";

                var frm = new FrmHelpNextDay(ContextGuid, Utilities.GetTranslate(helpText), Utilities.GetTranslate("[توضیحات روز جمعه]"));
                frm.ShowDialog();
            }
            catch (Exception ex) { ErrorLogInstance.StartLog(ex, ""); }
        }

        /// <summary>
        /// Choosing optional Friday attendance that still counts as worked time clears the
        /// holiday-as-workday check box.
        /// </summary>
        private void RbOptionalKarkerd_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Handlers are detached while one control changes another, so the change does not
                // trigger the other handlers in turn.
                EnableEvents(false);
                if (RbOptionalKarkerd.Checked) ChbSTTatili.Checked = false;
                EnableEvents(true);
            }
            catch (Exception ex) { ErrorLogInstance.StartLog(ex, ""); }
        }

        private void ChbSTTatili_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                EnableEvents(false);
                // Marking holidays as workdays while optional counted Fridays is chosen switches
                // the Friday option to mandatory attendance.
                if (ChbSTTatili.Checked && RbOptionalKarkerd.Checked) RbMustWork.Checked = true;
                EnableEvents(true);
            }
            catch (Exception ex) { ErrorLogInstance.StartLog(ex, ""); }
        }

        private void RbMustWork_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                EnableEvents(false);
                // Mandatory Friday attendance always checks the holiday-as-workday box.
                if (RbMustWork.Checked) ChbSTTatili.Checked = true;
                EnableEvents(true);
            }
            catch (Exception ex) { ErrorLogInstance.StartLog(ex, ""); }
        }

        /// <summary>
        /// Adds or removes all three linked handlers together. Each true call adds another
        /// subscription, so calls must stay paired with false, as the handlers do, or a handler
        /// runs more than once per change.
        /// </summary>
        private void EnableEvents(bool enable)
        {
            try
            {
                if (enable)
                {
                    RbOptionalKarkerd.CheckedChanged += RbOptionalKarkerd_CheckedChanged;
                    ChbSTTatili.CheckedChanged += ChbSTTatili_CheckedChanged;
                    RbMustWork.CheckedChanged += RbMustWork_CheckedChanged;
                }
                else
                {
                    RbOptionalKarkerd.CheckedChanged -= RbOptionalKarkerd_CheckedChanged;
                    ChbSTTatili.CheckedChanged -= ChbSTTatili_CheckedChanged;
                    RbMustWork.CheckedChanged -= RbMustWork_CheckedChanged;
                }
            }
            catch (Exception ex) { ErrorLogInstance.StartLog(ex, ""); }
        }
        #endregion
    }
}
