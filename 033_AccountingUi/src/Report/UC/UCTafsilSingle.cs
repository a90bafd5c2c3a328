/*
 * A collapsible report filter for picking one detail account. Its own panel (code box, read-only
 * name box and a "..." button) is moved into the body of the UCPanel. The button, or Enter in the
 * code box while no name is shown, opens FRMTafsil_Main; on OK the chosen Guid is looked up
 * through TafsilBusiness and its code and name are displayed. Enable follows the panel's expanded
 * state, and GetHesabGuid returns Guid.Empty while the panel is collapsed. ContextGuid should be
 * set before any selection, since the form, the lookup and the inner panel all use it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms.Tafsil;
using EntityCache.Business.Accounting;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;

namespace AccountingUi.Report.UC
{
    [DesignerGenerated()]
    public class UCTafsilSingle : UserControl, PacketParser.Entities.Interfaces.IHasContext
    {



        /// <summary>
        /// Selected account Guid, written only by SetHesabGuidAsync after the text boxes are
        /// filled.
        /// </summary>
        private Guid _HesabGuid;
        /// <summary>
        /// Cached copy of UcTafsilCode1.Expand, refreshed on every assignment to Enable.
        /// </summary>
        private bool _Enable;
        private string _contextGuid;


        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                components?.Dispose();
            }
            catch (Exception ex)
            {
                // Disposal errors are logged instead of thrown, and base.Dispose still runs from
                // the finally block.
                Serilog.Log.Error(ex, "");
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            PanelUser = new System.Windows.Forms.Panel();
            BTNSelect = new System.Windows.Forms.Button();
            TXTCode = new System.Windows.Forms.TextBox();
            TXTName = new System.Windows.Forms.TextBox();
            Label1 = new System.Windows.Forms.Label();
            Label2 = new System.Windows.Forms.Label();
            UcTafsilCode1 = new UCPanel();
            PanelUser.SuspendLayout();
            SuspendLayout();
            // 
            // PanelUser
            // 
            PanelUser.BackColor = System.Drawing.Color.Transparent;
            PanelUser.Controls.Add(BTNSelect);
            PanelUser.Controls.Add(TXTCode);
            PanelUser.Controls.Add(TXTName);
            PanelUser.Controls.Add(Label1);
            PanelUser.Controls.Add(Label2);
            PanelUser.Location = new System.Drawing.Point(3, 35);
            PanelUser.Name = "PanelUser";
            PanelUser.Size = new System.Drawing.Size(507, 29);
            PanelUser.TabIndex = 1;
            // 
            // BTNSelect
            // 
            BTNSelect.Location = new System.Drawing.Point(321, 2);
            BTNSelect.Name = "BTNSelect";
            BTNSelect.Size = new System.Drawing.Size(35, 22);
            BTNSelect.TabIndex = 15;
            BTNSelect.Text = "...";
            BTNSelect.UseVisualStyleBackColor = true;
            BTNSelect.Click += new System.EventHandler(BTNSelect_Click);
            // 
            // TXTCode
            // 
            TXTCode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            TXTCode.Location = new System.Drawing.Point(355, 3);
            TXTCode.Name = "TXTCode";
            TXTCode.Size = new System.Drawing.Size(82, 20);
            TXTCode.TabIndex = 14;
            TXTCode.GotFocus += new EventHandler(TXTCode_GotFocus);
            TXTCode.KeyDown += new KeyEventHandler(TXTCode_KeyDown);
            TXTCode.LostFocus += new EventHandler(TXTCode_LostFocus);
            // 
            // TXTName
            // 
            TXTName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            TXTName.BackColor = System.Drawing.SystemColors.ButtonFace;
            TXTName.Location = new System.Drawing.Point(3, 3);
            TXTName.Name = "TXTName";
            TXTName.ReadOnly = true;
            TXTName.Size = new System.Drawing.Size(258, 20);
            TXTName.TabIndex = 13;
            // 
            // Label1
            // 
            Label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label1.BackColor = System.Drawing.Color.Transparent;
            Label1.Location = new System.Drawing.Point(443, 1);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(58, 23);
            Label1.TabIndex = 11;
            Label1.Text = "[کد تفصیل :]";
            Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label2
            // 
            Label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label2.BackColor = System.Drawing.Color.Transparent;
            Label2.Location = new System.Drawing.Point(267, 1);
            Label2.Name = "Label2";
            Label2.Size = new System.Drawing.Size(61, 23);
            Label2.TabIndex = 12;
            Label2.Text = "[نام تفصیل :]";
            Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // UcTafsilCode1
            // 
            UcTafsilCode1.ContextGuid = null;
            UcTafsilCode1.Expand = true;
            UcTafsilCode1.HeaderText = "[کد حساب]";
            UcTafsilCode1.HeaderText2 = "[غیر فعال]";
            UcTafsilCode1.IsShowPic = true;
            UcTafsilCode1.Location = new System.Drawing.Point(0, 0);
            UcTafsilCode1.Name = "UcTafsilCode1";
            UcTafsilCode1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            UcTafsilCode1.Size = new System.Drawing.Size(513, 64);
            UcTafsilCode1.TabIndex = 0;
            UcTafsilCode1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            UcTafsilCode1.Resize += new EventHandler(UcTafsilCode1_Resize);
            // 
            // UCTafsilSingle
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(PanelUser);
            Controls.Add(UcTafsilCode1);
            Name = "UCTafsilSingle";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Size = new System.Drawing.Size(513, 64);
            PanelUser.ResumeLayout(false);
            PanelUser.PerformLayout();
            ResumeLayout(false);
        }

        public IMenuAccess Access { get; set; }


        public UCTafsilSingle()
        {


            // This call is required by the designer.
            InitializeComponent();

            // Add any initialization after the InitializeComponent() call.

            // در کنترل اصلی یک پنل وجود دارد که تا هنگامی که بخواهیم درآن تغییر ندهیم و در اینجا به صورت واحد این تغییر را پیاده سازی کنیم
            UcTafsilCode1.MainPanel.Controls.Add(PanelUser);
            // The panel is placed at the top of the host's body instead of at its designer offset
            // of 35.
            PanelUser.Top = 0;
        }

        /// <summary>
        /// در صورت غیر فعال بودن همچنین مقدارهای خالی برگشت می دهد
        /// </summary>
        public bool Enable
        {
            get
            {
                return _Enable;
            }

            set
            {

                // The assigned value is ignored and the flag is re-read from the panel's expanded
                // state, so a statement such as Enable = Enable only resyncs it.
                _Enable = UcTafsilCode1.Expand;
            }
        }

        public Guid GetHesabGuid()
        {
            // A collapsed panel turns the filter off, so callers get Guid.Empty even after an
            // account was chosen.
            if (!Enable)
                return Guid.Empty;

            return _HesabGuid;
        }

        public async Task SetHesabGuidAsync(Guid value)
        {
            try
            {
                if (value == Guid.Empty)
                {
                    // Guid.Empty clears both boxes without a lookup.
                    TXTCode.Text = "";
                    TXTName.Text = "";
                }
                else
                {
                    var hesab = await TafsilBusiness
                                     .GetAsync(ContextGuid, EnSystem.Accounting, value);
                    
                    TXTName.Text = hesab.Name;
                    // A missing code is shown as "0".
                    TXTCode.Text = (hesab?.Code ?? 0).ToString();
                }

                // If the lookup throws, the catch logs the error and this line is skipped, so the
                // previous Guid is kept.
                _HesabGuid = value;
                Enable = Enable;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public async void BTNSelect_Click(object sender, EventArgs e)
        {
            try
            {

                var frm = new FRMTafsil_Main(ContextGuid, Access);
                FormCustom.Utilities.CheckVisibility(this);

                // Cancelling the dialog leaves the current account unchanged.
                if (frm.ShowDialog(this) == DialogResult.OK)
                    await SetHesabGuidAsync(frm.SelectedGuid);

            }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void UcTafsilCode1_OnExpand()
        {
            Enable = Enable;
        }


        public void TXTCode_GotFocus(object sender, EventArgs e)
        {
            TXTCode.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        public void TXTCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;

            // Enter opens the picker only while the name box is empty, meaning no account is
            // loaded yet.
            if (TXTName.Text == "")
                BTNSelect.PerformClick();
        }

        public void TXTCode_LostFocus(object sender, EventArgs e)
        {
            TXTCode.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        #region ss

        private System.ComponentModel.Container components = null;
        internal UCPanel UcTafsilCode1;
        internal Panel PanelUser;
        internal Button BTNSelect;
        internal TextBox TXTCode;
        internal TextBox TXTName;
        internal Label Label1;
        internal Label Label2;
        #endregion
        public void UcTafsilCode1_Resize(object sender, EventArgs e)
        {
            // The host follows the inner panel's size, so collapsing or expanding also resizes
            // this control, and Enable is then resynced.
            Size = UcTafsilCode1.Size;
            UcTafsilCode1_OnExpand();
        }

        public string ContextGuid
        {
            get { return _contextGuid; }
            set
            {
                _contextGuid = value;
                // The inner panel gets the same context as this control.
                UcTafsilCode1.ContextGuid = ContextGuid;
            }
        }
    }
}
