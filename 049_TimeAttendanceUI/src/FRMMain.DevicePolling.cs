/*
 * Runs a background loop on the main form that every ten minutes picks the Ethernet devices due
 * for automatic collection and pulls their attendance records one device at a time. Collection
 * runs behind a semaphore with a fresh cancellation source per round, so a new round cancels the
 * token of the previous one. For each device it pings first, builds an Ebio helper form on the UI
 * thread when needed, and for Sport packages hooks a handler that rewrites the enroll data on the
 * device after the download. The file also blinks the notification button while subscribed notes
 * exist, and handles form closing by hiding the window instead of exiting, with an optional backup
 * first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom;
using FormCustom.BackUp.Forms;
using FormCustom.Cache;
using FormCustom.Froms;
using FormCustom.Froms.LkManage;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.Attendance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.Device.DALNENOREbio;
using Serilog;
using TimeAttendance.ValidatorAttribute;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.Enroll;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Database;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using FMessageBox=TimeAttendanceDAL.Utility.FarsiMessageBox.FMessageBox;
using TimeAttendanceDAL.Utility.Settings;
using TimeAttendanceDevices.DALNENOREbio;
using TimeAttendanceUI.Forms;
using Utilities = PacketParser.Utilities;
using static WeltaTix.TextResourceManagement;


namespace TimeAttendanceUI
{
    public partial class FrmMain : LkUiFactory
    {
        #region Forms

        /// <summary>
        /// Never returns while the form lives: it waits 60 seconds at start, then each pass waits
        /// for the window handle, collects from due devices, and in the finally waits 600000 ms (10
        /// minutes) before the next pass.
        /// </summary>
        private async Task ReceiveDataDevicePolling()
        {
            await Task.Delay(60000);
            while (!IsDisposed)
            {
                try
                {
                    // Polls every 3 seconds until the handle exists, because the notifications and
                    // the Invoke calls further down need a created window.
                    do
                    {
                        await Task.Delay(3000);
                    }
                    while (!IsHandleCreated);

                    Utility.MessageBoxShowByNotif(true, NotificationEnum.Default, "بررسی وضعیت دستگاه ها", "", 3);

                    await Task.Delay(3000);
                    List<DeviceInfo> deviceInfos = await DeviceInfo.GetAllAsync(ContextGuid);
                    if (deviceInfos != null && deviceInfos.Any())
                    {
                        try
                        {
                            // A device is due only if it uses Ethernet, has AutoRecieve set, and
                            // more minutes have passed since SyncTime than its MinCheck; e.g.
                            // SyncTime 20 minutes ago with MinCheck 15 gives 20 > 15, so it is
                            // picked, while MinCheck 30 skips it.
                            List<DeviceInfo> listDevices = deviceInfos
                                .Where(p => p.TransferMode == TypeConnection.Ethernet && p.AutoRecieve && (DateTime.Now - p.SyncTime).TotalMinutes > p.MinCheck)
                                .ToList();

                            if (listDevices == null || !listDevices.Any())
                            {
                                Utility.MessageBoxShowByNotif(true, NotificationEnum.Default, "هیچ دستگاهی نیاز به بروزرسانی تردد نداشت", "", 3);
                                // The continue jumps to the next loop pass, but the outer finally
                                // still runs first, so the 10 minute wait applies here as well.
                                continue;
                            }

                            
                            if (IsDisposed)
                            {
                                return;
                            }

                            // Cancels the token handed to the previous round, so a collection
                            // still running from an earlier pass is told to stop before the new
                            // source replaces the field.
                            if (_tokenReceiveTaradod != null)
                            {
                                _tokenReceiveTaradod.Cancel();
                            }

                            _tokenReceiveTaradod = new CancellationTokenSource();
                            CancellationToken token = _tokenReceiveTaradod.Token;
                            Utility.MessageBoxShowByNotif(true, NotificationEnum.Default, "بررسی ترددهای دستگاه", "", 3);
                            Task.Run(ShowLoadingAsync);
                            // Devices are handled in sequence inside ReceiveTaradodAsync; the
                            // loading picture is hidden here and again in the finally, so an
                            // exception cannot leave it visible.
                            await ReceiveTaradodAsync(listDevices, token);
                            await HideLoadingAsync();
                        }
                        catch (Exception exception)
                        {
                            Log.Error(exception, "");
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
                finally
                {
                    await HideLoadingAsync();
                    await Task.Delay(600000);
                }
            }
        }

        /// <summary>
        /// Holds _semaphoreReceiveData for the whole list so only one collection runs at a time;
        /// the wait uses the token, so a canceled round stops while still queued.
        /// </summary>
        async Task ReceiveTaradodAsync(List<DeviceInfo> list, CancellationToken token)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                await _semaphoreReceiveData.WaitAsync(token);
               
                // Any exception, such as a failing int.Parse of CommunicationPass, leaves the
                // loop, so the remaining devices in the list wait for the next pass.
                foreach (DeviceInfo device in list)
                {
                    // Only devices with a nonzero Id are synced before download; the sync ignores
                    // the round's token.
                    if (device.Id != 0)
                    {
                        await device.SyncDeviceAsync(CancellationToken.None);
                    }
                    string message = "در حال دریافت تردد ها از دستگاه:" + "\r\n " + device.DeviceName;

                    Utility.MessageBoxShowByNotif(true, NotificationEnum.Default, message ?? "", "", 3);
                    // SourceObj is set to this form before the device raises any of the events
                    // hooked below.
                    device.SourceObj = this;
                    ReturnedSaveFuncInfoWithValue<HozoorPackage> res = UserAttendance.SelectedUser.AccessLevelMerg.GetTypeSoftware();
                    if (res.HasError)
                    {
                        Utility.Show(res, ContextGuid);
                    }

                    HozoorPackage hozoorPackage = res.value;
                    // Handlers are attached per device and removed at the end of each iteration,
                    // so a device never collects duplicate handlers across rounds; removing
                    // StartSportClub when it was never added does nothing.
                    device.OnReceiveData += ShowEventMessage;
                    device.OnDisconnected += ShowEventMessage;
                    if (UserAttendance.SelectedUser != null && hozoorPackage == HozoorPackage.Sport)
                    {
                        // For the Sport package the enroll refresh is hooked only when
                        // RdEnrollDataTime is on an earlier calendar day than today, so it runs at
                        // most once per day per device.
                        if (device.RdEnrollDataTime.Date < DateTime.Now.Date)
                        {
                            device.OnFinishGetData += StartSportClub;
                        }
                    }
                    // An unreachable device is skipped after a 5 second pause that leaves the
                    // error notification time to show; its handlers are still removed below.
                    ReturnedSaveFuncInfo pingResult = await Utility.PingAsync(device.Ip);
                    if (pingResult.HasError)
                    {
                        Utility.MessageBoxShowByNotif(true, NotificationEnum.Error, pingResult.ErrorMessage, "", 3);
                        await Task.Delay(5000);
                    }
                    else
                    {
                        // Stays null for non-Ebio devices, and ReceiveDataAsync receives null in
                        // that case.
                        FrmEbio frmEbio = null;
                        if (device.TypeDeviceManufacture == DeviceManufacture.Ebio)
                        {
                            // FrmEbio is a form, so it is created through Invoke on the UI thread;
                            // Ethernet devices get the IP, TCP port and the parsed communication
                            // password, the others only the device number.
                            Invoke(new Action(() =>
                            {

                                if (device.TransferMode == TypeConnection.Ethernet)
                                {
                                    frmEbio = new FrmEbio(ContextGuid, (int)device.DeviceNo, int.Parse(device.CommunicationPass),
                                          device.Ip, device.TcpPort);
                                }
                                else
                                {
                                    frmEbio = new FrmEbio(ContextGuid, (int)device.DeviceNo);
                                }


                            }));
                        }

                        // The shared StringBuilder collects output across all devices in this
                        // round, and the token lets a newer round stop the transfer.
                        ReturnedSaveFuncInfo info = await device.ReceiveDataAsync(sb, frmEbio, token);

                        if (info.HasError || info.HasWarning)
                        {
                            // Errors and warnings open a non-modal message window owned by the
                            // main form, while plain information only shows a notification.
                            new FrmShowErrorMessage(ContextGuid, info, "[دریافت داده]").Show(this);
                        }

                        if (info.HasInformation)
                        {
                            Utility.MessageBoxShowByNotif(true, NotificationEnum.Information, info.InformationMessage, "", 3);
                        }
                    }

                    device.OnReceiveData -= ShowEventMessage;
                    device.OnDisconnected -= ShowEventMessage;
                    device.OnFinishGetData -= StartSportClub;
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
            finally
            {
                // Released in the finally so that a later round can enter even after an exception.
                _semaphoreReceiveData?.Release();
            }
        }

        /// <summary>
        /// Both loading helpers marshal to the UI thread through Invoke when they are called from a
        /// pool thread, which is always the case inside Task.Run.
        /// </summary>
        Task ShowLoadingAsync() =>
            Task.Run(() =>
            {
                if (pictureBoxLoading.InvokeRequired)
                {
                    pictureBoxLoading.Invoke(new Action(() => pictureBoxLoading.Visible = true));
                }
                else
                {
                    pictureBoxLoading.Visible = true;
                }
            });
        Task HideLoadingAsync() =>
             Task.Run(() =>
             {
                 if (pictureBoxLoading.InvokeRequired)
                 {
                     pictureBoxLoading.Invoke(new Action(() => pictureBoxLoading.Visible = false));
                 }
                 else
                 {
                     pictureBoxLoading.Visible = false;
                 }
             });
        /// <summary>
        /// Fires after a device finishes sending data; the three steps run in order, saving the
        /// enroll data, clearing the device, then loading only active persons back into it.
        /// </summary>
        async  void StartSportClub(object sender, EventArgs e)
        {
            try
            {
                EnrollManage.GetEnrollManage(ContextGuid).OnCompleteOperation += Instance_OnCompleteOperation;
                await EnrollManage.GetEnrollManage(ContextGuid).SaveEnrollDataAsync();
                await EnrollManage.GetEnrollManage(ContextGuid).ClearEnrollOnDeviceAsync();
                await EnrollManage.GetEnrollManage(ContextGuid).PutEnrollActivePersonIntoDeviceAsync();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        private void Instance_OnCompleteOperation(object source, EventArgsNotify e)
        {
        }

        /// <summary>
        /// A count above zero starts the blink timer and shows the notify button; zero stops the
        /// timer and hides the button, and the button change is marshaled to the UI thread if
        /// needed.
        /// </summary>
        async Task CheckShowNotifyButtonAsync(CancellationToken token)
        {
            bool isExistNewNotif;
            try
            {
                int count = await EventArgsNotify.CountAllAsync(ContextGuid, EventNotifyEnumType.SubscribeNote, token);
                isExistNewNotif =  count > 0;
                if (isExistNewNotif)
                {
                    timerReadNotify.Start();
                }
                else
                {
                    timerReadNotify.Stop();
                }

                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() => btnNotifyMe.Visible = isExistNewNotif));
                }
                else
                {
                    btnNotifyMe.Visible = isExistNewNotif;
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        /// <summary>
        /// Each tick swaps the button between two shades of blue, which makes the button blink
        /// while the timer runs.
        /// </summary>
        private void TimerReadNotify_Tick(object sender, EventArgs e)
        {
            try
            {
                if (btnNotifyMe.BackColor == Color.FromArgb(94, 173, 244))
                {
                    btnNotifyMe.BackColor = Color.FromArgb(132, 193, 255);
                }
                else
                {
                    btnNotifyMe.BackColor = Color.FromArgb(94, 173, 244);
                }

                btnNotifyMe.Refresh();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        /// <summary>
        /// In most paths the close is canceled and the form hidden, so the application keeps
        /// running in the background and the cancel tokens below stop its pending work.
        /// </summary>
        async void FRMMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // A close request while already hidden is canceled outright.
                if (!Visible)
                {
                e.Cancel = true;
                return;

                }
                // After a language change the flag is reset and the close goes ahead, with no
                // prompt and no hiding.
                if (changedLanguage)
                {
                    changedLanguage = false;
                    return;
                }

                if (!_notshowUi)
                {
                // Without auto backup only a yes/no confirmation is asked; with it, the dialog
                // offers backup, no backup, or cancel of the exit.
                if (!TimeAttendanceDAL.Utility.Settings.BackupSetting.EnableAutoBackupAllPartions)
                {
                    if (FMessageBox.Show("آیا میخواهید از برنامه خارج شوید؟", Utilities.GetTranslate("[پیام سیستم]"), FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Question, FMessageBox.FMessageBoxDefaultButton.Button1) ==
                        DialogResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                else
                {
                    DialogResult did = FMessageBox.Show("آیا قبل از خروج، پشتیبان گیری انجام شود؟ ", Utilities.GetTranslate("[پیام سیستم]"), FMessageBox.FMessageBoxButtons.YesNoCancel, FMessageBox.FMessageBoxIcon.Question, FMessageBox.FMessageBoxDefaultButton.Button1, new List<string> { "بله", "خیر", "لغو خروج" });
                    if (did == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                    if (did == DialogResult.Yes)
                    {

                        string backupDir = Path.Combine(Application.StartupPath, TextResource.DefaultBackUPFolderName);
                        // A file with the backup folder's name is deleted first so that the
                        // directory can be created at that path.
                        if (File.Exists(backupDir))
                        {
                            File.Delete(backupDir);
                        }
                        if (!Directory.Exists(backupDir))
                        {
                            Directory.CreateDirectory(backupDir);
                        }
                        FRMExitAutoBackup frm = new FRMExitAutoBackup(ContextGuid, ContextGuid.GetSqlConnectionString(), ENSource.Attendance, backupDir, BackUpMethod.Replace);
                        
                        // Cancel must be set before the await, because this async void handler
                        // returns to the form at the first await and the close decision is read
                        // then.
                        e.Cancel = true;
                        await frm.ShowAsync(this);
                        frm.Dispose();
                    }
                }
                Utility.MessageBoxShowByNotif(true, NotificationEnum.Information, "پنجره برنامه حضور مخفی شد اما همچنان در پس زمینه در حال اجرا خواهد بود", "", 5);
                }
                timerLock.Stop();
                if (_tokenGetLastTaradods != null)
                {
                    _tokenGetLastTaradods.Cancel();
                }

                if (_tokenReportDevices != null)
                {
                    _tokenReportDevices.Cancel();
                }

                e.Cancel = true;
                Hide();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
            finally
            {
                // The finally runs on every path, including the early returns that cancel the
                // close, so the logout is logged each time the handler runs.
                Log.Information("نرم افزار حضور بسته شد " + "\r\n user: " + UserAttendance.SelectedUser.Name + "\r\n DB: " + TimeAttendanceDAL.ClsConnection.GetDbName(ContextGuid.GetSqlConnectionString()) +"\r\n by exit from main form");
                LogUserLogout(UserAttendance.SelectedUser.Name);
            }
        }
        #endregion
    }
}
