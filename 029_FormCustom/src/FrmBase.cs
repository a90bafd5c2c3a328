/*
 * Base form that other forms derive from: it marks itself as edited, highlights focused input
 * controls, opens context help and guards against disposing twice. The constructor builds the
 * layout, then OnLoad walks the whole control tree after the Load handlers have run and hooks
 * change, Enter and Leave events on each control. Any hooked change sets IsFormContentsChanged and
 * adds one "*" to the title. ShowHelp maps the sender's Name to a topic in a local CHM file.
 * Closing the form disposes it at once, and a private flag makes later Dispose calls do nothing.
 */
#region 

using System;
using System.Windows.Forms;
using Serilog;
using PacketParser.Attendance.Access;
using System.IO;

#endregion

namespace FormCustom
{
    public class FrmBase : FormCustom.Cache.CacheBaseForm
    {
        #region Properties

        /// <summary>
        /// Defaults to "Main", the one pState value for which ShowHelp looks up a topic for each
        /// form.
        /// </summary>
        public string HelpState { get; set; } = "Main";

        #endregion

        #region Fields

        /// <summary>
        /// A relative name, so File.Exists resolves it against the process's current working
        /// directory; when the program runs from another folder, ShowHelp quietly does nothing.
        /// </summary>
        private const string helpfile = "helpHozor.chm";
        /// <summary>
        /// Set true by c_ControlChanged on any hooked change and never reset in this class, so a
        /// derived form must clear it itself after saving.
        /// </summary>
        protected bool IsFormContentsChanged = false;
        /// <summary>
        /// When true, changes still set IsFormContentsChanged but the title gets no "*" marker.
        /// </summary>
        protected bool NoCheckFormContentsChanged = false;
        /// <summary>
        /// Disposed with a null check in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion

        #region Constructors

        /// <summary>
        /// The context goes to CacheBaseForm first, then InitializeComponent applies the shared
        /// defaults (right-to-left, Tahoma bold, KeyPreview). A derived form's own designer code
        /// can override them afterwards.
        /// </summary>
        public FrmBase(string context) : base(context)
        {
            InitializeComponent();
        }

        #endregion
        #region ProtectedMethods

        /// <summary>
        /// Because KeyPreview is on, the form sees keys before the focused control does; an
        /// exception from any base or derived key handler is logged with an empty message and
        /// swallowed instead of reaching the message loop.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                base.OnKeyDown(e);
               
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion
        #region PublicMethods

