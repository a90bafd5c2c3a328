namespace AccountingUi.Report.UC
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class UcTaxResault : System.Windows.Forms.UserControl
    {

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            UcPane1 = new UCPanel();
            PanelUser = new System.Windows.Forms.Panel();
            cmbStatus = new System.Windows.Forms.ComboBox();
            TaxResultBusinessBindingSource = new System.Windows.Forms.BindingSource(components);
            Label1 = new System.Windows.Forms.Label();
            PanelUser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)TaxResultBusinessBindingSource).BeginInit();
            SuspendLayout();
            // 
            // UcPane1
            // 
            UcPane1.ContextGuid = null;
            UcPane1.Expand = true;
            UcPane1.HeaderText = "[مودیان]";
            UcPane1.HeaderText2 = "";
            UcPane1.IsShowPic = true;
            UcPane1.Location = new System.Drawing.Point(0, 0);
            UcPane1.Name = "UcPane1";
            UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            UcPane1.Size = new System.Drawing.Size(513, 62);
            UcPane1.TabIndex = 0;
            UcPane1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            UcPane1.OnExpandEvent += UcPane1_OnExpand;
            UcPane1.OnCollapseEvent += UcPane1_OnCollapse;
            UcPane1.Load += UCUser_Load;
            UcPane1.Resize += UcPane1_Resize;
            // 
            // PanelUser
            // 
            PanelUser.BackColor = System.Drawing.Color.Transparent;
            PanelUser.Controls.Add(cmbStatus);
            PanelUser.Controls.Add(Label1);
            PanelUser.Location = new System.Drawing.Point(3, 35);
            PanelUser.Name = "PanelUser";
            PanelUser.Size = new System.Drawing.Size(507, 27);
            PanelUser.TabIndex = 1;
            // 
            // cmbStatus
            // 
            cmbStatus.Cursor = System.Windows.Forms.Cursors.Hand;
            cmbStatus.DataSource = TaxResultBusinessBindingSource;
            cmbStatus.DisplayMember = "ResultForDisplay";
            cmbStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbStatus.FormattingEnabled = true;
            cmbStatus.Location = new System.Drawing.Point(180, 3);
            cmbStatus.Name = "cmbStatus";
            cmbStatus.Size = new System.Drawing.Size(247, 21);
            cmbStatus.TabIndex = 2;
            cmbStatus.ValueMember = "TaxResult";
            // 
            // TaxResultBusinessBindingSource
            // 
            TaxResultBusinessBindingSource.DataSource = typeof(PacketParser.BusinessLayer.Models.Tax.TaxResultForDisplay);
            TaxResultBusinessBindingSource.CurrentChanged += UCUser_Changed;
            // 
            // Label1
            // 
            Label1.AutoSize = true;
            Label1.Location = new System.Drawing.Point(433, 6);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(49, 13);
            Label1.TabIndex = 1;
            Label1.Text = "[وضعیت:]";
            // 
            // UcTaxResault
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(PanelUser);
            Controls.Add(UcPane1);
            Name = "UcTaxResault";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Size = new System.Drawing.Size(513, 64);
            EnabledChanged += UCUser_Changed;
            VisibleChanged += UCUser_Changed;
            PanelUser.ResumeLayout(false);
            PanelUser.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)TaxResultBusinessBindingSource).EndInit();
            ResumeLayout(false);
        }

        internal UCPanel UcPane1;
        internal System.Windows.Forms.Panel PanelUser;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.ComboBox cmbStatus;
        private System.Windows.Forms.BindingSource TaxResultBusinessBindingSource;
    }
}
