/*
 * Provides a Windows Forms base class that sets the form up right-to-left, optionally applies a
 * fixed font and scale, and translates its caption and controls whenever it becomes visible. It
 * keeps a "contents changed" flag and shows it as a trailing "*" on the caption. Setting the flag
 * replaces a cancellation token and starts a background wait; once the window handle exists, the
 * caption is updated on the UI thread through BeginInvoke. Focus and change handlers are passed to
 * a translation routine, which lets them highlight fields and raise the flag. Dispose cancels any
 * pending caption update and unhooks the form's events.
 */
using EntityCache;
using FormCustom.CurrencyTextBox;
using FormCustom.Forms;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;
using System.Linq;
using FormCustom.Extentions;
using PacketParser.Attendance.Access;
using System.IO;
using System.Drawing;
using PacketParser.DataBase;
using PacketParser.Processes.Config;

namespace FormCustom
{
    public class BaseForm : Cache.CacheBaseForm
    {
        #region Fields

        /// <summary>
        /// A relative file name, so both File.Exists and Help.ShowHelp resolve it against the
        /// process's current directory.
        /// </summary>
        private const string helpfile = "helpHozor.chm";

        #endregion

        #region Properties

        /// <summary>
        /// Holds the token only for the latest flag change. It cancels itself after 60000 ms, so a
        /// caption update still waiting for a window handle is dropped after one minute.
        /// </summary>
        private CancellationTokenSource _formChangeToken;
        private bool _isDisposed;
        private bool _isContentChanged;

        /// <summary>
        /// The flag is stored at once, but the caption changes later and asynchronously. When it is
        /// set several times quickly, earlier waits see their cancelled tokens and stop, and the
        /// surviving update reads the current field value, not the value it was started with.
        /// </summary>
        public bool IsFormContentsChanged
        {
            get => _isContentChanged;
            set
            {
                _isContentChanged = value;
                // Cancels the previous pending update before replacing its token, so at most one
                // update is live.
                _formChangeToken?.Cancel();
                _formChangeToken = new CancellationTokenSource(60000);
                var token = _formChangeToken.Token;
                UpdateIsFormContentsChanged(value, token);
            }
        }

        /// <summary>
        /// When true, setting the flag still stores it, but no caption update is scheduled and no
        /// "*" is added.
        /// </summary>
        protected bool NoCheckFormContentsChanged { get; set; }

        public string HelpState { get; set; } = "Main";

        public BaseFormConfig Config { get; private set; }

        #endregion

