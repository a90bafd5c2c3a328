namespace AccountingUi.Report.UC.NewUserControls
{
    partial class UcNumberNew : System.Windows.Forms.UserControl
    {

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.ComboBox cmbNumber;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.NumericUpDown txtNumberTo;
        internal System.Windows.Forms.NumericUpDown txtNumberFrom;
        internal UCList UcList1;

        private UcFilterPanelNew UcPane1;

        private void InitializeComponent()
        {
            this.cmbNumber = new System.Windows.Forms.ComboBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.txtNumberTo = new System.Windows.Forms.NumericUpDown();
            this.txtNumberFrom = new System.Windows.Forms.NumericUpDown();
            this.UcList1 = new AccountingUi.Report.UC.NewUserControls.UCList();
            this.UcPane1 = new AccountingUi.Report.UC.NewUserControls.UcFilterPanelNew();
            ((System.ComponentModel.ISupportInitialize)(this.txtNumberTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNumberFrom)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbNumber
            // 
            this.cmbNumber.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNumber.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(123)))), ((int)(((byte)(132)))));
            this.cmbNumber.FormattingEnabled = true;
            this.cmbNumber.Items.AddRange(new object[] {
            "مساوی",
            "بزرگتر از",
            "کوچکتر از",
            "مابین",
            "لیست"});
            this.cmbNumber.Location = new System.Drawing.Point(402, 35);
            this.cmbNumber.Name = "cmbNumber";
            this.cmbNumber.Size = new System.Drawing.Size(121, 28);
            this.cmbNumber.TabIndex = 1;
            this.cmbNumber.SelectedIndexChanged += new System.EventHandler(this.CMBNumber_SelectedIndexChanged);
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(123)))), ((int)(((byte)(132)))));
            this.Label1.Location = new System.Drawing.Point(272, 38);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(15, 20);
            this.Label1.TabIndex = 6;
            this.Label1.Text = "و";
            // 
            // txtNumberTo
            // 
            this.txtNumberTo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(123)))), ((int)(((byte)(132)))));
            this.txtNumberTo.Location = new System.Drawing.Point(167, 36);
            this.txtNumberTo.Maximum = new decimal(new int[] {
            1316134911,
            2328,
            0,
            0});
            this.txtNumberTo.Name = "txtNumberTo";
            this.txtNumberTo.Size = new System.Drawing.Size(91, 27);
            this.txtNumberTo.TabIndex = 5;
            this.txtNumberTo.ValueChanged += new System.EventHandler(this.txtNumberFrom_ValueChanged);
            // 
            // txtNumberFrom
            // 
            this.txtNumberFrom.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(123)))), ((int)(((byte)(132)))));
            this.txtNumberFrom.Location = new System.Drawing.Point(296, 36);
            this.txtNumberFrom.Maximum = new decimal(new int[] {
            1316134911,
            2328,
            0,
            0});
            this.txtNumberFrom.Name = "txtNumberFrom";
            this.txtNumberFrom.Size = new System.Drawing.Size(91, 27);
            this.txtNumberFrom.TabIndex = 4;
            this.txtNumberFrom.ValueChanged += new System.EventHandler(this.txtNumberFrom_ValueChanged);
            // 
            // UcList1
            // 
            this.UcList1.ContextGuid = null;
            this.UcList1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(123)))), ((int)(((byte)(132)))));
            this.UcList1.listOfNumbers = "";
            this.UcList1.Location = new System.Drawing.Point(16, 35);
            this.UcList1.Name = "UcList1";
            this.UcList1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcList1.Size = new System.Drawing.Size(371, 28);
            this.UcList1.TabIndex = 7;
            this.UcList1.Text = "";
            // 
            // UcPane1
            // 
            this.UcPane1.BackColor = System.Drawing.Color.Transparent;
            this.UcPane1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UcPane1.Expand = true;
            this.UcPane1.ExpandeHeight = 0;
            this.UcPane1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcPane1.Location = new System.Drawing.Point(0, 0);
            this.UcPane1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UcPane1.Name = "UcPane1";
            this.UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcPane1.ShowExpandIcon = true;
            this.UcPane1.Size = new System.Drawing.Size(539, 72);
            this.UcPane1.TabIndex = 0;
            this.UcPane1.Title1 = "[شماره سند]";
            this.UcPane1.Title2 = "عنوان 2";
            // 
            // UcNumberNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.UcList1);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.txtNumberTo);
            this.Controls.Add(this.txtNumberFrom);
            this.Controls.Add(this.cmbNumber);
            this.Controls.Add(this.UcPane1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcNumberNew";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(539, 72);
            ((System.ComponentModel.ISupportInitialize)(this.txtNumberTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNumberFrom)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
