/*
 * Handles the main form's salary, report, settings, backup, activation and help buttons. Most
 * handlers build a child form with the shared ContextGuid, await ShowAsync with this form as
 * owner, dispose the form, and route any exception to WebErrorLog so nothing escapes the async
 * void handler. The report buttons differ only in the arguments they pass to FrmFilter and in
 * their ReportFilterEnumType. The settings and activation handlers also change state that the main
 * form shares: _setting, the payamak status control, the selected user, the window title and
 * _tokenSource. _tokenSource controls the blinking status text drawn by SetStatusAsync, and
 * EnablePanelBazsazi pulses an icon until its own token is cancelled.
 */
using FormCustom;
using FormCustom.BackUp;
using FormCustom.Forms;
using FormCustom.Froms.LkManage;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Assistance.MultiLingual;
using PacketParser.Attendance;
using PacketParser.Attendance.Access;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Attendance;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.LkService;
using System;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendance.ValidatorAttribute;
using TimeAttendanceDAL;
using TimeAttendanceDAL.Dal.DALNENORCheckout;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceDAL.Utility.Settings;
using TimeAttendanceUI.Forms.Gharardads;
using TimeAttendanceUI.Forms.Other;
using TimeAttendanceUI.Forms.Reports;
using TimeAttendanceUI.Forms.Taradod;
using TimeAttendanceUI.Salary.Forms;
using TimeAttendanceUI.Salary.Forms.Codeing;
using TimeAttendanceUI.UC.payamak;
using Utilities = PacketParser.Utilities;

