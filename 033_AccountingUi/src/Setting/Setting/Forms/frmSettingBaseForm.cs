/*
 * Base form for the settings screens, holding the accounting and user settings passed in by the
 * constructor. Derived forms override the two async hooks, which do nothing by default. A shared
 * helper appends text to a text box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using Serilog;

namespace AccountingUi.Setting.Setting.Forms
{
    public class frmSettingBaseForm : AccountingBaseForm
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Assigned only by the three-argument constructor; it stays null when the parameterless
        /// constructor is used or when InitializeComponent throws.
        /// </summary>
        public PacketParser.Settings.Accounting.AccGlobalSettings LocalSetting { get; private set; }
        public UserSettings CashierSetting { get; private set; }
        public ScaleSettings ScaleSetting { get; protected set; }
        public KioskSettings KioskSetting { get; protected set; }
        public GALTEMEX_WebServiceSettings WebServiceSetting { get; protected set; }

        /// <summary>
        /// Completed no-op hook; derived forms supply the real loading.
        /// </summary>
        public virtual Task LoadDataAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public virtual Task FetchDataAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Appends rather than replaces the text, then sets the caret to position 999, which places
        /// it after the text when the text is shorter than that.
        /// </summary>
        protected void TxtSetter(TextBox txt, string text)
        {
            try
            {
                txt.Focus();
                txt.Text += text;
                txt.SelectionStart = 999;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Skips InitializeComponent and leaves every settings property unset.
        /// </summary>
        public frmSettingBaseForm()
        {

        }
        public frmSettingBaseForm(string contextGuid, AccGlobalSettings setting, UserSettings cashierSetting) : base(contextGuid)
        {
            try
            {
                // If this throws, the error is only logged and the settings below are never
                // assigned.
                InitializeComponent();

                LocalSetting = setting;
                CashierSetting = cashierSetting;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Disposes the designer container before letting the base form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Text = "frmSettingBaseForm";
        }

        #endregion
    }
}
