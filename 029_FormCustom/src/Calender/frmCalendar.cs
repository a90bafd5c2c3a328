/*
 * Edits one calendar occasion: its date, a holiday flag, the occasion text, a description and a
 * list of SMS time windows. The constructor stores the CalendarBusiness object and the aggregator,
 * then starts SetDataAsync off the UI thread, which copies the object into the controls and builds
 * one UcTimeSendSms row per saved SMS entry. Rows can be added with the picture button or removed
 * through their OnDelete event. On confirm, btnSabt_OnClick writes the controls back into the same
 * CurrentObject, rebuilds the SMS entries from the rows, calls SaveAsync and closes with OK only
 * if nothing reported an error.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Attendance.Business;
using FormCustom.UC.Calendar;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.MetaData.Calendar;

namespace FormCustom.Calender
{
    public partial class frmCalendar : AccountingBaseForm
    {
        #region Fields

        /// <summary>
        /// Set by Dispose before the base teardown, so any later Dispose call returns early.
        /// </summary>
        private bool _isDisposed;

        #endregion

        #region Properties

        /// <summary>
        /// True once either this form's own flag or the base form's flag is set; the async loader
        /// and its queued UI callback check it before touching controls.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public CalendarBusiness CurrentObject { get; private set; }

        public ICalendarAggregator Aggregator { get; private set; }

        #endregion

        #region Override
        [SuppressMessage("ReSharper", "ArrangeAccessorOwnerBody")]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // frmCalendar_FormClosed calls Dispose(true) explicitly, so a second call from
                // normal form teardown reaches this guard and does nothing.
                if (_isDisposed)
                    return;

                _isDisposed = true;
                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region Methods

        private async Task SetDataAsync(CancellationToken token = default)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle, and this method runs on a background task
                // started from the constructor, so it polls every 100 ms until the handle exists,
                // giving up if the form is disposed or the token is cancelled meanwhile.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Control updates are queued onto the UI thread; the checks are repeated inside
                // because the form can be closed between queuing and running.
                BeginInvoke((Action)(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        txtDate.MiladiDate = CurrentObject?.DateM ?? DateTime.Now;
                        chbHoliday.Checked = CurrentObject?.STRasmi ?? false;
                        // Every time-window row gets an OnDelete handler, so the initial blank
                        // row, rows from the saved list and rows added later are removable.
                        txtMonasebat.Text = CurrentObject?.Monasebat ?? "";
                        txtDescription.Text = CurrentObject?.Description ?? "";

                        // The chain yields null when CurrentObject, its metadata or its list is
                        // missing; GetValueOrDefault turns that into false, so a new or empty
                        // record still gets one blank row.
                        if (!(CurrentObject?.CalendarSmsMetaData?.CalendarSmsList?.Any()).GetValueOrDefault())
                        {
                            var ucTimeSendSms = new UcTimeSendSms()
                            {
                                Width = picAddPatternSms.Width
                            };

                            // Passing null as the item starts the row without a saved entry; the
                            // row is added to the panel at once while its initialisation runs in
                            // the background.
                            SafeTask.Run(() => ucTimeSendSms.InitAsync(ContextGuid, null, Aggregator));
                            ucTimeSendSms.OnDelete += UcTimeSendSms_OnDelete;
                            pnlSmsConfigs.Controls.Add(ucTimeSendSms);
                        }
                        else
                        {
                            foreach (var item in CurrentObject.CalendarSmsMetaData.CalendarSmsList)
                            {
                                var ucTimeSendSms = new UcTimeSendSms()
                                {
                                    Width = picAddPatternSms.Width
                                };

                                // Each row receives its own saved CalendarSms entry, since the
                                // foreach variable is fresh on each pass.
                                SafeTask.Run(() => ucTimeSendSms.InitAsync(ContextGuid, item, Aggregator));
                                ucTimeSendSms.OnDelete += UcTimeSendSms_OnDelete;
                                pnlSmsConfigs.Controls.Add(ucTimeSendSms);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// CurrentObject is edited in place and is the same instance the caller passed in, so the
        /// caller sees the saved changes after OK.
        /// </summary>
        public frmCalendar(string contextGuid, CalendarBusiness cls, ICalendarAggregator agg) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                CurrentObject = cls;
                Aggregator = agg;

                SafeTask.Run(() => SetDataAsync());
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region EventHandlers
        private Task UcTimeSendSms_OnDelete(Guid guid)
        {
            try
            {
                // Rows reporting an empty Guid are ignored.
                if (guid == Guid.Empty)
                    return Task.CompletedTask;

                foreach (var control in pnlSmsConfigs.Controls)
                {
                    // Rows are matched by Guid; besides leaving the panel, the matching entry is
                    // also taken out of the record's saved list so it is not carried into the next
                    // save.
                    if (control is not UcTimeSendSms c || c.Guid != guid)
                        continue;

                    pnlSmsConfigs.Controls.Remove(c);
                    var calendarSms = CurrentObject?.CalendarSmsMetaData?.CalendarSmsList.Where(q => q.Guid == c.Guid)
                        .SingleOrDefault();

                    if (calendarSms != null)
                        CurrentObject.CalendarSmsMetaData.CalendarSmsList.Remove(calendarSms);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            return Task.CompletedTask;
        }
        
        private void frmCalendar_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Validation errors and exceptions both go into res, and the finally block decides by
        /// res.HasError whether to show them and keep the form open or to close with OK.
        /// </summary>
        private async void btnSabt_OnClick(object sender, EventArgs e)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                // An empty Guid marks a new record: it gets a fresh Guid and Status true before
                // anything else is copied.
                if (CurrentObject.Guid == Guid.Empty)
                {
                    CurrentObject.Guid = Guid.NewGuid();
                    CurrentObject.Status = true;
                }

                // Fridays are always saved as holidays, whatever the checkbox said; the checkbox
                // is updated so the form shows the forced value.
                if (txtDate.MiladiDate.Date.DayOfWeek == DayOfWeek.Friday)
                {
                    chbHoliday.Checked = true;
                }

                #region مشخصات عمومی
                CurrentObject.Modified = DateTime.Now;
                CurrentObject.DateM = txtDate.MiladiDate;
                CurrentObject.STRasmi = chbHoliday.Checked;
                CurrentObject.Monasebat = txtMonasebat.Text;
                CurrentObject.Description = txtDescription.Text; 
                #endregion

                // Metadata is created only when missing; each row is then turned into a
                // CalendarSms and passed to AddCalendarSms.
                CurrentObject.CalendarSmsMetaData ??= new CalendarSmsMetaData();
                foreach (var control in pnlSmsConfigs.Controls)
                {
                    if(control is not UcTimeSendSms ucTimeSendSms) continue;

                    // A row without SMS text stops the save: the return skips SaveAsync, but the
                    // finally block still runs and shows this error.
                    if (string.IsNullOrEmpty(ucTimeSendSms.TextPattern))
                    {
                        res.AddError("متن پیامک وارد نشده است");
                        return;
                    }

                    var metadata = CurrentObject.CalendarSmsMetaData;
                    // Hours and minutes are added to DateM as stored; for example DateM at
                    // midnight with HourFrom 8, MinutesFrom 0, HourTo 14, MinutesTo 30 gives a
                    // window from 08:00 to 14:30 on that day.
                    var cms = new CalendarSms
                              {
                                  TimeTo = CurrentObject.DateM.AddHours(ucTimeSendSms.HourTo)
                                                        .AddMinutes(ucTimeSendSms.MinutesTo),
                                  TimeFrom = CurrentObject.DateM.AddHours(ucTimeSendSms.HourFrom)
                                                          .AddMinutes(ucTimeSendSms.MinutesFrom),
                                  SmsPattern = ucTimeSendSms.TextPattern,
                                  Guid = ucTimeSendSms.Guid,
                                  CustomerGuidList = ucTimeSendSms.CalendarSms.CustomerGuidList,
                              };

                    metadata.AddCalendarSms(cms);
                }

                // The save result is merged into res, so a failed save keeps the form open with
                // its message.
                res.AddReturnedValue(await CurrentObject.SaveAsync());
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if(res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        private void frmCalendar_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    // Escape and F5 trigger the same handlers as the buttons labelled with those
                    // keys.
                    case Keys.Escape:
                        btnCancel.PerformClick();
                        break;
                    case Keys.F5:
                        btnSabt.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Shared by txtDate, txtMonasebat and txtDescription: Return is replaced by a Tab
        /// keystroke to move focus to the next control.
        /// </summary>
        private void txtMonasebat_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                    SendKeys.Send("{Tab}");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtMonasebat_Enter(object sender, EventArgs e)
        {
            try
            {
                if (sender is not TextBox tb)
                    return;

                // Matches the FocusBackColor given to txtDate, so all three inputs highlight
                // alike.
                tb.BackColor = Color.FromArgb(210, 221, 251);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtMonasebat_Leave(object sender, EventArgs e)
        {
            try
            {
                if (sender is not TextBox tb)
                    return;

                // Restores white, the plain text box background.
                tb.BackColor = Color.White;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void picAddPatternSms_Click(object sender, EventArgs e)
        {
            try
            {
                // New rows get a null item like the blank row in SetDataAsync; since the panel
                // flows top-down and the add picture was placed first, rows stack below it in the
                // order added.
                var ucTimeSendSms = new UcTimeSendSms()
                {
                    Width = picAddPatternSms.Width
                };

                SafeTask.Run(() => ucTimeSendSms.InitAsync(ContextGuid, null, Aggregator));
                ucTimeSendSms.OnDelete += UcTimeSendSms_OnDelete;
                pnlSmsConfigs.Controls.Add(ucTimeSendSms);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void lblPublicInfo_Click(object sender, EventArgs e)
        {
            try
            {
                // Both panels sit in a top-down flow panel, so hiding one lets the other move to
                // the top; the icons beside each label call the same handlers.
                pnlPublicInfo.Visible = true;
                pnlSmsSetting.Visible = false;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void lblSmsSetting_Click(object sender, EventArgs e)
        {
            try
            {
                pnlPublicInfo.Visible = false;
                pnlSmsSetting.Visible = true;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void lblPublicInfo_Enter(object sender, EventArgs e)
        {
            try
            {
                if (sender is not Label lbl)
                    return;

                // Hover colour for the two side menu labels.
                lbl.ForeColor = Color.FromArgb(65, 81, 220);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void lblPublicInfo_Leave(object sender, EventArgs e)
        {
            try
            {
                if (sender is not Label lbl)
                    return;

                // Restores the colour the labels are given at design time.
                lbl.ForeColor = Color.FromArgb(98, 116, 125);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion
    }
}