        /// <summary>
        /// A null config is replaced by a default one. Exceptions are logged and not rethrown, so a
        /// failure can leave the form only partly set up, for example without the VisibleChanged
        /// handler.
        /// </summary>
        protected BaseForm(string contextGuid, BaseFormConfig _config = null) : base(contextGuid)
        {
            try
            {
                if (_config == null)
                {
                    Config = new BaseFormConfig();
                }
                else
                {
                    Config = _config;
                }
                if (Config.ChangeFont)
                {
                    // The fixed font applies only when no cache exists for this context or the
                    // cached source is Accounting.
                    if (ClsCache.GetCache(contextGuid) == null || ClsCache.GetCache(contextGuid)?.Source == ENSource.Accounting)
                    {
                        // The 7x13 scale dimensions go with the Tahoma 8.25 font set below. The
                        // font's last argument is the GDI character set.
                        AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
                        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                        ClientSize = new System.Drawing.Size(784, 561);
                        Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 178);
                    }
                }
                // Lets the form's OnKeyDown see keys before the focused control does.
                KeyPreview = true;
                RightToLeft = RightToLeft.Yes;
                // Translation runs on every change of visibility, not only the first time the form
                // is shown.
                VisibleChanged += BaseForm_VisibleChanged;

            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        /// None of the protected constructor's setup runs here: Config stays null, the form is not
        /// right-to-left, and nothing is translated.
        /// </summary>
        public BaseForm() : base("")
        {

        }

        /// <summary>
        /// Runs synchronously from the property setter. The async update is started and its task
        /// discarded; its own exceptions are caught inside it.
        /// </summary>
        private void UpdateIsFormContentsChanged(bool value, CancellationToken token)
        {
            try
            {
                if (NoCheckFormContentsChanged)
                    return;
                if (IsDisposed || token.IsCancellationRequested)
                    return;
              var logger = LogCache.Instance.Value.Get("UiLogger");
                logger?.Information($"IsFormContentsChanged from {_isContentChanged} to {value}");
                _ = UpdateUiChangedAsync(token, logger);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Needs a window handle because BeginInvoke throws without one. The do-while always waits
        /// at least 500 ms, then polls every 500 ms. Task.Delay gets no token, so a cancellation is
        /// noticed only at the next check.
        /// </summary>
        private async Task UpdateUiChangedAsync(CancellationToken token, ILogger logger)
        {

            try
            {

                do
                {
                    await Task.Delay(500);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!IsHandleCreated);

                // Marshals the caption change onto the UI thread. The disposed and cancelled state
                // is checked again because it can change between posting and running.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        logger?.Information("IsFormContentsChanged Invoked. from text:"+Text);
                        // A "*" is added only when the caption isn't blank and doesn't already end
                        // in "*". Clearing removes every "*" anywhere in the caption: "Bill*"
                        // becomes "Bill", and "A*B*" becomes "AB".
                        if (_isContentChanged)
                        {
                            if (!string.IsNullOrEmpty(Text?.Trim()) && !NoCheckFormContentsChanged)
                                if (Text.Substring(Text.Length - 1, 1) != "*")
                                    Text += "*";
                        }
                        else
                        {
                            Text = Text.Replace("*", "");
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Picks a help topic from the sender's Name, reading it from an attribute on the matching
        /// AccessLevelClass section. When pState isn't "Main" or the name has no case, the topic
        /// stays empty and help still opens. Any exception, such as a null sender, is logged.
        /// </summary>
        public void ShowHelp(Control sender, string pState)
        {
            try
            {
                string nameOfForm = "";
                // If the help file is missing, nothing is shown and no error is raised.
                if (!File.Exists(helpfile))
                    return;
                string nameOfControl = sender.Name;
                if (pState == "Main")
                {
                    switch (nameOfControl)
                    {
                        case "FRMUserMain":
                        case "FRMUsers":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Users>(AccessLevelClass.Instance.Users, "UsersMain").Text;
                            break;
                        case "FRMDeviceMain":
                        case "FRMDevice":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Device>(AccessLevelClass.Instance.Device, "DeviceMain").Text;
                            break;
                        case "FRMCompanyMain":
                        case "FRMCompany":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Company>(AccessLevelClass.Instance.Company, "CompanyMain").Text;
                            break;
                        case "FRMHolidayMain":
                        case "FRMHoliday":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Vacation>(AccessLevelClass.Instance.Vacation, "VacationHolidays").Text;
                            break;
                        case "FRMShiftMain":
                        case "FRMCrtShift1":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Shift>(AccessLevelClass.Instance.Shift, "ShiftMain").Text;
                            break;
                        case "FRMCrtShiftNormal":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Shift>(AccessLevelClass.Instance.Shift, "ShiftNormal").Text;
                            break;
                        case "FRMCrtShiftShenavar":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Shift>(AccessLevelClass.Instance.Shift, "ShiftShenavar").Text;
                            break;
                        case "FrmCreateShift":
                        case "FRMCrtShiftCircle1":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Shift>(AccessLevelClass.Instance.Shift, "ShiftCircle").Text;
                            break;
                        case "FRMCrtShiftCircle2":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Shift>(AccessLevelClass.Instance.Shift, "ShiftCirclePage2").Text;
                            break;
                        case "FRMShift":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Shift>(AccessLevelClass.Instance.Shift, "ShiftUpdate").Text;
                            break;
                        case "FrmShiftProgrammable":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Shift>(AccessLevelClass.Instance.Shift, "ShiftProgrammable").Text;
                            break;
                        case "DefMorakhasiTypeMain":
                        case "DefMorakhasiType":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Vacation>(AccessLevelClass.Instance.Vacation, "VacationDefine").Text;
                            break;
                        case "FRMPersonel":
                        case "FRMSelectPersonel":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Personnel>(AccessLevelClass.Instance.Personnel, "PersonnelMain").Text;
                            break;
                        case "FRMHardwareCode":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Personnel>(AccessLevelClass.Instance.Personnel, "PersonnelHardWareCodeCust").Text;
                            break;
                        case "FrmHesab":
                        case "FrmHesabList":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<CodeingHesab>(AccessLevelClass.Instance.CodeingHesab, "CodeingHesabMain").Text;
                            break;
                        case "FRMGharardad":
                        case "FrmGharardadList":
                        case "FRMGharardadDet":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Gharardad>(AccessLevelClass.Instance.Gharardad, "GharardadMain").Text;
                            break;
                        case "FrmBaseYearsSalary":
                        case "FrmBaseYearsSalaryList":

                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<BaseYearsSalary>(AccessLevelClass.Instance.BaseYearsSalary, "BaseYearsSalaryMain").Text;
                            break;
                        case "RPTTaradod_Full":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Taradod>(AccessLevelClass.Instance.Taradod, "TaradodMain").Text;
                            break;
                        case "FRMATT_TaradodDet":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Taradod>(AccessLevelClass.Instance.Taradod, "TaradodEditManagement").Text;
                            break;
                        case "FrmGetDecision":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Taradod>(AccessLevelClass.Instance.Taradod, "TaradodChangeTypeTaradod").Text;
                            break;
                        case "RPTTaradod_Full_All":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Taradod>(AccessLevelClass.Instance.Taradod, "TaradodReportTaradodPersonnelOnADay").Text;
                            break;
                        case "RPTManage":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Taradod>(AccessLevelClass.Instance.Taradod, "TaradodReportAmarPersonnel").Text;
                            break;
                        case "FRMMorakhasiDaily":
                        case "FRMMorakhasiDailyMain":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Vacation>(AccessLevelClass.Instance.Vacation, "VacationMain").Text;
                            break;
                        case "FrmTypeTaradod":
                        case "FrmTypeTaradodList":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Taradod>(AccessLevelClass.Instance.Taradod, "TaradodDefine").Text;
                            break;
                        case "FrmReportMorakhasi":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Vacation>(AccessLevelClass.Instance.Vacation, "VacationReport").Text;
                            break;
                        case "FrmFishHoghogh":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<PacketParser.Attendance.Access.BillPrice>(AccessLevelClass.Instance.BillPrice, "BillPriceMain").Text;
                            break;
                        case "FrmFishList":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<PacketParser.Attendance.Access.BillPrice>(AccessLevelClass.Instance.BillPrice, "BillPriceReport").Text;
                            break;
                        case "FrmSanad":
                        case "FRMSanadMain":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Accounting>(AccessLevelClass.Instance.Accounting, "AccountingMain").Text;
                            break;
                        case "FRMRPTGenMain":
                        case "FRMRPTGen":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Reports>(AccessLevelClass.Instance.Reports, "ReportsGozareshSazPoya").Text;
                            break;
                        case "FrmLogUserList":
                        case "FrmLogUser":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Users>(AccessLevelClass.Instance.Users, "UsersReportLogs").Text;
                            break;
                        case "FrmRecieveData":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<Taradod>(AccessLevelClass.Instance.Taradod, "TaradodReciveDataOffLine").Text;
                            break;
                        case "FRMSetPass":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<SoftwareSetting>(AccessLevelClass.Instance.SoftwareSetting, "ChangePassword").Text;
                            break;
                        case "FRMSetting":
                            nameOfForm = PacketParser.Utilities.GetExtentionHelpURLAttr<SoftwareSetting>(AccessLevelClass.Instance.SoftwareSetting, "SoftwareSettingMain").Text;
                            break;
                    }
                }
                // Opens the topic in the help file, using sender as the parent control.
                Help.ShowHelp(sender, helpfile, HelpNavigator.Topic, nameOfForm);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        /// Skips the work when translation is off, the form is hidden, or it is disposed. It then
        /// replaces the caption with its translated value. The three handlers below are passed in
        /// an EventHolder to ControlUtilities.Transelate; in this class they are reached only
        /// through that call.
        /// </summary>
        private void BaseForm_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (!LanguageAndCalendar.Instance.TranslateUi()) return;
                if (!Visible) return;
                if (IsDisposed) return;
                Text = LanguageAndCalendar.Instance.GetValue(Text);
                EventHolder events = new EventHolder
                {
                    c_ControlChanged = c_ControlChanged,
                    c_OnLeave = c_OnLeave,
                    c_OnEnter = c_OnEnter
                };
                ControlUtilities.Transelate(this, null, events);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }


        }

        private void BaseForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Wraps the base call so exceptions from KeyDown handlers are logged instead of
        /// propagating.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                base.OnKeyDown(e);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// base.OnLoad raises the Load event, so exceptions in subscribers' Load code are logged
        /// here rather than thrown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// The null-coalescing test returns when Config is null (null ?? true gives true) or when
        /// ChangeBackColor is false. Highlighting happens only when Config exists and
        /// ChangeBackColor is true. A sender that isn't a Control throws on the cast, and the
        /// exception is logged.
        /// </summary>
        private void c_OnEnter(object sender, EventArgs e)
        {
            try
            {
                if (!Config?.ChangeBackColor ?? true)
                    return;
                ((Control)sender).BackColor = Color.Yellow;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Uses the same test as the enter handler. It sets White rather than restoring the
        /// control's earlier colour.
        /// </summary>
        private void c_OnLeave(object sender, EventArgs e)
        {
            try
            {
                if (!Config?.ChangeBackColor ?? true)
                    return;
                ((Control)sender).BackColor = Color.White;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Only ever sets the flag to true. Clearing it, and so removing the "*", is left to code
        /// that sets the property to false.
        /// </summary>
        private void c_ControlChanged(object sender, EventArgs e)
        {
            try
            {
                // The exact runtime type is compared, so a control derived from a listed type does
                // not mark the form changed unless its own type is listed. Any control derived from
                // TextBoxBase counts.
                var t = ((Control)sender).GetType();
                if (t == typeof(ComboBox) || t == typeof(DevComponents.DotNetBar.Controls.ComboBoxEx) || t == typeof(NumericUpDown)
                    || t == typeof(DevComponents.DotNetBar.Controls.MaskedTextBoxAdv) || t == typeof(CheckBox) || t == typeof(TextBoxFa)
                    || t == typeof(DateBoxFa) || typeof(TextBoxBase).IsAssignableFrom(t))
                    IsFormContentsChanged = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The _isDisposed guard makes repeated calls no-ops, so base.Dispose runs once. The token
        /// is cancelled before the base dispose so that pending caption updates stop.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                _formChangeToken?.Cancel();
                _formChangeToken?.Dispose();
                _formChangeToken = null;
                FormClosed -= BaseForm_FormClosed;
                VisibleChanged -= BaseForm_VisibleChanged;

                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        /// This hides Control.IsDisposed rather than overriding it, so calls through a Control
        /// reference get the base value. Inside this class it also reports true as soon as Dispose
        /// has started, before base.Dispose finishes.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
    }
}
