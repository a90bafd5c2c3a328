/*
 * Shows a small right-to-left dialog where the user picks a Tafsil record as the revenue creditor
 * account and stores its Guid in the current cashier's settings. The HTreeGuid property is the
 * shared state: the constructor, the select button and the delete picture all set it, and its
 * setter looks up the record and shows its name. OK copies HTreeGuid into the cashier settings and
 * closes with DialogResult.OK, while Cancel closes with DialogResult.Cancel. Escape and F5 route
 * to these two buttons.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;
using System.Drawing;
using System.Windows.Forms;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Khazane.Reception
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class FRMBes_Daramad : FormCustom.AccountingBaseForm
    {
        private System.ComponentModel.Container components;
        internal PictureBox Pic_Delete;
        internal DevComponents.DotNetBar.ButtonX BTNSelect;
        internal Label LBLHesabName;
        internal Label Label1;
        internal DevComponents.DotNetBar.ButtonX BTNOK;
        internal DevComponents.DotNetBar.ButtonX BTNCancel;
        internal DevComponents.DotNetBar.PanelEx PanelEx1;

        public FRMBes_Daramad(string contextGuid, Guid guid, AccountingDal.Access.Interfaces.IMenuAccess menu) : base(contextGuid)
        {
            InitializeComponent();
            Access = menu;
            // Must follow InitializeComponent, because the HTreeGuid setter writes to
            // LBLHesabName, which is null until then.
            HTreeGuid = guid;
        }

        public void BTNSelect_Click(object? sender, EventArgs e)
        {
            try
            {
                LBLHesabName.Focus();
                var frm = new Hesab.Forms.Tafsil.FRMTafsil_Main(ContextGuid, Access);
                FormCustom.Utilities.CheckVisibility(this);
                // HTreeGuid changes only when the picker returns OK, so cancelling keeps the
                // previous selection.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    HTreeGuid = frm.SelectedGuid;
                }
                frm.Dispose();
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
        }

        public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }

        private Guid _HTGuid = Guid.Empty;

        public Guid HTreeGuid
        {
            get
            {
                return _HTGuid;
            }

            set
            {
                try
                {
                    _HTGuid = value;
                    // Any exception from the lookup is swallowed after _HTGuid is stored, so the
                    // Guid changes but the label keeps its old text. A null result sets the label
                    // text to null.
                    var Pl = TafsilBusiness.Get(ContextGuid, _HTGuid);
                    LBLHesabName.Text = Pl?.Name;
                }
                catch (Exception)
                {
                }
            }
        }

        public void Pic_Delete_Click(object? sender, EventArgs e)
        {
            // Goes through the setter, so the label shows whatever the lookup returns for the
            // empty Guid.
            HTreeGuid = Guid.Empty;
        }

        public async void BTNOK_Click(object? sender, EventArgs e)
        {
            using var jm = new JaegerMonitor(timeout: 60000);
            try
            {
                // If this throws, including when cashier is null, the error is only logged and the
                // dialog stays open without a result.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                cashier.Settings.OtherSettings.ReceptionBesHTreeGuid = HTreeGuid;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void BTNCancel_Click(object? sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        public void FRMBes_Daramad_KeyDown(object? sender, KeyEventArgs e)
        {
            using var jm = new JaegerMonitor(timeout: 60000);
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    BTNCancel.PerformClick();
                }
                else if (e.KeyCode == Keys.F5)
                {
                    // With KeyPreview on, the form receives these keys before the focused control.
                    BTNOK.PerformClick();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private bool _isDisposed;

        public new bool IsDisposed
        {
            get
            {
                // Reports true as soon as this form's Dispose has run, even before the base class
                // marks itself disposed.
                return base.IsDisposed || _isDisposed;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // FormClosed already calls Dispose, so a later Dispose from the dialog's owner returns
            // here instead of disposing twice.
            if (_isDisposed)
                return;

            _isDisposed = true;
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void FRMBes_Daramad_FormClosed(object? sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FRMBes_Daramad));
            Pic_Delete = new PictureBox();
            BTNSelect = new DevComponents.DotNetBar.ButtonX();
            LBLHesabName = new Label();
            Label1 = new Label();
            BTNOK = new DevComponents.DotNetBar.ButtonX();
            BTNCancel = new DevComponents.DotNetBar.ButtonX();
            PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            ((System.ComponentModel.ISupportInitialize)Pic_Delete).BeginInit();
            PanelEx1.SuspendLayout();
            SuspendLayout();
            //
            // Pic_Delete
            //
            Pic_Delete.Image = (Image)resources.GetObject("Pic_Delete.Image");
            Pic_Delete.Location = new Point(52, 13);
            Pic_Delete.Name = "Pic_Delete";
            Pic_Delete.Size = new Size(30, 25);
            Pic_Delete.SizeMode = PictureBoxSizeMode.StretchImage;
            Pic_Delete.TabIndex = 6;
            Pic_Delete.TabStop = false;
            Pic_Delete.Click += Pic_Delete_Click;
            //
            // BTNSelect
            //
            BTNSelect.AccessibleRole = AccessibleRole.PushButton;
            BTNSelect.Location = new Point(13, 13);
            BTNSelect.Name = "BTNSelect";
            BTNSelect.Size = new Size(40, 25);
            BTNSelect.TabIndex = 5;
            BTNSelect.TabStop = false;
            BTNSelect.Text = "...";
            BTNSelect.Click += BTNSelect_Click;
            //
            // LBLHesabName
            //
            LBLHesabName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            LBLHesabName.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            LBLHesabName.ForeColor = Color.Blue;
            LBLHesabName.ImageAlign = ContentAlignment.MiddleLeft;
            LBLHesabName.Location = new Point(88, 13);
            LBLHesabName.Name = "LBLHesabName";
            LBLHesabName.Size = new Size(247, 25);
            LBLHesabName.TabIndex = 4;
            LBLHesabName.Text = "-";
            LBLHesabName.TextAlign = ContentAlignment.MiddleLeft;
            //
            // Label1
            //
            Label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Label1.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            Label1.ForeColor = Color.Black;
            Label1.ImageAlign = ContentAlignment.MiddleLeft;
            Label1.Location = new Point(341, 13);
            Label1.Name = "Label1";
            Label1.Size = new Size(100, 25);
            Label1.TabIndex = 7;
            Label1.Text = "[بستانکار درآمد :]";
            Label1.TextAlign = ContentAlignment.MiddleLeft;
            //
            // BTNOK
            //
            BTNOK.AccessibleRole = AccessibleRole.PushButton;
            BTNOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BTNOK.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            BTNOK.Image = (Image)resources.GetObject("BTNOK.Image");
            BTNOK.ImeMode = ImeMode.NoControl;
            BTNOK.Location = new Point(106, 46);
            BTNOK.Name = "BTNOK";
            BTNOK.Size = new Size(88, 36);
            BTNOK.TabIndex = 10;
            BTNOK.TabStop = false;
            BTNOK.Text = "[تایید]";
            BTNOK.Click += BTNOK_Click;
            //
            // BTNCancel
            //
            BTNCancel.AccessibleRole = AccessibleRole.PushButton;
            BTNCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BTNCancel.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            BTNCancel.Image = (Image)resources.GetObject("BTNCancel.Image");
            BTNCancel.ImeMode = ImeMode.NoControl;
            BTNCancel.Location = new Point(12, 46);
            BTNCancel.Name = "BTNCancel";
            BTNCancel.Size = new Size(88, 36);
            BTNCancel.TabIndex = 11;
            BTNCancel.TabStop = false;
            BTNCancel.Text = "[انصراف]";
            BTNCancel.Click += BTNCancel_Click;
            //
            // PanelEx1
            //
            PanelEx1.CanvasColor = SystemColors.Control;
            PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(BTNOK);
            PanelEx1.Controls.Add(BTNCancel);
            PanelEx1.Controls.Add(LBLHesabName);
            PanelEx1.Controls.Add(Label1);
            PanelEx1.Controls.Add(BTNSelect);
            PanelEx1.Controls.Add(Pic_Delete);
            PanelEx1.DisabledBackColor = Color.Empty;
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Location = new Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new Size(446, 94);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 12;
            //
            // FRMBes_Daramad
            //
            AutoScaleDimensions = new SizeF(10f, 22f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(446, 94);
            Controls.Add(PanelEx1);
            Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)178);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMBes_Daramad";
            RightToLeft = RightToLeft.Yes;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[نام حساب بستانکار درآمد را انتخاب نمایید]";
            FormClosed += FRMBes_Daramad_FormClosed;
            KeyDown += FRMBes_Daramad_KeyDown;
            ((System.ComponentModel.ISupportInitialize)Pic_Delete).EndInit();
            PanelEx1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
