/*
 * Edits one attendance department: its name, its admin person, an auto-accept rule and the SMS
 * notification settings kept in the department's metadata. The constructor builds the controls,
 * keeps the given object and starts SetDataAsync on a pool thread. SetDataAsync fetches the SMS
 * account, waits for the window handle and then fills the controls through BeginInvoke, while
 * LoadAdminAsync resolves the admin's name the same way. _adminGuid is shared state: it is read
 * from the object on load, replaced by the person picker and written back on accept. Accept copies
 * every control into CurrentObject, saves it and closes with OK only when the save reports no
 * error.
 */
using ClientHub.AccountingHubs;
using FormCustom.Cache;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Attendance;
using PacketParser.Entities;
using PacketParser.Entities.MetaData.Attendance;
using PacketParser.Payamak.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORPerson;

namespace TimeAttendanceUI.Departments
{
    public partial class frmDepartment : CacheBaseForm
    {
        /// <summary>
        /// Set by the Dispose override; IsDisposed combines it with the base flag so the background
        /// loaders stop touching controls once the form is gone.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Guid of the department's admin person; null or Guid.Empty means no admin, and
        /// LoadAdminAsync then shows an empty name.
        /// </summary>
        private Guid? _adminGuid;
        /// <summary>
        /// Template box that was clicked last and is the target of the placeholder buttons; while
        /// it is null those buttons do nothing.
        /// </summary>
        private TextBox _whichTextBoxClicked;
        /// <summary>
        /// Belongs to the admin lookup started by the person picker; it is cancelled when another
        /// person is picked and times out on its own after 60000 ms.
        /// </summary>
        private CancellationTokenSource _adminToken;

        /// <summary>
        /// Payamak service for sms accounts management
        /// </summary>
        private readonly PayamakClientHubInstances _payamakService;

        /// <summary>
        /// Department being edited. Accept, the SMS account picker and the account delete button
        /// all change this object in place.
        /// </summary>
        public EntityCache.Business.Attendance.AttDepartmentBusiness CurrentObject { get; private set; }

        /// <summary>
        /// Hides the base property so that the background loops also see the flag set by this
        /// form's own Dispose.
        /// </summary>
        public new bool IsDisposed
        {
            get { return base.IsDisposed || _isDisposed; }
        }

