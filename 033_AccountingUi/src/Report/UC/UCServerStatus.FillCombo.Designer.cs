namespace AccountingUi.Report.UC
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class UCServerStatus : System.Windows.Forms.UserControl
    {

        // UserControl overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (components is not null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            cmbStatus = new System.Windows.Forms.ComboBox();
            Label3 = new System.Windows.Forms.Label();
            PanelPrice = new System.Windows.Forms.Panel();
            UcMaliat1 = new UCPanel();
            ServerStatusBindingSource = new System.Windows.Forms.BindingSource(components);
            PanelPrice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ServerStatusBindingSource).BeginInit();
            SuspendLayout();
            // 
            // cmbStatus
            // 
            cmbStatus.DataSource = ServerStatusBindingSource;
            cmbStatus.DisplayMember = "ServerStatusString";
            cmbStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbStatus.FormattingEnabled = true;
            cmbStatus.Location = new System.Drawing.Point(67, 2);
            cmbStatus.Name = "cmbStatus";
            cmbStatus.Size = new System.Drawing.Size(324, 21);
            cmbStatus.TabIndex = 5;
            cmbStatus.ValueMember = "ServerStatus";
            // 
            // Label3
            // 
            Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            Label3.Location = new System.Drawing.Point(410, 3);
            Label3.Name = "Label3";
            Label3.Size = new System.Drawing.Size(96, 21);
            Label3.TabIndex = 6;
            Label3.Text = "وضعیت ارسال:";
            // 
            // PanelPrice
            // 
            PanelPrice.BackColor = System.Drawing.Color.Transparent;
            PanelPrice.Controls.Add(Label3);
            PanelPrice.Controls.Add(cmbStatus);
            PanelPrice.Location = new System.Drawing.Point(3, 32);
            PanelPrice.Name = "PanelPrice";
            PanelPrice.Size = new System.Drawing.Size(506, 28);
            PanelPrice.TabIndex = 12;
            // 
            // UcMaliat1
            // 
            UcMaliat1.ContextGuid = null;
            UcMaliat1.Expand = true;
            UcMaliat1.HeaderText = "وضعیت ارسال";
            UcMaliat1.HeaderText2 = null;
            UcMaliat1.IsShowPic = true;
            UcMaliat1.Location = new System.Drawing.Point(0, 0);
            UcMaliat1.Name = "UcMaliat1";
            UcMaliat1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            UcMaliat1.Size = new System.Drawing.Size(513, 60);
            UcMaliat1.TabIndex = 2;
            UcMaliat1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            UcMaliat1.Resize += new System.EventHandler(UcHesabSelect1_Resize);
            // 
            // ServerStatusBindingSource
            // 
            ServerStatusBindingSource.DataSource = typeof(ServerStatusForDisplay);
            // 
            // UCServerStatus
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(PanelPrice);
            Controls.Add(UcMaliat1);
            Name = "UCServerStatus";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Size = new System.Drawing.Size(513, 62);
            Load += new System.EventHandler(UCPrice_Load);
            PanelPrice.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ServerStatusBindingSource).EndInit();
            ResumeLayout(false);

        }

        internal UCPanel UcMaliat1;
        internal System.Windows.Forms.ComboBox cmbStatus;
        internal System.Windows.Forms.Label Label3;
        internal System.Windows.Forms.Panel PanelPrice;
        private System.Windows.Forms.BindingSource ServerStatusBindingSource;
    }
}
