using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom;
using Serilog;

namespace AccountingUi.factor.Sell
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public partial class FRMSellPeyvast
    {
        //Form overrides dispose to clean up the component list.
        public bool IsDisposed
        {
            get
            {
                return base.IsDisposed || _isDisposed;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;

                _isDisposed = true;

                FormClosed -= FRMSellPeyvast_FormClosed;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        //Required by the Windows Form Designer
        private bool _isDisposed;
        private readonly System.Collections.Generic.List<System.Guid> lstGuid;
        private System.ComponentModel.Container components = null;

        internal PanelEx PanelEx1;
        internal ButtonX BTNCancel;
        internal ButtonX BTNOK;
        internal NumericUpDown TXTPeyvast;
        internal Label Label12;
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRMSellPeyvast));
            PanelEx1 = new PanelEx();
            TXTPeyvast = new NumericUpDown();
            Label12 = new Label();
            BTNCancel = new ButtonX();
            BTNOK = new ButtonX();
            PanelEx1.SuspendLayout();
            ((ISupportInitialize)TXTPeyvast).BeginInit();
            SuspendLayout();
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = SystemColors.Control;
            PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(TXTPeyvast);
            PanelEx1.Controls.Add(Label12);
            PanelEx1.Controls.Add(BTNCancel);
            PanelEx1.Controls.Add(BTNOK);
            PanelEx1.DisabledBackColor = Color.Empty;
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Location = new Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new Size(346, 104);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 0;
            // 
            // TXTPeyvast
            // 
            TXTPeyvast.ForeColor = Color.Red;
            TXTPeyvast.Location = new System.Drawing.Point(12, 12);
            TXTPeyvast.Maximum = new decimal(new int[] { 999999999, 0, 0, 0 });
            TXTPeyvast.Name = "TXTPeyvast";
            TXTPeyvast.Size = new Size(204, 29);
            TXTPeyvast.TabIndex = 28;
            TXTPeyvast.KeyDown += TXTPeyvast_KeyDown;
            // 
            // Label12
            // 
            Label12.BackColor = Color.Transparent;
            Label12.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            Label12.Location = new Point(222, 13);
            Label12.Name = "Label12";
            Label12.Size = new Size(112, 17);
            Label12.TabIndex = 27;
            Label12.Text = "[شماره پیوست :]";
            Label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BTNCancel
            // 
            BTNCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            BTNCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            BTNCancel.Image = (Image)resources.GetObject("BTNCancel.Image");
            BTNCancel.Location = new Point(5, 52);
            BTNCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            BTNCancel.Name = "BTNCancel";
            BTNCancel.Size = new Size(107, 39);
            BTNCancel.TabIndex = 3;
            BTNCancel.TabStop = false;
            BTNCancel.Text = "[لغو   (ESC)]";
            BTNCancel.Click += BTNCancel_Click;
            // 
            // BTNOK
            // 
            BTNOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            BTNOK.Image = (Image)resources.GetObject("BTNOK.Image");
            BTNOK.Location = new Point(118, 52);
            BTNOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            BTNOK.Name = "BTNOK";
            BTNOK.Size = new Size(107, 39);
            BTNOK.TabIndex = 2;
            BTNOK.TabStop = false;
            BTNOK.Text = "[ثبت   (F5)]";
            BTNOK.Click += BTNOK_Click;
            // 
            // FRMSellPeyvast
            // 
            AutoScaleDimensions = new SizeF(10f, 22f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(346, 104);
            Controls.Add(PanelEx1);
            Font = new Font("Tahoma", 9f);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMSellPeyvast";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[لطفا شماره پیوست مورد نظر را وارد نمایید]";
            Load += FRMSellPeyvast_Load;
            KeyDown += FRMSellPeyvast_KeyDown;
            PanelEx1.ResumeLayout(false);
            ((ISupportInitialize)TXTPeyvast).EndInit();
            ResumeLayout(false);

        }
    }
}
