namespace AccountingUi.SarNakh.UserControls
{
    partial class UcSarNakhLocation
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            Label46 = new Label();
            Label45 = new Label();
            txtAddress = new TextBox();
            Label51 = new Label();
            txtEmail = new TextBox();
            Label52 = new Label();
            txtWebSite = new TextBox();
            label1 = new Label();
            picClose = new PictureBox();
            ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            cmbState = new ComboBox();
            cmbCity = new ComboBox();
            ((System.ComponentModel.ISupportInitialize)picClose).BeginInit();
            SuspendLayout();
            // 
            // Label46
            // 
            Label46.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label46.AutoSize = true;
            Label46.BackColor = Color.FromArgb(249, 250, 255);
            Label46.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Label46.ForeColor = Color.FromArgb(98, 116, 125);
            Label46.Location = new Point(390, 9);
            Label46.Name = "Label46";
            Label46.Size = new Size(52, 20);
            Label46.TabIndex = 143;
            Label46.Text = "[استان]:";
            Label46.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label45
            // 
            Label45.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label45.AutoSize = true;
            Label45.BackColor = Color.FromArgb(249, 250, 255);
            Label45.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Label45.ForeColor = Color.FromArgb(98, 116, 125);
            Label45.Location = new Point(167, 9);
            Label45.Name = "Label45";
            Label45.Size = new Size(68, 20);
            Label45.TabIndex = 142;
            Label45.Text = "[شهرستان]:";
            Label45.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtAddress
            // 
            txtAddress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtAddress.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            txtAddress.ForeColor = Color.FromArgb(98, 116, 125);
            txtAddress.Location = new Point(31, 36);
            txtAddress.Margin = new Padding(3, 4, 3, 4);
            txtAddress.Name = "txtAddress";
            txtAddress.Size = new Size(344, 27);
            txtAddress.TabIndex = 3;
            txtAddress.Enter += txtShaba1_Enter;
            txtAddress.Leave += txtShaba1_Leave;
            // 
            // Label51
            // 
            Label51.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label51.AutoSize = true;
            Label51.BackColor = Color.FromArgb(249, 250, 255);
            Label51.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Label51.ForeColor = Color.FromArgb(98, 116, 125);
            Label51.Location = new Point(391, 69);
            Label51.Name = "Label51";
            Label51.Size = new Size(51, 20);
            Label51.TabIndex = 139;
            Label51.Text = "[ایمیل]:";
            Label51.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtEmail
            // 
            txtEmail.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtEmail.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            txtEmail.ForeColor = Color.FromArgb(98, 116, 125);
            txtEmail.Location = new Point(31, 66);
            txtEmail.Margin = new Padding(3, 4, 3, 4);
            txtEmail.Name = "txtEmail";
            txtEmail.Size = new Size(344, 27);
            txtEmail.TabIndex = 4;
            txtEmail.Enter += txtShaba1_Enter;
            txtEmail.Leave += txtShaba1_Leave;
            // 
            // Label52
            // 
            Label52.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label52.AutoSize = true;
            Label52.BackColor = Color.FromArgb(249, 250, 255);
            Label52.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Label52.ForeColor = Color.FromArgb(98, 116, 125);
            Label52.Location = new Point(389, 39);
            Label52.Name = "Label52";
            Label52.Size = new Size(53, 20);
            Label52.TabIndex = 138;
            Label52.Text = "[آدرس]:";
            Label52.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtWebSite
            // 
            txtWebSite.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtWebSite.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            txtWebSite.ForeColor = Color.FromArgb(98, 116, 125);
            txtWebSite.Location = new Point(31, 96);
            txtWebSite.Margin = new Padding(3, 4, 3, 4);
            txtWebSite.Name = "txtWebSite";
            txtWebSite.Size = new Size(344, 27);
            txtWebSite.TabIndex = 5;
            txtWebSite.Enter += txtShaba1_Enter;
            txtWebSite.Leave += txtShaba1_Leave;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.BackColor = Color.FromArgb(249, 250, 255);
            label1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            label1.ForeColor = Color.FromArgb(98, 116, 125);
            label1.Location = new Point(381, 99);
            label1.Name = "label1";
            label1.Size = new Size(61, 20);
            label1.TabIndex = 145;
            label1.Text = "[وبسایت]:";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // picClose
            // 
            picClose.BackColor = Color.FromArgb(249, 250, 255);
            picClose.Cursor = Cursors.Hand;
            picClose.Image = Properties.Resources._19382678031536572522_321;
            picClose.Location = new Point(6, 6);
            picClose.Name = "picClose";
            picClose.Size = new Size(19, 15);
            picClose.SizeMode = PictureBoxSizeMode.Zoom;
            picClose.TabIndex = 148;
            picClose.TabStop = false;
            picClose.Click += picClose_Click;
            // 
            // ucGroupBox1
            // 
            ucGroupBox1.BackColor = Color.Transparent;
            ucGroupBox1.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            ucGroupBox1.Dock = DockStyle.Fill;
            ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucGroupBox1.HeadHeight = 40;
            ucGroupBox1.IsShowHeader = false;
            ucGroupBox1.Location = new Point(0, 0);
            ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            ucGroupBox1.Name = "ucGroupBox1";
            ucGroupBox1.RightToLeft = RightToLeft.Yes;
            ucGroupBox1.Size = new Size(447, 130);
            ucGroupBox1.TabIndex = 0;
            ucGroupBox1.Title = "        عنوان";
            // 
            // cmbState
            // 
            cmbState.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmbState.Cursor = Cursors.Hand;
            cmbState.Font = new Font("B Yekan", 9.75F);
            cmbState.ForeColor = Color.FromArgb(98, 116, 125);
            cmbState.Location = new Point(252, 5);
            cmbState.Margin = new Padding(3, 4, 3, 4);
            cmbState.Name = "cmbState";
            cmbState.Size = new Size(123, 28);
            cmbState.TabIndex = 1;
            // 
            // cmbCity
            // 
            cmbCity.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbCity.Cursor = Cursors.Hand;
            cmbCity.Font = new Font("B Yekan", 9.75F);
            cmbCity.ForeColor = Color.FromArgb(98, 116, 125);
            cmbCity.Location = new Point(31, 5);
            cmbCity.Margin = new Padding(3, 4, 3, 4);
            cmbCity.Name = "cmbCity";
            cmbCity.Size = new Size(132, 28);
            cmbCity.TabIndex = 2;
            // 
            // UcSarNakhLocation
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Controls.Add(cmbCity);
            Controls.Add(cmbState);
            Controls.Add(picClose);
            Controls.Add(label1);
            Controls.Add(txtWebSite);
            Controls.Add(Label46);
            Controls.Add(Label45);
            Controls.Add(txtAddress);
            Controls.Add(Label51);
            Controls.Add(txtEmail);
            Controls.Add(Label52);
            Controls.Add(ucGroupBox1);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Margin = new Padding(4, 5, 4, 5);
            Name = "UcSarNakhLocation";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(447, 130);
            ((System.ComponentModel.ISupportInitialize)picClose).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private FormCustom.UC.UcGroupBox ucGroupBox1;
        internal Label Label46;
        internal Label Label45;
        internal TextBox txtAddress;
        internal Label Label51;
        internal TextBox txtEmail;
        internal Label Label52;
        internal TextBox txtWebSite;
        internal Label label1;
        private PictureBox picClose;
        internal ComboBox cmbState;
        internal ComboBox cmbCity;
    }
}
