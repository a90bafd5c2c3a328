#pragma warning disable CS1591

namespace AccountingUi.factor.Sell
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class FRMSellPeyvast : FormCustom.Cache.CacheBaseForm
    {
        public bool IsDisposed
        {
            get
            {
                return base.IsDisposed || _isDisposed;
            }
        }

        private readonly System.Collections.Generic.List<System.Guid> lstGuid;


        protected override void Dispose(bool disposing)
        {

            try
            {

                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;

                FormClosed -= FRMSellPeyvast_FormClosed;

                if (components != null)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public FRMSellPeyvast(string contextGuid, System.Collections.Generic.List<System.Guid> _lstGuid) : base(contextGuid)
        {
            try
            {

                InitializeComponent();
                FormClosed += FRMSellPeyvast_FormClosed;
                lstGuid = _lstGuid;
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void FRMSellPeyvast_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private bool _isDisposed;
        private System.ComponentModel.Container components = null;
        internal DevComponents.DotNetBar.PanelEx PanelEx1;
        internal DevComponents.DotNetBar.ButtonX BTNCancel;
        internal DevComponents.DotNetBar.ButtonX BTNOK;
        internal System.Windows.Forms.NumericUpDown TXTPeyvast;
        internal System.Windows.Forms.Label Label12;

        #region  Windows Form Designer generated code 

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRMSellPeyvast));
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.TXTPeyvast = new System.Windows.Forms.NumericUpDown();
            this.Label12 = new System.Windows.Forms.Label();
            this.BTNCancel = new DevComponents.DotNetBar.ButtonX();
            this.BTNOK = new DevComponents.DotNetBar.ButtonX();
            this.PanelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TXTPeyvast)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = global::System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1.Controls.Add(this.TXTPeyvast);
            this.PanelEx1.Controls.Add(this.Label12);
            this.PanelEx1.Controls.Add(this.BTNCancel);
            this.PanelEx1.Controls.Add(this.BTNOK);
            this.PanelEx1.DisabledBackColor = global::System.Drawing.Color.Empty;
            this.PanelEx1.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1.Location = new global::System.Drawing.Point(0, 0);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new global::System.Drawing.Size(346, 104);
            this.PanelEx1.Style.Alignment = global::System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 0;
            // 
            // TXTPeyvast
            // 
            this.TXTPeyvast.ForeColor = global::System.Drawing.Color.Red;
            this.TXTPeyvast.Location = new global::System.Drawing.Point(12, 12);
            this.TXTPeyvast.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.TXTPeyvast.Name = "TXTPeyvast";
            this.TXTPeyvast.Size = new global::System.Drawing.Size(204, 29);
            this.TXTPeyvast.TabIndex = 28;
            this.TXTPeyvast.KeyDown += new global::System.Windows.Forms.KeyEventHandler(TXTPeyvast_KeyDown);
            // 
            // Label12
            // 
            this.Label12.BackColor = global::System.Drawing.Color.Transparent;
            this.Label12.Font = new global::System.Drawing.Font("Tahoma", 9.75F, (global::System.Drawing.FontStyle)(global::System.Drawing.FontStyle.Regular), global::System.Drawing.GraphicsUnit.Point, 0);
            this.Label12.Location = new global::System.Drawing.Point(222, 13);
            this.Label12.Name = "Label12";
            this.Label12.Size = new global::System.Drawing.Size(112, 17);
            this.Label12.TabIndex = 27;
            this.Label12.Text = "[شماره پیوست :]";
            this.Label12.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BTNCancel
            // 
            this.BTNCancel.AccessibleRole = global::System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNCancel.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            this.BTNCancel.Image = ((global::System.Drawing.Image)(resources.GetObject("BTNCancel.Image")));
            this.BTNCancel.Location = new global::System.Drawing.Point(5, 52);
            this.BTNCancel.Margin = new global::System.Windows.Forms.Padding(3, 4, 3, 4);
            this.BTNCancel.Name = "BTNCancel";
            this.BTNCancel.Size = new global::System.Drawing.Size(107, 39);
            this.BTNCancel.TabIndex = 3;
            this.BTNCancel.TabStop = false;
            this.BTNCancel.Text = "[لغو   (ESC)]";
            this.BTNCancel.Click += new global::System.EventHandler(BTNCancel_Click);
            // 
            // BTNOK
            // 
            this.BTNOK.AccessibleRole = global::System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNOK.Image = ((global::System.Drawing.Image)(resources.GetObject("BTNOK.Image")));
            this.BTNOK.Location = new global::System.Drawing.Point(118, 52);
            this.BTNOK.Margin = new global::System.Windows.Forms.Padding(3, 4, 3, 4);
            this.BTNOK.Name = "BTNOK";
            this.BTNOK.Size = new global::System.Drawing.Size(107, 39);
            this.BTNOK.TabIndex = 2;
            this.BTNOK.TabStop = false;
            this.BTNOK.Text = "[ثبت   (F5)]";
            this.BTNOK.Click += new global::System.EventHandler(BTNOK_Click);
            // 
            // FRMSellPeyvast
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(10F, 22F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(346, 104);
            this.Controls.Add(this.PanelEx1);
            this.Font = new global::System.Drawing.Font("Tahoma", 9F);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMSellPeyvast";
            this.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            this.ShowIcon = false;
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[لطفا شماره پیوست مورد نظر را وارد نمایید]";
            this.Load += new global::System.EventHandler(FRMSellPeyvast_Load);
            this.KeyDown += new global::System.Windows.Forms.KeyEventHandler(FRMSellPeyvast_KeyDown);
            this.PanelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TXTPeyvast)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