        /// <summary>
        /// If pState is not "Main" or the sender's Name matches no case, pn stays empty and
        /// Help.ShowHelp is still called with that empty topic.
        /// </summary>
        public void ShowHelp(Control sender, string pState)
        {
            try
            {
                string pn = "";
                // A missing help file gives no message to the user.
                if (File.Exists(helpfile) == false)
                {
                    return;
                }
                // Matching is exact and case-sensitive: "FRMUsers" and "FRMUserMain" both give the
                // UsersMain topic, but a control named "FrmUsers" matches nothing.
                string stForm = sender.Name;
                if (pState == "Main")
                {
                    switch (stForm)
                    {
                        case "FRMUserMain":
                        case "FRMUsers":
                            // GetExtentionHelpURLAttr is given an access-level value and a key,
                            // and its Text is used as the topic; if it returned null, reading Text
                            // would throw into the outer catch and no help would open.
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Users, "UsersMain").Text;
                            break;
                        case "FRMDeviceMain":
                        case "FRMDevice":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Device, "DeviceMain").Text;
                            break;
                        case "FRMCompanyMain":
                        case "FRMCompany":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Company, "CompanyMain").Text;
                            break;
                        case "FRMHolidayMain":
                        case "FRMHoliday":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Vacation, "VacationHolidays").Text;
                            break;
                        case "FRMShiftMain":
                        case "FRMCrtShift1":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Shift, "ShiftMain").Text;
                            break;
                        case "FRMCrtShiftNormal":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Shift, "ShiftNormal").Text;
                            break;
                        case "FRMCrtShiftShenavar":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Shift, "ShiftShenavar").Text;
                            break;
                        case "FrmCreateShift":
                        case "FRMCrtShiftCircle1":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Shift, "ShiftCircle").Text;
                            break;
                        case "FRMCrtShiftCircle2":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Shift, "ShiftCirclePage2").Text;
                            break;
                        case "FRMShift":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Shift, "ShiftUpdate").Text;
                            break;
                        case "FrmShiftProgrammable":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Shift, "ShiftProgrammable").Text;
                            break;
                        case "DefMorakhasiTypeMain":
                        case "DefMorakhasiType":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Vacation, "VacationDefine").Text;
                            break;
                        case "FRMPersonel":
                        case "FRMSelectPersonel":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Personnel, "PersonnelMain").Text;
                            break;
                        case "FRMHardwareCode":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Personnel, "PersonnelHardWareCodeCust").Text;
                            break;
                        case "FrmHesab":
                        case "FrmHesabList":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.CodeingHesab, "CodeingHesabMain").Text;
                            break;
                        case "FRMGharardad":
                        case "FrmGharardadList":
                        case "FRMGharardadDet":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Gharardad, "GharardadMain").Text;
                            break;
                        case "FrmBaseYearsSalary":
                        case "FrmBaseYearsSalaryList":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.BaseYearsSalary, "BaseYearsSalaryMain").Text;
                            break;
                        case "RPTTaradod_Full":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Taradod, "TaradodMain").Text;
                            break;
                        case "FRMATT_TaradodDet":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Taradod, "TaradodEditManagement").Text;
                            break;
                        case "FrmGetDecision":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Taradod, "TaradodChangeTypeTaradod").Text;
                            break;
                        case "RPTTaradod_Full_All":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Taradod, "TaradodReportTaradodPersonnelOnADay").Text;
                            break;
                        case "RPTManage":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Taradod, "TaradodReportAmarPersonnel").Text;
                            break;
                        case "FRMMorakhasiDaily":
                        case "FRMMorakhasiDailyMain":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Vacation, "VacationMain").Text;
                            break;
                        case "FrmTypeTaradod":
                        case "FrmTypeTaradodList":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Taradod, "TaradodDefine").Text;
                            break;
                        case "FrmReportMorakhasi":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Vacation, "VacationReport").Text;
                            break;
                        case "FrmFishHoghogh":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.BillPrice, "BillPriceMain").Text;
                            break;
                        case "FrmFishList":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.BillPrice, "BillPriceReport").Text;
                            break;
                        case "FrmSanad":
                        case "FRMSanadMain":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Accounting, "AccountingMain").Text;
                            break;
                        case "FRMRPTGenMain":
                        case "FRMRPTGen":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Reports, "ReportsGozareshSazPoya").Text;
                            break;
                        case "FrmLogUserList":
                        case "FrmLogUser":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Users, "UsersReportLogs").Text;
                            break;
                        case "FrmRecieveData":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.Taradod, "TaradodReciveDataOffLine").Text;
                            break;
                        case "FRMSetPass":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.SoftwareSetting, "ChangePassword").Text;
                            break;
                        case "FRMSetting":
                            pn = PacketParser.Utilities.GetExtentionHelpURLAttr(AccessLevelClass.Instance.SoftwareSetting, "SoftwareSettingMain").Text;
                            break;
                    }
                }
                // HelpNavigator.Topic makes pn a topic path inside the CHM file rather than an
                // index keyword.
                Help.ShowHelp(sender, helpfile, HelpNavigator.Topic, pn);
            }
            catch (Exception ex)
            {
                // Every failure is only logged; the user sees nothing.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// base.OnLoad raises Load first, so controls that Load handlers create are hooked too,
        /// while controls added after this point are not.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Text set by Load handlers does not mark the form as edited, because the change
            // handlers are attached only after Load.
            AddControlChanged(this.Controls);
        }

        /// <summary>
        /// Depth-first over every control, containers included. A CheckBox, or any subclass caught
        /// by the "as" cast, gets CheckedChanged; every other control, labels and panels too, gets
        /// TextChanged, so even a caption set in code marks the form as edited. These handlers use
        /// += alone, so a second call on the same collection subscribes them twice.
        /// </summary>
        protected void AddControlChanged(Control.ControlCollection pobj)
        {
            foreach (Control c in pobj)
            {
                CheckBox cb = c as CheckBox;
                if (cb != null)
                {
                    cb.CheckedChanged += new EventHandler(c_ControlChanged);
                }
                else
                {
                    c.TextChanged += new EventHandler(c_ControlChanged);
                }
                Type ctype = c.GetType();
                // Exact type comparison: a subclass of TextBox or ComboBox fails it and gets no
                // focus highlight, even though it still gets change tracking above.
                if (ctype == typeof(System.Windows.Forms.TextBox)
                    || ctype == typeof(DevComponents.DotNetBar.Controls.TextBoxX)
                    || ctype == typeof(System.Windows.Forms.ComboBox)
                    || ctype == typeof(DevComponents.DotNetBar.Controls.ComboBoxEx)
                    || ctype == typeof(System.Windows.Forms.NumericUpDown)
                    || ctype == typeof(DevComponents.DotNetBar.Controls.MaskedTextBoxAdv)
                    || ctype == typeof(System.Windows.Forms.CheckBox)
                    )
                {
                    // Removing before adding keeps one subscription, since delegates to the same
                    // instance method compare equal, so calling this method again does not stack
                    // the highlight handlers.
                    c.Leave -= new EventHandler(c_OnLeave);
                    c.Leave += new EventHandler(c_OnLeave);

                    c.Enter -= new EventHandler(c_OnEnter);
                    c.Enter += new EventHandler(c_OnEnter);
                }

                // The recursion reaches controls nested inside group boxes, panels and tabs.
                AddControlChanged(c.Controls);
            }
        }

        /// <summary>
        /// Marks the control that has focus.
        /// </summary>
        private void c_OnEnter(object sender, EventArgs e)
        {
            ((Control)sender).BackColor = System.Drawing.Color.Yellow;
        }

        /// <summary>
        /// Always restores White, not the control's earlier BackColor, so a control with any other
        /// color turns white after it first loses focus.
        /// </summary>
        private void c_OnLeave(object sender, EventArgs e)
        {
            ((Control)sender).BackColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// The EndsWith check keeps the marker to one star: "Users" becomes "Users*", and later
        /// edits leave "Users*" as it is. Only child controls are hooked, so changing the form's
        /// own title here does not call this method again.
        /// </summary>
        private void c_ControlChanged(object sender, EventArgs e)
        {
            IsFormContentsChanged = true;
            if (NoCheckFormContentsChanged == false && !this.Text.EndsWith("*"))
            {
                this.Text = this.Text + "*";
            }
        }

        /// <summary>
        /// Empty, though InitializeComponent subscribes it to Load.
        /// </summary>
        private void FrmBase_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A form shown with ShowDialog is not disposed when it closes, so this disposes every
        /// derived form as soon as it closes; any later use of its controls will see them disposed.
        /// </summary>
        private void FrmBase_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }
        /// <summary>
        /// Set on the first Dispose call so that later calls return at once.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// "new" hides Form.IsDisposed rather than overriding it, so code holding a plain Form or
        /// Control reference reads only the base value.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || this._isDisposed;
        /// <summary>
        /// The flag is set before base.Dispose runs, so a call that re-enters from inside disposal
        /// returns early; if base.Dispose throws, the exception is logged and the flag stays true,
        /// so disposal is never tried again.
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

        #endregion
        #region Methods

        /// <summary>
        /// Designer setup shared by every derived form; the FormClosed subscription is what links
        /// closing to disposal.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FrmBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.KeyPreview = true;
            this.Name = "FrmBase";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Text = "FrmBase";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmBase_FormClosed);
            this.Load += new System.EventHandler(this.FrmBase_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