namespace TimeAttendanceUI
{
    public partial class FrmMain : LkUiFactory
    {
        /// <summary>
        /// Shows the tax table list maximized and owned by this form. The catch is the handler's
        /// only error path, because an exception thrown from an async void method would otherwise
        /// be raised on the UI thread's synchronization context.
        /// </summary>
        private async void BtnMaliyat_Click(object sender, EventArgs e)
        {
            try
            {
                FrmTaxTableList frm = new FrmTaxTableList(ContextGuid, _font) { WindowState = FormWindowState.Maximized, };
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnSFishM_Click(object sender, EventArgs e)
        {
            try
            {
                // FrmFilter takes a long positional list of bools, shorts and negative ints, then
                // a ReportFilterEnumType. The report handlers here differ only in these values.
                // This one passes FunctionalDaily.
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, 0, System.DateTime.Now, true, true, (short)0, false, -1, true, (short)1, false, -3, false, -4, false, -5, ReportFilterEnumType.FunctionalDaily);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnSFishD_Click(object sender, EventArgs e)
        {
            try
            {
                // Same FrmFilter constructor with a different flag and short pattern, selecting
                // FunctionalDaily_WithSchedule.
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, 0, System.DateTime.Now, true, false, (short)-1, true, (short)2, false, -2, true, (short)1, false, -3, false, -5, ReportFilterEnumType.FunctionalDaily_WithSchedule);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnFishes_Click(object sender, EventArgs e)
        {
            try
            {
                // Same FrmFilter constructor, selecting FunctionalDetail.
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, 0, System.DateTime.Now, true, true, (short)0, true, (short)1, false, -1, false, -3, false, -4, false, -5, ReportFilterEnumType.FunctionalDetail);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnSHesab_Click(object sender, EventArgs e)
        {
            try
            {
                // The filter is shown modally with ShowDialog, not ShowAsync, so its result and
                // chosen dates can be read right away.
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, 0, System.DateTime.Now, true, true, (short)0, false, -6, false, -2, false, -3, false, -4, false, -5, ReportFilterEnumType.FunctionalCalc);
                // On OK, FrmSanadMain opens limited to the filter's DateM1..DateM2 range. On any
                // other result it opens through the overload without dates. The filter is disposed
                // only after FrmSanadMain closes, so DateM1 and DateM2 are read while it is still
                // alive.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    FrmSanadMain frmSanadMain1 = new FrmSanadMain(ContextGuid, _font, frm.DateM1, frm.DateM2);
                    await frmSanadMain1.ShowAsync(this);
                    frmSanadMain1.Dispose();
                }
                else
                {
                    FrmSanadMain frmSanadMain1 = new FrmSanadMain(ContextGuid, _font);
                    await frmSanadMain1.ShowAsync(this);
                    frmSanadMain1.Dispose();
                }
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }


        /// <summary>
        /// The agreed deduction list opens maximized. The false argument is passed as it stands.
        /// </summary>
        private async void BtnAgreedDeduction_Click(object sender, EventArgs e)
        {
            try
            {
                FrmAgreedDeductionList frm = new FrmAgreedDeductionList(ContextGuid, _font, false) { WindowState = FormWindowState.Maximized };
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }


        private async void BtnRPTsaz_Click(object sender, EventArgs e)
        {
            try
            {
                // The report generator form comes from the ReportProducer namespace and gets the
                // main form's font.
                ReportProducer.FrmRPTGenMain frm = new ReportProducer.FrmRPTGenMain(ContextGuid, _font);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnRptNotify_Click(object sender, EventArgs e)
        {
            try
            {
                // FrmFilter with the HappeningsToday report type.
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, 0, System.DateTime.Now, true, true, (short)0, false, -1, false, -2, false, -3, false, -4, false, -5, ReportFilterEnumType.HappeningsToday);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnRptAllTaradod_Click(object sender, EventArgs e)
        {
            try
            {
                // FrmFilter with the TodayAttendances report type and its own flag pattern.
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, 0, System.DateTime.Now, true, false, (short)-2, true, (short)1, false, -1, true, (short)0, false, -4, false, -5, ReportFilterEnumType.TodayAttendances);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnVacations_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses the short FrmFilter overload that takes only the context, settings and
                // report type.
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, ReportFilterEnumType.InDayLeaves);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnReadData_Click(object sender, EventArgs e)
        {
            try
            {
                FrmRecieveData frm = new FrmRecieveData(ContextGuid);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnPass_Click(object sender, EventArgs e)
        {
            try
            {
                FRMSetPass frm = new FRMSetPass(ContextGuid);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnSetting_Click(object sender, EventArgs e)
        {
            try
            {
                // The language is captured before the settings form opens, so a change made there
                // can be detected afterwards.
                LanguageTypes beforeLang = Utility.GetLanguage();

                FrmSetting frm = new FrmSetting(ContextGuid, _font);
                await frm.ShowAsync(this);
                frm.Dispose();
                // Settings are reloaded after the form closes because FrmSetting may have saved
                // changes. The report handlers pass this refreshed _setting to FrmFilter.
                _setting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid);
                // Applies the reloaded payamak setting at once, showing or hiding the service
                // status control.
                InitPayamakService(_setting);

                // A language change rebuilds the whole main form. _questionBackupAsked is set
                // before this instance is disposed, a new FrmMain is created with false and shown,
                // and the handler returns so no control of the disposed form is touched.
                if (Utility.GetLanguage() != beforeLang)
                {
                    _questionBackupAsked = true;
                    Dispose();
                    FrmMain main = new FrmMain(ContextGuid, false);
                    main.Show();
                    return;
                }
                // The grid view menu checks are synced from the selected user's settings, which
                // the settings form may have changed.
                cmsShowReportDevice.Checked = UserAttendance.SelectedUser.UserSetting.viewGridReportDevices;
                cmsShowLastTaradod.Checked = UserAttendance.SelectedUser.UserSetting.viewGridLastTaradods;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Acts only on state transitions. If payamak is enabled and the status control is hidden,
        /// the control gets the context and owner and is shown. If payamak is disabled and the
        /// control is visible, UnInit is called and it is hidden. Repeated calls with the same
        /// setting do nothing. BtnPayamak is always shown opposite to the status control. The
        /// parameter hides the _setting field.
        /// </summary>
        private void InitPayamakService(TimeAttendanceSettings _setting)
        {
            if (_setting.Payamak.EnablePayamak && !ucPayamakServiceStatus1.Visible)
            {
                ucPayamakServiceStatus1.ContextGuid = ContextGuid;
                ucPayamakServiceStatus1.Owner = this;
                ucPayamakServiceStatus1.Visible = true;
                BtnPayamak.Visible = false;
            }
            else if (!_setting.Payamak.EnablePayamak && ucPayamakServiceStatus1.Visible)
            {
                ucPayamakServiceStatus1.UnInit();
                ucPayamakServiceStatus1.Visible = false;
                BtnPayamak.Visible = true;
            }
        }

        private async void BtnBackup_Click(object sender, EventArgs e)
        {
            // Stays empty when the backup fails, so the user log call further down runs with an
            // empty description in that case.
            string xdesc = "";

            try
            {
                // The waiter is shown for the whole backup call and disposed as soon as
                // BackUpStartAsync returns.
                Waiter waiter = new Waiter($"در حال پشتیبان گیری اطلاعات", this);
                // The backup config carries the application version, this context's SQL connection
                // string, the TimeAttendance source and the startup path. CancellationToken.None
                // means the backup cannot be cancelled from here.
                ReturnedSaveFuncInfo res = await DataBase.BackUpStartAsync(ContextGuid, this, new BackUpDLL.Assistance.BackUpConfig(VersionManagment.Version)
                {
                    ConnectionString = ContextGuid.GetSqlConnectionString(),
                    Source = ENSource.TimeAttendance,
                    StartUpPath = Application.StartupPath
                }, CancellationToken.None);
                waiter?.Dispose();
                if (res.HasError)
                {
                    await new FrmShowErrorMessage(ContextGuid, res, "[خطا در پشتیبان گیری اطلاعات]").ShowAsync(this);
                }
                else
                {
                    // The log description gets the current date converted by
                    // Calendar.MiladiToCalture.
                    xdesc = "[پشتیبانگیری از اطلاعات انجام شد، در تاریخ ] : " + Calendar.MiladiToCalture(DateTime.Now);
                    FMessageBox.Show(Utilities.GetTranslate("[پشتیبان گیری با موفقیت انجام شد]"), Utilities.GetTranslate("[پیام سیستم]"), FMessageBox.FMessageBoxButtons.OK, FMessageBox.FMessageBoxIcon.Information);
                }

                // Runs on both the success and error paths. It is started without await, so the
                // handler does not wait for the log write.
                LogUsers.RegisterNewLogAsync(ContextGuid, xdesc, "SoftwareSetting.Backup");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Pulses ImgBazsazi between 39 and 34 pixels every 500 ms, one full cycle per second,
        /// until the token is cancelled. The finally block hides the image on every exit, including
        /// the early return for an already cancelled token.
        /// </summary>
        private async Task EnablePanelBazsazi(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                ImgBazsazi.Visible = true;
                Utility.SetTooltip(ImgBazsazi, "در حال بازسازی دیتابیس", "", "", DevComponents.DotNetBar.eTooltipColor.Default);
                // Task.Delay here takes no token, so cancellation is only seen at the loop check.
                // If the token is cancelled just after the first delay starts, the loop ends about
                // 1 s later, after both delays.
                while (!token.IsCancellationRequested)
                {
                    ImgBazsazi.Size = new System.Drawing.Size(39, 39);
                    await Task.Delay(500);
                    ImgBazsazi.Size = new System.Drawing.Size(34, 34);
                    await Task.Delay(500);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
            finally
            {
                ImgBazsazi.Visible = false;

            }
        }

        private async void BtnCalc_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the calculation form.
                FrmCalc frm = new FrmCalc(ContextGuid);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnManagment_Click(object sender, EventArgs e)
        {
            try
            {
                // The management area opens through its login form.
                FrmManagment_Login frm = new FrmManagment_Login(ContextGuid);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnLogUser_Click(object sender, EventArgs e)
        {
            try
            {
                // FrmFilter short overload with the LogUser report type.
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, ReportFilterEnumType.LogUser);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void Btnsoftware_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the software properties form.
                FrmSoftwareProp frm = new FrmSoftwareProp(ContextGuid);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }



        private async void Btnactivation_Click(object sender, EventArgs e)
        {
            try
            {
                // In the free version, activation stops with a message before any user or level
                // data is read.
                if (LkOperations._isFreeVersion)
                {
                    Utility.MessageBoxShow("در نسخه رایگان امکان فعالسازی وجود ندارد", ContextGuid);
                    return;
                }
                // The selected user is reloaded from the store before activation, and the level is
                // captured so the new level can be compared with it afterwards.
                UserAttendance _clsUser = await UserAttendance.GetAsync(ContextGuid, UserAttendance.SelectedUser.ID);

                Level_Hozor levelCurrent = AccessLevelClass.Instance.LevelHozor;

                // NewFrmActivation's result is cast to CacheBaseForm so it can be awaited with
                // ShowAsync. MainFormOwner.owner is set back to this form after the dialog closes.
                await ((FormCustom.Cache.CacheBaseForm)NewFrmActivation(ContextGuid, new AttendancePackageClass(), Package.Attendance)).ShowAsync(this);
                MainFormOwner.owner = this;

                // Activation is checked again after the dialog. Any error is shown to the user,
                // and the returned level is taken from res.value.
                var res = await new LkOperations(ContextGuid).CheckActivation_Hozor();
                if (res.HasError)
                {
                    await new FrmShowErrorMessage(ContextGuid, res).ShowAsync(this);
                }
                Level_Hozor levelUpdated = res.value;

                // The user is saved with a new AccessLevelClass(true) and an empty OldPassword
                // before the level comparison, so this save happens even when the level did not
                // change.
                _clsUser?.GetPassword();
                UserAttendance.SelectedUser.AccessLevelSelf = new AccessLevelClass(true);


                UserAttendance.SelectedUser.OldPassword = "";
                await UserAttendance.SelectedUser.SaveAsync();


                // If the level is unchanged, the title and status bar are left as they are.
                if (levelCurrent == levelUpdated)
                {
                    return;
                }

                // The title is rebuilt from the base text with the new level appended. Translation
                // runs on the bracketed parts.
                Text = "نـــــرم افــزار جــــــامع حضـــــور غـیـاب و حـــقـوق دسـتــــمـزد آرمان سیستم";
                Text += Utilities.GetTranslate($" ( [سطح نرم افزار] : {levelUpdated} )");
                string statusDesc = Utilities.GetTranslate($"[سطح نرم افزار از]   ( {levelCurrent} ) [به]  ( {levelUpdated} ) [تغییر یافت. جهت مشاهده تغییرات، نرم افزار را مجدد اجرا کنید]                   ");
                // Any earlier blinking status is cancelled and a new token source is created, so
                // only one blink loop holds the current token. Task.Run starts SetStatusAsync on
                // the thread pool, and that method then moves itself onto the UI thread.
                _tokenSource?.Cancel();
                _tokenSource = new CancellationTokenSource();
                CancellationToken token = _tokenSource.Token;
                Task.Run(() => SetStatusAsync(statusDesc, token));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");

            }
        }


        /// <summary>
        /// Off the UI thread, the method re-invokes itself through Invoke and returns, so the loop
        /// always runs on the UI thread. There it sets the status text and switches its colour
        /// every 500 ms until the form is disposed or the token is cancelled. Cancelling during
        /// Task.Delay raises TaskCanceledException, and the catch block ends the loop.
        /// </summary>
        private async Task SetStatusAsync(string text, CancellationToken token)
        {
            try
            {

                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                // Picks the next colour. The first tick sets blue, the second red, and so on. For
                // example, after 1.5 s the colour has changed to blue, red, then blue.
                bool key = true;
                if (ucStatuse1.InvokeRequired)
                {
                    Invoke(new MethodInvoker(() => SetStatusAsync(text, token)));
                    return;
                }


                ucStatuse1.tssDesc.Text = text;
                while (true)
                {
                    await Task.Delay(500, token);
                    if (this.IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                    if (key)
                    {
                        ucStatuse1.tssDesc.ForeColor = System.Drawing.Color.Blue;
                        key = false;
                    }
                    else
                    {
                        ucStatuse1.tssDesc.ForeColor = System.Drawing.Color.Red;
                        key = true;

                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnAboutUs_Click(object sender, EventArgs e)
        {
            try
            {
                // About form from the ScaleUi_CSharp.Other namespace.
                var frm = new ScaleUi_CSharp.Other.frmAboutUs(ContextGuid);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnCallUs_Click(object sender, EventArgs e)
        {
            try
            {
                // Contact form from the same namespace.
                var frm = new ScaleUi_CSharp.Other.frmCallUs(ContextGuid);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnTutorialVideo_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the tutorial video form.
                FrmTutorialVideo frm = new FrmTutorialVideo(ContextGuid);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

       
        private async void BtnCheckOut_Click(object sender, EventArgs e)
        {
            try
            {
                // Checkout main form, opened with the main form's font.
                var frm = new Forms.Checkout.FrmCheckoutMain(ContextGuid, _font);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private async void BtnEndedGharardad_Click(object sender, EventArgs e)
        {
            try
            {
                // Form for ended contracts, opened with the main form's font.
                FrmEndedGharardad frm = new FrmEndedGharardad(ContextGuid, _font);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }
    }
}
