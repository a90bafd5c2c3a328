/*
 * Shows pending personnel leave and mission requests through an embedded request-list control, and
 * saves a manager's decision on each request when that control raises its events. Rejection asks
 * for a reason and saves it with the request. Confirmation can first open a daily-leave dialog.
 * Hourly requests also write their time range and length in minutes onto the person's attendance
 * detail record for that day. After a confirm with no errors the list control is initialized
 * again, and closing the form disposes it and unsubscribes both handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Utility;
using TimeAttendanceUI.Forms;
using TimeAttendanceUI.Forms.Taradod;
using EntityCache.Business.Attendance;

namespace TimeAttendanceUI.AttPersonLeave
{
    public class FrmRequestedVacation : BaseForm
    {
        #region ctor

        /// <summary>
        /// Any exception from setup or from initializing the list control is logged only, so the
        /// form can still open with an empty or partly set-up list.
        /// </summary>
        public FrmRequestedVacation(string contextGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                ucAttPersonLeave1.Initialize(contextGuid);

                ucAttPersonLeave1.OnConfirm += UcAttPersonLeave1_OnConfirm;
                ucAttPersonLeave1.OnReject += UcAttPersonLeave1_OnReject;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        #region Rejected

        /// <summary>
        /// Leaves the request untouched when nothing is selected or the prompt comes back null or
        /// empty, so cancelling the prompt saves nothing.
        /// </summary>
        private async void UcAttPersonLeave1_OnReject(AttPersonLeaveBusiness obj)
        {
            try
            {
                if (obj == null)
                    return;

                var res = await FrmPrompt.ShowDialogAsync(this, ContextGuid, "علت رد درخواست:", "فرم رد درخواست پرسنل");
                if (string.IsNullOrEmpty(res))
                    return;

                obj.ManagerMessage = res;
                obj.ManagerDate = DateTime.Now;
                obj.LeaveStatus = EnPersonLeaveStatus.Reject;

                // Only failures are shown; a successful rejection does not initialize the list
                // again, unlike the confirm path.
                var r = await obj.SaveAsync(system, true);
                if (r.HasError)
                    Utility.Show(r, ContextGuid);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        #endregion

        #region Confirmed

        /// <summary>
        /// All save results go into one accumulator, so one message can report every failure from a
        /// batch.
        /// </summary>
        private async void UcAttPersonLeave1_OnConfirm(List<AttPersonLeaveBusiness> obj)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (obj?.Any() != true)
                    return;

                // A single request of the zero quiddity must first be accepted in the daily-leave
                // dialog; closing it any other way cancels the confirm, and the finally block
                // still runs on this early return.
                if (obj.Count == 1 && obj.Single().Quiddity == 0)
                {
                    if (await new FrmMorakhasiDaily(ContextGuid, obj.Single()).ShowAsync(this) != DialogResult.OK)
                        return;
                }

                foreach (var leaveInfo in obj)
                {
                    // The person lookup supplies the Id that keys the attendance detail record;
                    // any exception here or below ends the loop, and requests already saved stay
                    // confirmed.
                    var person = await Person.GetBypersonGuidAsync(ContextGuid, leaveInfo.PersonGuid, default);
                    var desc = leaveInfo.Reason;
                    TimeSpan temp = new TimeSpan();
                    // For non-zero quiddities the description gets a time range and the duration
                    // is measured; minutes are not zero-padded, so 9:05 to 11:30 prints as 9:5 and
                    // gives 145 minutes.
                    if (leaveInfo.Quiddity != 0)
                    {
                        desc = $"از ساعت {leaveInfo.DateFrom.Hour}:{leaveInfo.DateFrom.Minute} تا ساعت {leaveInfo.DateTo.Hour}:{leaveInfo.DateTo.Minute} \r\n {leaveInfo.Reason}";
                        temp = leaveInfo.DateTo.Subtract(leaveInfo.DateFrom);
                    }
                    switch (leaveInfo.Quiddity)
                    {
                        // An hourly leave fills the leave fields of the detail record found for
                        // that person and start date, then saves that record.
                        case EnPersonLeaveQuiddity.HourlyLeave:
                            var rendMorakhasi = await ATT_TaradodDet.GetAsync(ContextGuid, person.Id, leaveInfo.DateFrom);
                            rendMorakhasi.EKDesc = desc;
                            rendMorakhasi.EKStart = leaveInfo.DateFrom;
                            rendMorakhasi.EKEnd = leaveInfo.DateTo;
                            rendMorakhasi.EKTime = (int)Math.Round(temp.TotalMinutes);
                            await rendMorakhasi.SaveAsync();
                            break;
                        // An hourly mission writes the same values to the mission fields instead;
                        // other quiddities only get the status change below.
                        case EnPersonLeaveQuiddity.HourlyMission:
                            var rendMamoriat = await ATT_TaradodDet.GetAsync(ContextGuid, person.Id, leaveInfo.DateFrom);
                            rendMamoriat.MissionDesc = desc;
                            rendMamoriat.MissionStart = leaveInfo.DateFrom;
                            rendMamoriat.MissionEnd = leaveInfo.DateTo;
                            rendMamoriat.MissionTime = (int)Math.Round(temp.TotalMinutes);
                            await rendMamoriat.SaveAsync();
                            break;
                    }
                    leaveInfo.LeaveStatus = EnPersonLeaveStatus.Confirm;
                    leaveInfo.ManagerDate = DateTime.Now;
                    leaveInfo.ManagerMessage = "مورد تائید است";

                    var r = await leaveInfo.SaveAsync(system, true);
                    res.AddReturnedValue(r);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                // On success the list control is initialized again so confirmed requests reload;
                // on error the list is left as it was and the errors are shown.
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                    ucAttPersonLeave1.Initialize(ContextGuid);
            }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Shadows the base flag so the explicit Dispose call from FormClosed and any later dispose
        /// run the cleanup only once.
        /// </summary>
        private bool _isDisposed = false;
        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed == true)
                    return;
                _isDisposed = true;
                if (ucAttPersonLeave1 != null)
                {
                    ucAttPersonLeave1.OnConfirm -= UcAttPersonLeave1_OnConfirm;
                    ucAttPersonLeave1.OnReject -= UcAttPersonLeave1_OnReject;
                }

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }
        #endregion

        #region Event
        /// <summary>
        /// Disposes explicitly when the form closes, which also removes the list control's event
        /// handlers.
        /// </summary>
        private void FrmRequestedVacation_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void FrmRequestedVacation_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // This works while a child control has focus because KeyPreview is set in
                // InitializeComponent.
                if (e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }
        #endregion

        #region Designer

        private IContainer components;
        private UcAttPersonLeave ucAttPersonLeave1;

        private void InitializeComponent()
        {
            ucAttPersonLeave1 = new UcAttPersonLeave();
            SuspendLayout();
            // 
            // ucAttPersonLeave1
            // 
            ucAttPersonLeave1.BackColor = Color.FromArgb(175, 210, 255);
            ucAttPersonLeave1.Dock = DockStyle.Fill;
            ucAttPersonLeave1.Font = new Font("Microsoft Sans Serif", 8.25F);
            ucAttPersonLeave1.Location = new Point(0, 0);
            ucAttPersonLeave1.Margin = new Padding(4, 5, 4, 5);
            ucAttPersonLeave1.Name = "ucAttPersonLeave1";
            ucAttPersonLeave1.RightToLeft = RightToLeft.Yes;
            ucAttPersonLeave1.Size = new Size(1169, 516);
            ucAttPersonLeave1.TabIndex = 0;
            // 
            // FrmRequestedVacation
            // 
            AutoScaleDimensions = new SizeF(6F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1169, 516);
            Controls.Add(ucAttPersonLeave1);
            Font = new Font("B Titr", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            KeyPreview = true;
            Margin = new Padding(3, 4, 3, 4);
            Name = "FrmRequestedVacation";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "فرم درخواست مرخصی ها";
            WindowState = FormWindowState.Maximized;
            FormClosed += FrmRequestedVacation_FormClosed;
            KeyDown += FrmRequestedVacation_KeyDown;
            ResumeLayout(false);
        }

        #endregion
    }
}
