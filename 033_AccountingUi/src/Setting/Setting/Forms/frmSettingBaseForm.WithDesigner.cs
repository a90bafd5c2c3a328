/*
 * Base for setting pages. The three-argument constructor stores the global and cashier settings,
 * which derived pages read. LoadDataAsync and FetchDataAsync are hooks that return a completed
 * task unless a page overrides them. TxtSetter appends text to a box, focuses it and moves the
 * caret to the end.
 */
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using System;
using System.Threading;
using System.Threading.Tasks;
using FormCustom;

namespace AccountingUi.Setting.Setting.Forms
{
    public class frmSettingBaseForm : AccountingBaseForm
    {
        private System.ComponentModel.IContainer components;

        #region Properties

        public AccGlobalSettings LocalSetting { get; private set; }
        public UserSettings CashierSetting { get; private set; }
        public ScaleSettings ScaleSetting { get; protected set; }
        public KioskSettings KioskSetting { get; protected set; }
        public GALTEMEX_WebServiceSettings WebServiceSetting { get; protected set; }
        public EntityCache.Business.FileInfoBusiness CompanyLogo { get; protected set; }
        #endregion
        #region Methods
        public virtual Task LoadDataAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public virtual Task FetchDataAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }
        protected void TxtSetter(System.Windows.Forms.TextBox txt, string text)
        {
            try
            {
                txt.Focus();
                txt.Text = txt.Text + text;
                // SelectionStart is clamped to the text length, so for text of up to 999
                // characters this puts the caret after the appended text.
                txt.SelectionStart = 999;
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is null when the parameterless constructor was used, since only the other
            // constructor calls InitializeComponent.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(800, 450);
            Text = "frmSettingBaseForm";
        }
        #endregion

        #region Constructors
        public frmSettingBaseForm()
        {

        }
        public frmSettingBaseForm(string contextGuid, AccGlobalSettings setting, UserSettings cashierSetting)
            : base(contextGuid)
        {
            // A failure here is only logged, so the form is still created, possibly with its
            // settings left null.
            try
            {
                InitializeComponent();
                LocalSetting = setting;
                CashierSetting = cashierSetting;
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }
        #endregion
    }
}