        /// <summary>
        /// Loads the SMS account title off the UI thread, then posts every control update to the UI
        /// thread in one batch.
        /// </summary>
        private async Task SetDataAsync(CancellationToken token = default)
        {
            try
            {
                ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount> smsNetAccount = null;
                _adminGuid = CurrentObject?.AdminGuid;
                // Runs on its own and is not awaited, so the admin name may appear before or after
                // the other fields.
                _ = Task.Run(() => LoadAdminAsync(token));
                if (CurrentObject?.MetaData?.AdminSms?.EnablePayamak == true)
                {
                    // An account id of 0 is replaced by 10000 before the lookup, and the metadata
                    // keeps that value, so a later save stores 10000.
                    if (CurrentObject.MetaData.AdminSms.IdSamane == 0) CurrentObject.MetaData.AdminSms.IdSamane = 10000;
                    smsNetAccount = await _payamakService.SmsNetAccount
                        .GetByIdAsync(CurrentObject.MetaData.AdminSms.IdSamane);
                }

                // The constructor starts this method before the form is shown, and BeginInvoke
                // needs a window handle. The loop checks every 100 ms until the handle exists, the
                // form is disposed or the token is cancelled.
                while (!IsDisposed && !token.IsCancellationRequested && !IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;
                // Checks run again inside the delegate because the form can close between posting
                // the call and running it.
                this.BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        TxtName.Text = CurrentObject?.Name ?? "";
                        // MetaData is used without a null check here. If it is null, the exception
                        // goes to the catch below and the remaining controls keep their designer
                        // values.
                        ChbAutomateAccept.Checked = CurrentObject.MetaData.AdminSetting?.AcceptAutomate ?? false;
                        // NumericUpDown throws when the value lies outside its 0 to 1439 range;
                        // the exception is caught and logged, and the assignments after it are
                        // skipped.
                        NumForAutomateAccept.Value = CurrentObject.MetaData.AdminSetting?.AcceptAutomateMinutes ?? 0;
                        // The SMS panel starts disabled and is enabled only when SMS metadata
                        // exists and EnablePayamak is true.
                        groupPanel2.Enabled = false;
                        if (CurrentObject?.MetaData?.AdminSms != null)
                        {
                            CBPayamakEnable.Checked = CurrentObject.MetaData.AdminSms.EnablePayamak;
                            groupPanel2.Enabled = CBPayamakEnable.Checked;
                            // The hour boxes take 0 to 23 for the start and 0 to 24 for the end. A
                            // stored value outside that range throws and stops the remaining
                            // assignments.
                            NumSendSmsFromClock.Value = CurrentObject.MetaData.AdminSms.SendSmsFromClockOfDay;
                            NumSendSmsToClock.Value = CurrentObject.MetaData.AdminSms.SendSmsToClockOfDay;
                            NumSendTaradodSmsMaxMinutes.Value =
                                CurrentObject.MetaData.AdminSms.SendTaradodSmsMaxMinutes;
                            NumSendIncompleteSmsFromClock.Value =
                                CurrentObject.MetaData.AdminSms.SendIncompleteSmsFromClock;
                            NumSendIncompleteSmsToClock.Value =
                                CurrentObject.MetaData.AdminSms.SendIncompleteSmsToClock;
                            NumSendAbsentSmsMinMinutesAfterShift.Value =
                                CurrentObject.MetaData.AdminSms.SendAbsentSmsMinMinutesAfterShift;
                            TxtAdminMobs.Text = CurrentObject.MetaData.AdminSms.PayamakManageAdminMobs;
                            ChbSmsVManage.Checked = CurrentObject.MetaData.AdminSms.SendVorodManage;
                            TxtsSmsManageV.Text = CurrentObject.MetaData.AdminSms.PayamakManageVorod;
                            TxtsSmsManageV.Enabled = ChbSmsVManage.Checked;
                            ChbSmsKHManage.Checked = CurrentObject.MetaData.AdminSms.SendKhorojManage;
                            TxtsSmsManageKH.Text = CurrentObject.MetaData.AdminSms.PayamakManageKhoroj;
                            TxtsSmsManageKH.Enabled = ChbSmsKHManage.Checked;
                            ChbSMSAbsentManager.Checked =
                                CurrentObject.MetaData.AdminSms.IsSendSmsAbsentManager;
                            TxtSmsAbsentManager.Text = CurrentObject.MetaData.AdminSms.SmsAbsentManager;
                            TxtSmsAbsentManager.Enabled = ChbSMSAbsentManager.Checked;
                            chkBxIncompleteManager.Checked =
                                CurrentObject.MetaData.AdminSms.IsSendSmsIncompleteManager;
                            TxtSmsIncompleteManager.Text = CurrentObject.MetaData.AdminSms.SmsIncompleteManager;
                            TxtSmsIncompleteManager.Enabled = chkBxIncompleteManager.Checked;
                            // Empty when SMS is disabled, because the account fetch was skipped.
                            TxtSamaneSMS.Text = smsNetAccount?.value?.Title ?? "";
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Resolves the admin's full name and writes it to txtAdmin. A missing guid or an unknown
        /// person gives an empty name, which clears the box.
        /// </summary>
        private async Task LoadAdminAsync(CancellationToken token = default)
        {
            try
            {
                var adminName = "";
                if ((_adminGuid ?? Guid.Empty) != Guid.Empty)
                {
                    var person = await Person.GetBypersonGuidAsync(ContextGuid, _adminGuid.Value, token);
                    adminName = person?.FullName ?? "";
                }

                // Same handle wait as in SetDataAsync, because the first call can run before the
                // form is shown.
                while (!IsDisposed && !token.IsCancellationRequested && !IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;
                this.BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        txtAdmin.Text = adminName;
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The flag turns repeated calls into no-ops. FormClosed calls Dispose(true), and the form
        /// can be disposed again afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Starts SetDataAsync without a token, so only disposal of the form stops its handle wait.
        /// </summary>
        public frmDepartment(string contextGuid, EntityCache.Business.Attendance.AttDepartmentBusiness str) :
            base(contextGuid, false)
        {
            try
            {
                InitializeComponent();
                CurrentObject = str;
                _payamakService = PayamakClientHubInstances.GetInstance(contextGuid);
                _ = Task.Run(() => SetDataAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Writes all controls into CurrentObject, saves it and either shows the errors or closes
        /// with OK.
        /// </summary>
        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A new guid is made only for an unsaved department, so editing keeps the existing
                // identity.
                CurrentObject.Guid = CurrentObject.Guid == Guid.Empty ? Guid.NewGuid() : CurrentObject.Guid;
                CurrentObject.AdminGuid = _adminGuid;
                CurrentObject.Name = TxtName.Text;
                // Marked InsertRequested for both new and existing departments.
                CurrentObject.ServerStatus = ServerStatusForClient.InsertRequested;
                // Missing metadata sections are created first so the assignments below cannot hit
                // null.
                CurrentObject.MetaData = CurrentObject.MetaData ?? new AttDepartmentMetaData();
                CurrentObject.MetaData.AdminSetting = CurrentObject.MetaData.AdminSetting ??
                                                      new AttDepartmentAdminSetting();
                CurrentObject.MetaData.AdminSetting.AcceptAutomate = ChbAutomateAccept.Checked;
                CurrentObject.MetaData.AdminSetting.AcceptAutomateMinutes = CurrentObject.MetaData.AdminSetting.AcceptAutomateMinutes =
                    (int)NumForAutomateAccept.Value;
                CurrentObject.MetaData.AdminSms = CurrentObject.MetaData.AdminSms ?? new AttDepartmentAdminSms();
                CurrentObject.MetaData.AdminSms.EnablePayamak = CBPayamakEnable.Checked;
                CurrentObject.MetaData.AdminSms.SendSmsFromClockOfDay = NumSendSmsFromClock.Value;
                CurrentObject.MetaData.AdminSms.SendSmsToClockOfDay = NumSendSmsToClock.Value;
                CurrentObject.MetaData.AdminSms.SendTaradodSmsMaxMinutes = NumSendTaradodSmsMaxMinutes.Value;
                CurrentObject.MetaData.AdminSms.SendIncompleteSmsFromClock = NumSendIncompleteSmsFromClock.Value;
                CurrentObject.MetaData.AdminSms.SendIncompleteSmsToClock = NumSendIncompleteSmsToClock.Value;
                CurrentObject.MetaData.AdminSms.SendAbsentSmsMinMinutesAfterShift =
                    NumSendAbsentSmsMinMinutesAfterShift.Value;
                CurrentObject.MetaData.AdminSms.PayamakManageAdminMobs = TxtAdminMobs.Text;
                CurrentObject.MetaData.AdminSms.SendVorodManage = ChbSmsVManage.Checked;
                CurrentObject.MetaData.AdminSms.PayamakManageVorod = TxtsSmsManageV.Text;
                CurrentObject.MetaData.AdminSms.SendKhorojManage = ChbSmsKHManage.Checked;
                CurrentObject.MetaData.AdminSms.PayamakManageKhoroj = TxtsSmsManageKH.Text;
                CurrentObject.MetaData.AdminSms.IsSendSmsAbsentManager = ChbSMSAbsentManager.Checked;
                CurrentObject.MetaData.AdminSms.SmsAbsentManager = TxtSmsAbsentManager.Text;
                CurrentObject.MetaData.AdminSms.IsSendSmsIncompleteManager = chkBxIncompleteManager.Checked;
                CurrentObject.MetaData.AdminSms.SmsIncompleteManager = TxtSmsIncompleteManager.Text;
                // Either the save result or the caught exception ends up in res, and the finally
                // block decides on res alone.
                res.AddReturnedValue(await CurrentObject.SaveAsync(system, true));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // On an error the message is shown and the form stays open so the user can fix the
                // input; on success Close raises FormClosed, which disposes the form.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Disposes as soon as the form closes, which sets the flag that the background loaders
        /// check.
        /// </summary>
        private void frmDepartment_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Opens the person picker in the font from the program settings. On OK it replaces the
        /// admin guid and reloads the name, cancelling any lookup started earlier by this picker.
        /// </summary>
        private async void BTNMoreG_Click(object sender, EventArgs e)
        {
            try
            {
                var settings =
                    await TimeAttendanceDAL.Settings.TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid);
                var frm = new Forms.Person.FrmSelectPersonel(ContextGuid, true, settings.FontProgram);
                if (await frm.ShowAsync(this) != DialogResult.OK) return;
                _adminGuid = frm.SelectedPerson.Guid;
                _adminToken?.Cancel();
                _adminToken = new CancellationTokenSource(60000);
                var token = _adminToken.Token;
                _ = Task.Run(() => LoadAdminAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// KeyPreview is on in the designer, so the form gets these keys before the focused control
        /// does.
        /// </summary>
        private void frmDepartment_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.F5:
                        BtnAccept.PerformClick();
                        break;
                    case Keys.Escape:
                        BtnCancel.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Only enables or disables the panel; Accept saves the panel's values in either state.
        /// </summary>
        private void CBPayamakEnable_CheckedChanged(object sender, EventArgs e)
        {
            groupPanel2.Enabled = CBPayamakEnable.Checked;
        }

        /// <summary>
        /// Each template box can be edited only while its checkbox is ticked.
        /// </summary>
        private void ChbSmsVManage_CheckedChanged(object sender, EventArgs e)
        {
            TxtsSmsManageV.Enabled = ChbSmsVManage.Checked;
        }

        private void ChbSmsKHManage_CheckedChanged(object sender, EventArgs e)
        {
            TxtsSmsManageKH.Enabled = ChbSmsKHManage.Checked;
        }

        private void ChbSMSAbsentManager_CheckedChanged(object sender, EventArgs e)
        {
            TxtSmsAbsentManager.Enabled = ChbSMSAbsentManager.Checked;
        }

        private void chkBxIncompleteManager_CheckedChanged(object sender, EventArgs e)
        {
            TxtSmsIncompleteManager.Enabled = chkBxIncompleteManager.Checked;
        }

        /// <summary>
        /// Opens the SMS account list. On OK the account id goes into the metadata at once, before
        /// Accept, so the change stays on CurrentObject even if the dialog is then cancelled.
        /// </summary>
        private async void BtnMoreSms_Click(object sender, EventArgs e)
        {
            try
            {
                TxtSamaneSMS.Focus();
                var frm = new PayamakUi.Users.FRMAccountMain(ContextGuid);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    // Creates the metadata and its SMS section when missing, so the id below has
                    // somewhere to go.
                    CurrentObject.MetaData = CurrentObject.MetaData ?? new AttDepartmentMetaData
                    {
                        AdminSms = new AttDepartmentAdminSms()
                    };
                    CurrentObject.MetaData.AdminSms = CurrentObject.MetaData.AdminSms ?? new AttDepartmentAdminSms();
                    CurrentObject.MetaData.AdminSms.IdSamane = frm.SelectedAcount.Id;
                    TxtSamaneSMS.Text = frm.SelectedAcount.Title;
                }

                // The account dialog is disposed whatever the user chose.
                frm.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Clears the chosen account by setting its id to 0. It does nothing when there is no SMS
        /// metadata, because then no account is stored.
        /// </summary>
        private void BtnDeleteAcc_Click(object sender, EventArgs e)
        {
            try
            {
                if (CurrentObject?.MetaData?.AdminSms == null) return;
                CurrentObject.MetaData.AdminSms.IdSamane = 0;
                TxtSamaneSMS.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// All seven placeholder buttons share this handler. It wraps the button text in angle
        /// brackets, so the button "نام" types "&lt;نام&gt;" at the caret of the last clicked
        /// template box.
        /// </summary>
        private void BtnPerName_Click(object sender, EventArgs e)
        {
            try
            {
                var senderButton = (Control)sender;
                var insertStr = "<" + senderButton.Text + ">";
                if (_whichTextBoxClicked == null) return;
                _whichTextBoxClicked.Focus();
                // SendKeys types into whichever control has focus, which is why the focus is moved
                // first.
                SendKeys.Send(insertStr);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// All four template boxes share this handler. Whichever box was clicked last becomes the
        /// target of the placeholder buttons.
        /// </summary>
        private void TxtsSmsManageV_Click(object sender, EventArgs e)
        {
            try
            {
                _whichTextBoxClicked = (TextBox)sender;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
