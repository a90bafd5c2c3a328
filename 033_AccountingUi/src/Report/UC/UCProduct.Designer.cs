namespace AccountingUi.Report.UC
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class UCProduct : global::System.Windows.Forms.UserControl, global::PacketParser.Entities.Interfaces.IHasContext
    {

        // UserControl overrides dispose to clean up the component list.
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                global::System.ComponentModel.Container components = this.components;
                if (components is object)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer
        private global::System.ComponentModel.Container components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            PanelDescriptionMai = new global::System.Windows.Forms.Panel();
            BTNSelect = new global::System.Windows.Forms.Button();
            TXTCode = new global::System.Windows.Forms.TextBox();
            TXTName = new global::System.Windows.Forms.TextBox();
            Label1 = new global::System.Windows.Forms.Label();
            Label2 = new global::System.Windows.Forms.Label();
            UcHesabSelect1 = new global::AccountingUi.Report.UC.UCPanel();
            PanelDescriptionMai.SuspendLayout();
            SuspendLayout();
            // 
            // PanelDescriptionMai
            // 
            PanelDescriptionMai.BackColor = global::System.Drawing.Color.Transparent;
            PanelDescriptionMai.Controls.Add(BTNSelect);
            PanelDescriptionMai.Controls.Add(TXTCode);
            PanelDescriptionMai.Controls.Add(TXTName);
            PanelDescriptionMai.Controls.Add(Label1);
            PanelDescriptionMai.Controls.Add(Label2);
            PanelDescriptionMai.Location = new global::System.Drawing.Point(0, 32);
            PanelDescriptionMai.Name = "PanelDescriptionMai";
            PanelDescriptionMai.Size = new global::System.Drawing.Size(513, 27);
            PanelDescriptionMai.TabIndex = 3;
            // 
            // BTNSelect
            // 
            BTNSelect.Location = new global::System.Drawing.Point(330, 2);
            BTNSelect.Name = "BTNSelect";
            BTNSelect.Size = new global::System.Drawing.Size(35, 22);
            BTNSelect.TabIndex = 5;
            BTNSelect.Text = "...";
            BTNSelect.UseVisualStyleBackColor = true;
            BTNSelect.Click += new global::System.EventHandler(BTNSelect_Click);
            // 
            // TXTCode
            // 
            TXTCode.Anchor = (global::System.Windows.Forms.AnchorStyles)(global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
            TXTCode.Location = new global::System.Drawing.Point(364, 3);
            TXTCode.Name = "TXTCode";
            TXTCode.Size = new global::System.Drawing.Size(82, 20);
            TXTCode.TabIndex = 4;
            TXTCode.TextChanged += new global::System.EventHandler(TXTCode_TextChanged);
            TXTCode.GotFocus += new global::System.EventHandler(TXTCode_GotFocus);
            TXTCode.KeyDown += new global::System.Windows.Forms.KeyEventHandler(TXTCode_KeyDown);
            TXTCode.LostFocus += new global::System.EventHandler(TXTCode_LostFocus);
            // 
            // TXTName
            // 
            TXTName.Anchor = (global::System.Windows.Forms.AnchorStyles)(global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
            TXTName.BackColor = global::System.Drawing.SystemColors.ButtonFace;
            TXTName.Location = new global::System.Drawing.Point(12, 3);
            TXTName.Name = "TXTName";
            TXTName.ReadOnly = true;
            TXTName.Size = new global::System.Drawing.Size(258, 20);
            TXTName.TabIndex = 3;
            TXTName.TextChanged += new global::System.EventHandler(TXTDescription_TextChanged);
            // 
            // Label1
            // 
            Label1.Anchor = (global::System.Windows.Forms.AnchorStyles)(global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right);
            Label1.BackColor = global::System.Drawing.Color.Transparent;
            Label1.Location = new global::System.Drawing.Point(452, 1);
            Label1.Name = "Label1";
            Label1.Size = new global::System.Drawing.Size(58, 23);
            Label1.TabIndex = 0;
            Label1.Text = "[کد کالا :]";
            Label1.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label2
            // 
            Label2.Anchor = (global::System.Windows.Forms.AnchorStyles)(global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right);
            Label2.BackColor = global::System.Drawing.Color.Transparent;
            Label2.Location = new global::System.Drawing.Point(276, 1);
            Label2.Name = "Label2";
            Label2.Size = new global::System.Drawing.Size(61, 23);
            Label2.TabIndex = 2;
            Label2.Text = "[نام کالا :]";
            Label2.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            // 
            // UcHesabSelect1
            // 
            UcHesabSelect1.ContextGuid = null;
            UcHesabSelect1.Expand = true;
            UcHesabSelect1.HeaderText = "[کالا]";
            UcHesabSelect1.HeaderText2 = null;
            UcHesabSelect1.IsShowPic = true;
            UcHesabSelect1.Location = new global::System.Drawing.Point(0, 0);
            UcHesabSelect1.Name = "UcHesabSelect1";
            UcHesabSelect1.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            UcHesabSelect1.Size = new global::System.Drawing.Size(513, 59);
            UcHesabSelect1.TabIndex = 2;
            UcHesabSelect1.TitleFont = new global::System.Drawing.Font("Microsoft Sans Serif", 9.75f, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, 178);
            UcHesabSelect1.Resize += new global::System.EventHandler(UcHesabSelect1_Resized);
            UcHesabSelect1.OnExpandEvent += new global::System.Action(UcHesabSelect1_OnExpand);
            UcHesabSelect1.OnCollapseEvent += new global::System.Action(UcHesabSelect1_OnExpand);
            // 
            // UCProduct
            // 
            AutoScaleDimensions = new global::System.Drawing.SizeF(6.0f, 13.0f);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(PanelDescriptionMai);
            Controls.Add(UcHesabSelect1);
            Name = "UCProduct";
            RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            Size = new global::System.Drawing.Size(513, 60);
            PanelDescriptionMai.ResumeLayout(false);
            PanelDescriptionMai.PerformLayout();
            ResumeLayout(false);
        }

        internal UCPanel UcHesabSelect1;
        internal global::System.Windows.Forms.Panel PanelDescriptionMai;
        internal global::System.Windows.Forms.Label Label1;
        internal global::System.Windows.Forms.TextBox TXTName;
        internal global::System.Windows.Forms.Label Label2;
        internal global::System.Windows.Forms.Button BTNSelect;
        internal global::System.Windows.Forms.TextBox TXTCode;
    }
}
