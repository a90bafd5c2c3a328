/*
 * Provides a right-to-left base form that marks its title with an asterisk when edited input
 * controls change, translates control texts through LanguageAndCalendar each time the form becomes
 * visible, highlights focused input controls, and opens topics in a compiled help file chosen by
 * form name. Setting IsFormContentsChanged cancels the previous token source and starts a
 * two-stage chain: UpdateIsFormContentsChangedAsync waits for a window handle and marshals to the
 * UI thread, then UpdateUiChangedAsync queues the title edit. The chain, BaseForm_VisibleChanged
 * and Dispose share _isContentChanged, _formChangeToken and the IsDisposed flag, and each stage
 * stops as soon as the form is disposed or its token is cancelled. Change tracking is wired either
 * by a derived form calling AddControlChanged or by ChangeControlTextAsync during translation, and
 * both route into c_ControlChanged.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using PacketParser;
using PacketParser.Attendance.Access;
using PacketParser.Entities;
using System.Drawing;
using System.Threading;
using System.IO;
using System.Threading.Tasks;
using DevComponents.DotNetBar.Controls;
using FormCustom.CurrencyTextBox;
using Serilog;

namespace FormCustom
{
    /// <summary>
    /// Passes the context GUID on to CacheBaseForm; the same GUID is also used in the constructor
    /// to look up the cached entity that decides whether the font is replaced.
    /// </summary>
    public class BaseForm : FormCustom.Cache.CacheBaseForm
    {
        /// <summary>
        /// Holds the token source of the most recent title-update chain only; the setter cancels
        /// and replaces it, so an older chain that wakes later sees cancellation and quits.
        /// </summary>
        private CancellationTokenSource _formChangeToken;
        /// <summary>
        /// Set at the start of Dispose and combined into IsDisposed, so pending async stages stop
        /// even before base disposal finishes, and Dispose runs its body at most once.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Backing value that the queued UI stage reads when it runs, so the title reflects the
        /// latest value rather than the one that was current when the stage was scheduled.
        /// </summary>
        private bool _isContentChanged = false;
        /// <summary>
        /// Relative file name, so both File.Exists and Help.ShowHelp resolve it against the
        /// process's current working directory.
        /// </summary>
        private const string helpfile = "helpHozor.chm";
        /// <summary>
        /// Every assignment, even of an unchanged value, restarts the title-update chain;
        /// c_ControlChanged assigns true on each qualifying edit.
        /// </summary>
        public bool IsFormContentsChanged { 
            get => _isContentChanged;
            set
            {
                _isContentChanged = value;
                
                // لغو پروسه قبلی و شروع جدید
                _formChangeToken?.Cancel();
                // The 60 000 ms timeout cancels the token on its own, so a chain on a form whose
                // handle is never created stops polling after one minute.
                _formChangeToken = new CancellationTokenSource(60_000);
                
                // استفاده از CancellationToken برای کنترل بهتر
                var token = _formChangeToken.Token;
                // Fire-and-forget; both stages catch and log their own exceptions, so the
                // discarded task is never observed faulting.
                _ = UpdateIsFormContentsChangedAsync(value, token); 
            }
        }

        public BaseFormConfig Config { get; private set; }
        /// <summary>
        /// Hides Control.IsDisposed so the async stages treat the form as gone as soon as Dispose
        /// has begun, not only after the base class finished.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// A null config becomes a default BaseFormConfig. The font and size are replaced only when
        /// Config.ChangeFont is true and the cached entity for contextGuid is missing or its Source
        /// is not ENSource.API.
        /// </summary>
        protected BaseForm(string contextGuid, BaseFormConfig _config = null) : base(contextGuid)
        {
            try
            {
                Config = _config ?? new BaseFormConfig();
                if (Config.ChangeFont)
                {
                    // The empty branch leaves a context whose cached source is API with the
                    // designer's own scaling, size and font.
                    if (EntityCache.ClsCache.GetCache(contextGuid) != null && (EntityCache.ClsCache.GetCache(contextGuid)?.Source == PacketParser.Entities.ENSource.API))
                    {
                    }
                    else
                    {

                        // Sets the font-based scaling baseline together with a fixed 784x561
                        // client size and the Tahoma 8.25 bold font below.
                        this.AutoScaleDimensions = new SizeF(7F, 13F);
                        this.AutoScaleMode = AutoScaleMode.Font;

                        this.ClientSize = new Size(784, 561);
                        this.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point,
                                             ((Byte)(178)));
                    }
                }

                // KeyPreview lets the form's OnKeyDown see key presses before the focused control
                // does.
                this.KeyPreview = true;
                this.RightToLeft = RightToLeft.Yes;

                // Translation is tied to every visibility change, not to a single load, so showing
                // the form again walks its controls again.
                this.VisibleChanged += BaseForm_VisibleChanged;
            }
            catch (Exception ex)
            {
                // Failures are logged rather than rethrown, so construction of a derived form
                // still continues.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Uses an empty context. Config stays null and VisibleChanged is not hooked, so this form
        /// gets no automatic translation and c_OnEnter and c_OnLeave fall back to no highlight.
        /// </summary>
        public BaseForm()
            : base("")
        {
        }

        /// <summary>
        /// First stage of the title update: it polls for a handle off the UI thread, because
        /// BeginInvoke needs one, then hands over to the second stage on the UI thread.
        /// </summary>
        private async Task UpdateIsFormContentsChangedAsync(bool value, CancellationToken token)
        {
            try
            {
                // بررسی لغو توکن و آنمان شـچک کردن هندل
                if (token.IsCancellationRequested || this.IsDisposed)
                    return;

                // The do-while always waits at least one 100 ms delay, even when the handle
                // already exists. Three edits within 100 ms therefore cancel the first two chains
                // at their next check, and only the last reaches the UI thread.
                do
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || this.IsDisposed) return;
                } while (!this.IsHandleCreated);

                // استفاده از Invoke در صورت نیاز برای انجام عملیات روی UI
                if (token.IsCancellationRequested || this.IsDisposed) return;
                // BeginInvoke queues the delegate on the UI thread and returns at once, so this
                // task ends without waiting for the title to change.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // When the derived form sets oz, no title change is scheduled.
                        if(oz)
                        {
                            return;
                        }
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                            // The named logger may be absent, which is why it is only used through
                            // null-conditional calls here and in the second stage.
                            var logger =  LogCache.Instance.Value.Get("UiLogger");

                        logger?.Information(string.Format("IsFormContentsChanged from {0} to {1}", _isContentChanged, value));

                        // Runs on the UI thread with a handle already created, so the second stage
                        // skips its polling loop and queues one more UI callback.
                        _ = UpdateUiChangedAsync(token, logger);
                    }
                    catch (Exception e)
                    {
                        Serilog.Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }

        }
        private bool isvisible = false;
        /// <summary>
        /// Second stage: it rechecks disposal and cancellation inside its UI callback, because a
        /// newer assignment can cancel the token between queuing and running.
        /// </summary>
        private async Task UpdateUiChangedAsync(CancellationToken token, Serilog.ILogger logger)
        {
            try
            {

                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested) return;
                }

                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;


                        logger?.Information("IsFormContentsChanged Invoked. from text:" + this.Text);
                        

                        // Reads the field at callback time instead of the value that started the
                        // chain.
                        if (_isContentChanged)
                        {
                            // Empty or whitespace-only titles are left alone, and oz suppresses
                            // the marker. For example, "Personnel" becomes "Personnel*", while
                            // "Personnel*" stays the same because its last character is already an
                            // asterisk.
                            if(!string.IsNullOrEmpty(this.Text?.Trim()) && !oz)
                            {
                                if (this.Text.Substring(this.Text.Length - 1, 1) != "*")
                                {
                                    this.Text += "*";
                                }
                            }
                        }
                        else
                        {

                            // Removes every asterisk in the title, not only a trailing one. "A*B*"
                            // becomes "AB".
                            this.Text = this.Text.Replace("*", "");
                        }
                    }
                    catch (Exception e)
                    {
                        Serilog.Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }

        }

        /// <summary>
        /// پیمایش بازگشتی تمام کنترل‌های فرم و تبدیل متن آن‌ها بر اساس فایل زبان
        /// </summary>
        /// <param name="objects">مجموعه کنترل‌های موجود در فرم یا هر کنترل فرزند</param>
        private async Task CeckControlAsync(Control.ControlCollection objects)
        {
            try
            {
                // Checked again at every recursion level, so switching translation off stops the
                // walk at the next collection.
                if(!PacketParser.LanguageAndCalendar.Instance.TranslateUi())
                {
                    return;
                }

                // Controls are processed one after another, and each await finishes a control
                // (including any user-control subtree) before the next one starts.
                foreach (Control c in objects)
                {
                    // Each visited control also gets a TextChanged handler. A user control's
                    // children are walked by ChangeControlTextAsync, so they are not visited here.
                    await ChangeControlTextAsync(c);

                    if (c.Controls.Count > 0 && !(c is UserControl))
                        await CeckControlAsync(c.Controls);
                }
                return;
            }
            catch (Exception e)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
            }

        }

        /// <summary>
        /// Translates one control's visible texts according to its type, then subscribes
        /// c_ControlChanged and, for input types, the focus highlight handlers. Any exception ends
        /// the work for this control only and is logged.
        /// </summary>
        public async Task ChangeControlTextAsync(Control item)
        {
            try
            {
                // Mnemonic ampersands are stripped before the lookup, so "&Save" is looked up as
                // "Save". TextBox instances keep their text untouched.
                if (item.Text.Contains("&") && item as TextBox == null)
                    item.Text = item.Text.Replace("&", "");

                // Only column header texts of a grid are translated; cell values are left as they
                // are.
                if (item is DataGridView gvItem)

                {
                    foreach (DataGridViewColumn col in gvItem.Columns)
                        col.HeaderText = PacketParser.LanguageAndCalendar.Instance.GetValue(col.HeaderText, Config.ChangeOriginalKey);
                }
                else switch (item)
                    {
                        case RibbonBar rbiItem:
                            // Only the bar's direct items are translated; sub-items inside them
                            // are not walked.
                            foreach (BaseItem ribbonItem in rbiItem.Items)
                            {
                                ribbonItem.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(ribbonItem.Text, Config.ChangeOriginalKey);
                            }
                            break;
                        case RibbonControl rcItem:
                            foreach (BaseItem ribbonItem in rcItem.Items)
                            {
                                ribbonItem.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(ribbonItem.Text, Config.ChangeOriginalKey);
                            }

                            break;
                        case DevComponents.DotNetBar.TabControl tabItem:
                            foreach (TabItem t1 in tabItem.Tabs)
                            {
                                t1.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(t1.Text, Config.ChangeOriginalKey);
                            }
                            break;
                        // Each tab is cast to SuperTabItem, so a tab of another type throws
                        // InvalidCastException, which the outer catch logs and which skips the
                        // rest of this control, including its handler wiring.
                        case SuperTabControl stcItem:
                            foreach (var s1 in stcItem.Tabs)
                            {
                                ((SuperTabItem)s1).Text = PacketParser.LanguageAndCalendar.Instance.GetValue(((SuperTabItem)s1).Text, Config.ChangeOriginalKey);
                            }

                            break;
                        // Only split buttons, status labels and drop-down buttons are accepted.
                        // Any other item throws, the catch logs it, and the remaining items and
                        // the TextChanged wiring for this strip are skipped.
                        case StatusStrip statusStrip:
                            foreach (var i in statusStrip.Items)
                            {
                                if (i is ToolStripSplitButton statusBarSplitbutton1)
                                {
                                    statusBarSplitbutton1.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(statusBarSplitbutton1.Text, Config.ChangeOriginalKey);
                                }
                                else if (i is ToolStripStatusLabel statusBarlabelitem1)
                                {
                                    statusBarlabelitem1.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(statusBarlabelitem1.Text, Config.ChangeOriginalKey);
                                }
                                else if (i is ToolStripDropDownButton statusBarlabelitem2)
                                {
                                    statusBarlabelitem2.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(statusBarlabelitem2.Text, Config.ChangeOriginalKey);
                                }
                                else
                                {
                                    throw new Exception("statusStrip.Items contains not defined type(" + i.GetType().Name + ")");
                                }
                            }
                            break;
                        // Translates only the menu's top-level items, not their drop-down
                        // children.
                        case ContextMenuStrip contextMenuStrip:
                            foreach (ToolStripItem c in contextMenuStrip.Items)
                            {

                                c.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(c.Text, Config.ChangeOriginalKey);
                            }
                            break;
                        // User control children are translated here, so CeckControlAsync does
                        // not visit them again through the Controls collection.
                        case UserControl uc:
                            // Translates the user control's own context menu before its children
                            // are walked.
                            if (uc.ContextMenuStrip != null && uc.ContextMenuStrip.Items.Count > 0)
                                foreach (ToolStripItem c1 in uc.ContextMenuStrip.Items)
                                {
                                    c1.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(c1.Text, Config.ChangeOriginalKey);
                                }
                            await CeckControlAsync(uc.Controls);
                            break;

                        // Walks up to six menu levels, from the top items down through five nested
                        // DropDownItems levels; deeper items keep their text. Top-level items are
                        // cast to ToolStripMenuItem, so another item kind there throws and ends
                        // this control's translation through the catch.
                        case MenuStrip menuStrip:
                            foreach (ToolStripMenuItem o in menuStrip.Items)
                            {
                                o.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(o.Text, Config.ChangeOriginalKey);

                                foreach (var m in o.DropDownItems)
                                {
                                    // The is checks skip items without drop-downs, such as
                                    // separators, at every nested level.
                                    if (m is ToolStripDropDownItem submu3)
                                    {
                                        submu3.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(submu3.Text, Config.ChangeOriginalKey);

                                        foreach (var n in submu3.DropDownItems)
                                        {
                                            if (n is ToolStripDropDownItem submu2)
                                            {
                                                submu2.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(submu2.Text, Config.ChangeOriginalKey);

                                                foreach (var mi in submu2.DropDownItems)
                                                {
                                                    if (mi is ToolStripDropDownItem submuitem)
                                                    {
                                                        submuitem.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(submuitem.Text, Config.ChangeOriginalKey);

                                                        foreach (var item1 in submuitem.DropDownItems)
                                                        {
                                                            if (item1 is ToolStripDropDownItem submuitem2)
                                                            {
                                                                submuitem2.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(submuitem2.Text, Config.ChangeOriginalKey);

                                                                foreach (var item2 in submuitem2.DropDownItems)
                                                                {
                                                                    if (item2 is ToolStripDropDownItem submuitem3)
                                                                    {
                                                                        submuitem3.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(submuitem3.Text, Config.ChangeOriginalKey);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }



                            }
                            break;
                        // Plain controls translate their own text and the top-level items of any
                        // attached context menu.
                        default:
                            item.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(item.Text, Config.ChangeOriginalKey);

                            if (item.ContextMenuStrip != null && item.ContextMenuStrip.Items.Count > 0)
                                foreach (ToolStripItem c1 in item.ContextMenuStrip.Items)
                                {
                                    c1.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(c1.Text, Config.ChangeOriginalKey);
                                }

                            break;
                    }
                // Subscribed only after translation, so the text assignments above do not mark the
                // form as changed.
                item.TextChanged += c_ControlChanged;

                Type t = item.GetType();

                // This compares exact types, so subclasses of these controls are not matched; any
                // text box counts.
                if (t == typeof(ComboBox) ||
            t == typeof(ComboBoxEx) ||
            t == typeof(NumericUpDown) ||
            t == typeof(MaskedTextBoxAdv) ||
            t == typeof(CheckBox) ||
            t == typeof(TextBoxFa) ||
            t == typeof(DateBoxFa) ||
            item is TextBoxBase)
                {
                    // Enter paints the control yellow and Leave paints it white, when Config
                    // enables it.
                    item.Leave += c_OnLeave;
                    item.Enter += c_OnEnter;
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// ShowHelp takes its state as the pState argument and does not read this property.
        /// </summary>
        public string HelpState { get; set; } = "Main";
        /// <summary>
        /// نمایش فایل راهنما
        /// </summary>
        public void ShowHelp(Control sender, string pState)
        {
            try
            {
                // Stays empty when the state is not "Main" or the form name has no case, and is
                // then passed to Help.ShowHelp as is.
                string url = "";
                // Without the help file nothing is shown and no error is logged.
                if (!File.Exists(helpfile))
                {
                    return;
                }

                // Matching uses the sender's Name with C# string switch semantics, which are exact
                // and case-sensitive, so "FrmUsers" would not match "FRMUsers".
                string fname = sender.Name;

                // Only the "Main" state has topic mappings; every other state opens the file with
                // an empty topic.
                if (pState == "Main")
                {
                    // Each case asks the AccessLevelClass section for the form's area for the help
                    // attribute with the given key and uses its Text as the topic; a list form and
                    // its edit form often share one key.
                    switch (fname)
                    {
                        case "FRMUserMain":
                        case "FRMUsers":
                            url = AccessLevelClass.Instance.Users.GetExtentionHelpURLAttr("UsersMain").Text;
                            break;
                        case "FRMDeviceMain":
                        case "FRMDevice":
                            url = AccessLevelClass.Instance.Device.GetExtentionHelpURLAttr("DeviceMain").Text;
                            break;
                        case "FRMCompanyMain":
                        case "FRMCompany":
                            url = AccessLevelClass.Instance.Company.GetExtentionHelpURLAttr("CompanyMain").Text;
                            break;
                        case "FRMHolidayMain":
                        case "FRMHoliday":
                            url = AccessLevelClass.Instance.Vacation.GetExtentionHelpURLAttr("VacationHolidays").Text;
                            break;
                        case "FRMShiftMain":
                        case "FRMCrtShift1":
                            url = AccessLevelClass.Instance.Shift.GetExtentionHelpURLAttr("ShiftMain").Text;
                            break;
                        case "FRMCrtShiftNormal":
                            url = AccessLevelClass.Instance.Shift.GetExtentionHelpURLAttr("ShiftNormal").Text;
                            break;
                        case "FRMCrtShiftShenavar":
                            url = AccessLevelClass.Instance.Shift.GetExtentionHelpURLAttr("ShiftShenavar").Text;
                            break;
                        case "FrmCreateShift":
                        case "FRMCrtShiftCircle1":
                            url = AccessLevelClass.Instance.Shift.GetExtentionHelpURLAttr("ShiftCircle").Text;
                            break;
                        case "FRMCrtShiftCircle2":
                            url = AccessLevelClass.Instance.Shift.GetExtentionHelpURLAttr("ShiftCirclePage2").Text;
                            break;
                        case "FRMShift":
                            url = AccessLevelClass.Instance.Shift.GetExtentionHelpURLAttr("ShiftUpdate").Text;
                            break;
                        case "FrmShiftProgrammable":
                            url = AccessLevelClass.Instance.Shift.GetExtentionHelpURLAttr("ShiftProgrammable").Text;
                            break;
                        case "DefMorakhasiTypeMain":
                        case "DefMorakhasiType":
                            url = AccessLevelClass.Instance.Vacation.GetExtentionHelpURLAttr("VacationDefine").Text;
                            break;
                        case "FRMPersonel":
                        case "FRMSelectPersonel":
                            url = AccessLevelClass.Instance.Personnel.GetExtentionHelpURLAttr("PersonnelMain").Text;
                            break;
                        case "FRMHardwareCode":
                            url = AccessLevelClass.Instance.Personnel.GetExtentionHelpURLAttr("PersonnelHardWareCodeCust").Text;
                            break;
                        case "FrmHesab":
                        case "FrmHesabList":
                            url = AccessLevelClass.Instance.CodeingHesab.GetExtentionHelpURLAttr("CodeingHesabMain").Text;
                            break;
                        case "FRMGharardad":
                        case "FrmGharardadList":
                        case "FRMGharardadDet":
                            url = AccessLevelClass.Instance.Gharardad.GetExtentionHelpURLAttr("GharardadMain").Text;
                            break;
                        case "FrmBaseYearsSalary":
                        case "FrmBaseYearsSalaryList":
                            url = AccessLevelClass.Instance.BaseYearsSalary.GetExtentionHelpURLAttr("BaseYearsSalaryMain").Text;
                            break;
                        case "RPTTaradod_Full":
                            url = AccessLevelClass.Instance.Taradod.GetExtentionHelpURLAttr("TaradodMain").Text;
                            break;
                        case "FRMATT_TaradodDet":
                            url = AccessLevelClass.Instance.Taradod.GetExtentionHelpURLAttr("TaradodEditManagement").Text;
                            break;
                        case "FrmGetDecision":
                            url = AccessLevelClass.Instance.Taradod.GetExtentionHelpURLAttr("TaradodChangeTypeTaradod").Text;
                            break;
                        case "RPTTaradod_Full_All":
                            url = AccessLevelClass.Instance.Taradod.GetExtentionHelpURLAttr("TaradodReportTaradodPersonnelOnADay").Text;
                            break;
                        case "RPTManage":
                            url = AccessLevelClass.Instance.Taradod.GetExtentionHelpURLAttr("TaradodReportAmarPersonnel").Text;
                            break;
                        case "FRMMorakhasiDaily":
                        case "FRMMorakhasiDailyMain":
                            url = AccessLevelClass.Instance.Vacation.GetExtentionHelpURLAttr("VacationMain").Text;
                            break;
                        case "FrmTypeTaradod":
                        case "FrmTypeTaradodList":
                            url = AccessLevelClass.Instance.Taradod.GetExtentionHelpURLAttr("TaradodDefine").Text;
                            break;
                        case "FrmReportMorakhasi":
                            url = AccessLevelClass.Instance.Vacation.GetExtentionHelpURLAttr("VacationReport").Text;
                            break;
                        case "FrmFishHoghogh":
                            url = AccessLevelClass.Instance.BillPrice.GetExtentionHelpURLAttr("BillPriceMain").Text;
                            break;
                        case "FrmFishList":
                            url = AccessLevelClass.Instance.BillPrice.GetExtentionHelpURLAttr("BillPriceReport").Text;
                            break;
                        case "FrmSanad":
                        case "FRMSanadMain":
                           url = AccessLevelClass.Instance.Accounting.GetExtentionHelpURLAttr("AccountingMain").Text;
                           break;
                        case "FRMRPTGenMain":
                        case "FRMRPTGen":
                            url = AccessLevelClass.Instance.Reports.GetExtentionHelpURLAttr("ReportsGozareshSazPoya").Text;
                            break;
                        case "FrmLogUserList":
                        case "FrmLogUser":
                            url = AccessLevelClass.Instance.Users.GetExtentionHelpURLAttr("UsersReportLogs").Text;
                            break;
                        case "FrmRecieveData":
                            url = AccessLevelClass.Instance.Taradod.GetExtentionHelpURLAttr("TaradodReciveDataOffLine").Text;
                            break;
                        case "FRMSetPass":
                            url = AccessLevelClass.Instance.SoftwareSetting.GetExtentionHelpURLAttr("ChangePassword").Text;
                            break;
                        case "FRMSetting":
                            url = AccessLevelClass.Instance.SoftwareSetting.GetExtentionHelpURLAttr("SoftwareSettingMain").Text;
                            break;
                    }
                }

                // HelpNavigator.Topic makes url the topic to open inside the help file.
                Help.ShowHelp(sender, helpfile, HelpNavigator.Topic, url);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Read by both title-update stages; while true, no asterisk is added and the first stage
        /// returns before scheduling the second.
        /// </summary>
        protected bool oz;

        /// <summary>
        /// async void event handler, so every await path is inside the try and failures are logged
        /// rather than escaping to the message loop.
        /// </summary>
        private async void BaseForm_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // A fresh 60-second token per event, not stored in a field, so Dispose cannot
                // cancel it; the IsDisposed checks stop this path instead.
                CancellationToken token = new CancellationTokenSource(60_000).Token;
                Console.WriteLine("BaseForm_VisibleChanged started...");
                if (!PacketParser.LanguageAndCalendar.Instance.TranslateUi())
                {
                    return;
                }

                // Runs only on becoming visible; hiding the form triggers the event but translates
                // nothing.
                if (!this.Visible)
                {
                    return;
                }

                Console.WriteLine("BaseForm_VisibleChanged started. waiting for handle creation...");
                // Same 100 ms polling as the title chain; it gives up when the form is disposed or
                // after 60 seconds.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                Console.WriteLine("BaseForm_VisibleChanged handlers has been created.");
                if (this.IsDisposed)
                {
                    return;
                }
                // BeginInvoke runs the async lambda on the UI thread and ignores the Task it
                // returns; the code after each await resumes on the UI thread through the Windows
                // Forms synchronization context.
                this.BeginInvoke(new Func<Task>(async () =>
                {

                    if (this.IsDisposed)
                    {
                        return;
                    }

                    try
                    {
                        Console.WriteLine("BaseForm_VisibleChanged in invoke block.");
                        // The form title is translated before the control tree is walked.
                        this.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(this.Text, Config.ChangeOriginalKey);

                        await CeckControlAsync(this.Controls);

                    }
                    catch (Exception fff)
                    {
                        PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(fff);
                    }

                    return;
                }));
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void BaseForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose(true);
        }

        /// <summary>
        /// KeyDown handlers run through base.OnKeyDown, so an exception thrown by any of them is
        /// logged here instead of propagating; with KeyPreview on, this happens before the focused
        /// control handles the key.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                base.OnKeyDown(e);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Load handlers run inside base.OnLoad, so an exception from any of them is logged and the
        /// form still opens.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        ///<![CDATA[اضافه کردن هندلر به تغییرات کنترل های موجود در فرم ]]>
        /// </summary>
        /// <param name="pobj">کنترل</param>
        protected void AddControlChanged(Control.ControlCollection pobj, params string[] exceptionControlsName)
        {
            // Recursively wires change tracking for a derived form's controls. It is independent
            // of translation, so it also works when TranslateUi is off.
            try
            {
                foreach (Control c in pobj)
                {
                    bool isExceptionControl = false;
                    // Names are compared case-insensitively through ToLower, so "txtNote" excludes
                    // a control named "TXTNOTE".
                    if (exceptionControlsName != null && exceptionControlsName.Any())
                        foreach (string exceptionContrl in exceptionControlsName)
                        {
                            if (c.Name.ToLower() == exceptionContrl.ToLower())
                            {
                                // A matching name skips only this control and its children;
                                // the controls after it are still wired.
                                isExceptionControl = true;
                                break;
                            }

                        }
                    if (isExceptionControl)
                        continue;
                    // Check boxes report edits through CheckedChanged, because toggling one does
                    // not change its text.
                    if (c is CheckBox checkBoxTemp)
                        checkBoxTemp.CheckedChanged += c_ControlChanged;
                    else
                        c.TextChanged += c_ControlChanged;

                    Type t = c.GetType();

                    // Exact types only, and unlike ChangeControlTextAsync this list names TextBox
                    // and TextBoxX but not other TextBoxBase types, so, for example, a RichTextBox
                    // gets no highlight here.
                    if (t == typeof(TextBox) ||
                        t == typeof(TextBoxX) ||
                        t == typeof(ComboBox) ||
                        t == typeof(ComboBoxEx) ||
                        t == typeof(NumericUpDown) ||
                        t == typeof(MaskedTextBoxAdv) ||
                        t == typeof(CheckBox) ||
                        t == typeof(TextBoxFa) ||
                        t == typeof(DateBoxFa))
                    {
                        c.Leave += c_OnLeave;
                        c.Enter += c_OnEnter;
                    }
                    // Recurses into every non-excluded control, including containers; their own
                    // TextChanged events are filtered out in c_ControlChanged.
                    AddControlChanged(c.Controls, exceptionControlsName);
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        private void c_OnEnter(object sender, EventArgs e)
        {
            try
            {
                // A null Config, as with the parameterless constructor, or a false ChangeBackColor
                // leaves the color as it is.
                if (!(Config?.ChangeBackColor ?? false))
                    return;

                ((Control)sender).BackColor = Color.Yellow;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void c_OnLeave(object sender, EventArgs e)
        {
            try
            {
                // Sets white on leaving whatever the control's color was before it got focus.
                if (!(Config?.ChangeBackColor ?? false))
                    return;
                ((Control)sender).BackColor = Color.White;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Only the listed exact input types and any text box mark the form as changed. Labels and other controls
        /// whose text changes are ignored.
        /// </summary>
        private void c_ControlChanged(object sender, EventArgs e)
        {
            try
            {

                // All subscriptions in this class are on Control instances, so the cast holds for
                // them.
                Type t = ((Control)sender).GetType();

                // Each qualifying event sets the property to true again, which cancels the pending
                // chain and starts a new one.
                if (t == typeof(ComboBox) ||
t == typeof(ComboBoxEx) ||
t == typeof(NumericUpDown) ||
t == typeof(MaskedTextBoxAdv) ||
t == typeof(CheckBox) ||
t == typeof(TextBoxFa) ||
t == typeof(DateBoxFa) ||
sender is TextBoxBase
)
                    IsFormContentsChanged = true;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Makes repeated Dispose calls no-ops, including the call from
                // BaseForm_FormClosed.
                if (_isDisposed) return;

                // Set first so any async stage already waiting sees IsDisposed as true at its next
                // check.
                _isDisposed = true;

                // لغو توکن‌ها
                _formChangeToken?.Cancel();
                // After cancelling, the source is disposed and cleared; chains still polling only
                // read the token they captured, and they also exit through the IsDisposed checks.
                _formChangeToken?.Dispose();
                _formChangeToken = null;

                // حذف Event Handler ها
                this.FormClosed -= BaseForm_FormClosed;
                // Detached before base disposal, so disposal does not trigger another
                // visibility-driven translation pass.
                this.VisibleChanged -= BaseForm_VisibleChanged;

                // Runs last and inside the same try, so an exception from base disposal is logged
                // rather than thrown to the caller.
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }

}
