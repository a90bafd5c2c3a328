using AccountingUi.User;

namespace AccountingUi.SarNakh
{
    partial class frmSarNakh
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSarNakh));
            panel3 = new System.Windows.Forms.Panel();
            pictureBox9 = new System.Windows.Forms.PictureBox();
            pictureBox8 = new System.Windows.Forms.PictureBox();
            pictureBoxDropDone = new System.Windows.Forms.PictureBox();
            pictureBox5 = new System.Windows.Forms.PictureBox();
            pictureBox4 = new System.Windows.Forms.PictureBox();
            pictureBox3 = new System.Windows.Forms.PictureBox();
            lblPublicInfo = new System.Windows.Forms.Label();
            lblLocationInfo = new System.Windows.Forms.Label();
            lblNumberInfo = new System.Windows.Forms.Label();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            pnlPublicInfo = new System.Windows.Forms.Panel();
            label8 = new System.Windows.Forms.Label();
            txtIntroduction = new System.Windows.Forms.TextBox();
            btnIntroduction = new FormCustom.UC.UcButtons();
            picRemoveIntroduction = new System.Windows.Forms.PictureBox();
            txtDescription = new System.Windows.Forms.TextBox();
            Label4 = new System.Windows.Forms.Label();
            txtCompany = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            txtName = new System.Windows.Forms.TextBox();
            Label1 = new System.Windows.Forms.Label();
            ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            pnlProductInfo = new System.Windows.Forms.Panel();
            pnlLocation = new System.Windows.Forms.FlowLayoutPanel();
            picAddLocation = new System.Windows.Forms.PictureBox();
            ucKardexAccessList1 = new User.UcKardexAccessList();
            pnlHesabInfo = new System.Windows.Forms.Panel();
            pnlNumber = new System.Windows.Forms.FlowLayoutPanel();
            picAddNumber = new System.Windows.Forms.PictureBox();
            panel2 = new System.Windows.Forms.Panel();
            btnSabt = new FormCustom.UC.UcButtons();
            btn_cancel = new FormCustom.UC.UcButtons();
            panel1 = new System.Windows.Forms.Panel();
            panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox9).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox8).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxDropDone).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            flowLayoutPanel1.SuspendLayout();
            pnlPublicInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picRemoveIntroduction).BeginInit();
            pnlProductInfo.SuspendLayout();
            pnlLocation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picAddLocation).BeginInit();
            pnlHesabInfo.SuspendLayout();
            pnlNumber.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picAddNumber).BeginInit();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // panel3
            // 
            panel3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panel3.BackColor = System.Drawing.Color.Transparent;
            panel3.Controls.Add(pictureBox9);
            panel3.Controls.Add(pictureBox8);
            panel3.Controls.Add(pictureBoxDropDone);
            panel3.Controls.Add(pictureBox5);
            panel3.Controls.Add(pictureBox4);
            panel3.Controls.Add(pictureBox3);
            panel3.Controls.Add(lblPublicInfo);
            panel3.Controls.Add(lblLocationInfo);
            panel3.Controls.Add(lblNumberInfo);
            panel3.Location = new System.Drawing.Point(4, 184);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(227, 365);
            panel3.TabIndex = 1;
            // 
            // pictureBox9
            // 
            pictureBox9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            pictureBox9.Cursor = System.Windows.Forms.Cursors.Hand;
            pictureBox9.Image = Properties.Resources.Untitled_11;
            pictureBox9.Location = new System.Drawing.Point(7, 113);
            pictureBox9.Margin = new System.Windows.Forms.Padding(15);
            pictureBox9.Name = "pictureBox9";
            pictureBox9.Size = new System.Drawing.Size(17, 17);
            pictureBox9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBox9.TabIndex = 4;
            pictureBox9.TabStop = false;
            pictureBox9.Click += lblHesabInfo_Click;
            // 
            // pictureBox8
            // 
            pictureBox8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            pictureBox8.Cursor = System.Windows.Forms.Cursors.Hand;
            pictureBox8.Image = Properties.Resources.Untitled_11;
            pictureBox8.Location = new System.Drawing.Point(7, 73);
            pictureBox8.Margin = new System.Windows.Forms.Padding(15);
            pictureBox8.Name = "pictureBox8";
            pictureBox8.Size = new System.Drawing.Size(17, 17);
            pictureBox8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBox8.TabIndex = 4;
            pictureBox8.TabStop = false;
            pictureBox8.Click += lblProductInfo_Click;
            // 
            // pictureBoxDropDone
            // 
            pictureBoxDropDone.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            pictureBoxDropDone.Cursor = System.Windows.Forms.Cursors.Hand;
            pictureBoxDropDone.Image = Properties.Resources.Untitled_11;
            pictureBoxDropDone.Location = new System.Drawing.Point(7, 32);
            pictureBoxDropDone.Margin = new System.Windows.Forms.Padding(15);
            pictureBoxDropDone.Name = "pictureBoxDropDone";
            pictureBoxDropDone.Size = new System.Drawing.Size(17, 17);
            pictureBoxDropDone.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBoxDropDone.TabIndex = 3;
            pictureBoxDropDone.TabStop = false;
            pictureBoxDropDone.Click += lblPublicInfo_Click;
            // 
            // pictureBox5
            // 
            pictureBox5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            pictureBox5.Cursor = System.Windows.Forms.Cursors.Hand;
            pictureBox5.Image = Properties.Resources.Tell;
            pictureBox5.Location = new System.Drawing.Point(182, 100);
            pictureBox5.Name = "pictureBox5";
            pictureBox5.Size = new System.Drawing.Size(31, 40);
            pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox5.TabIndex = 1;
            pictureBox5.TabStop = false;
            pictureBox5.Click += lblHesabInfo_Click;
            // 
            // pictureBox4
            // 
            pictureBox4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            pictureBox4.Cursor = System.Windows.Forms.Cursors.Hand;
            pictureBox4.Image = Properties.Resources.Loacation;
            pictureBox4.Location = new System.Drawing.Point(182, 60);
            pictureBox4.Name = "pictureBox4";
            pictureBox4.Size = new System.Drawing.Size(31, 40);
            pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox4.TabIndex = 1;
            pictureBox4.TabStop = false;
            pictureBox4.Click += lblProductInfo_Click;
            // 
            // pictureBox3
            // 
            pictureBox3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            pictureBox3.Cursor = System.Windows.Forms.Cursors.Hand;
            pictureBox3.Image = Properties.Resources.PublicInfoAccess;
            pictureBox3.Location = new System.Drawing.Point(182, 20);
            pictureBox3.Name = "pictureBox3";
            pictureBox3.Size = new System.Drawing.Size(31, 40);
            pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox3.TabIndex = 1;
            pictureBox3.TabStop = false;
            pictureBox3.Click += lblPublicInfo_Click;
            // 
            // lblPublicInfo
            // 
            lblPublicInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblPublicInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            lblPublicInfo.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            lblPublicInfo.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            lblPublicInfo.Location = new System.Drawing.Point(22, 29);
            lblPublicInfo.Name = "lblPublicInfo";
            lblPublicInfo.Size = new System.Drawing.Size(154, 26);
            lblPublicInfo.TabIndex = 0;
            lblPublicInfo.Text = "[مشخصـات عمومی]";
            lblPublicInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblPublicInfo.Click += lblPublicInfo_Click;
            lblPublicInfo.MouseEnter += lblPublicInfo_MouseEnter;
            lblPublicInfo.MouseLeave += lblPublicInfo_MouseLeave;
            // 
            // lblLocationInfo
            // 
            lblLocationInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblLocationInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            lblLocationInfo.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            lblLocationInfo.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            lblLocationInfo.Location = new System.Drawing.Point(22, 70);
            lblLocationInfo.Name = "lblLocationInfo";
            lblLocationInfo.Size = new System.Drawing.Size(154, 26);
            lblLocationInfo.TabIndex = 0;
            lblLocationInfo.Text = "[مشخصات ارتباطی]";
            lblLocationInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblLocationInfo.Click += lblProductInfo_Click;
            lblLocationInfo.MouseEnter += lblPublicInfo_MouseEnter;
            lblLocationInfo.MouseLeave += lblPublicInfo_MouseLeave;
            // 
            // lblNumberInfo
            // 
            lblNumberInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblNumberInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            lblNumberInfo.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            lblNumberInfo.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            lblNumberInfo.Location = new System.Drawing.Point(22, 109);
            lblNumberInfo.Name = "lblNumberInfo";
            lblNumberInfo.Size = new System.Drawing.Size(154, 26);
            lblNumberInfo.TabIndex = 0;
            lblNumberInfo.Text = "[تلفن های تماس]";
            lblNumberInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblNumberInfo.Click += lblHesabInfo_Click;
            lblNumberInfo.MouseEnter += lblPublicInfo_MouseEnter;
            lblNumberInfo.MouseLeave += lblPublicInfo_MouseLeave;
            // 
            // pictureBox1
            // 
            pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pictureBox1.BackColor = System.Drawing.Color.Transparent;
            pictureBox1.Image = Properties.Resources.Logo55;
            pictureBox1.Location = new System.Drawing.Point(4, 44);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(226, 88);
            pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoScroll = true;
            flowLayoutPanel1.Controls.Add(pnlPublicInfo);
            flowLayoutPanel1.Controls.Add(pnlProductInfo);
            flowLayoutPanel1.Controls.Add(pnlHesabInfo);
            flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowLayoutPanel1.Location = new System.Drawing.Point(3, 4);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(538, 511);
            flowLayoutPanel1.TabIndex = 0;
            flowLayoutPanel1.WrapContents = false;
            // 
            // pnlPublicInfo
            // 
            pnlPublicInfo.Controls.Add(label8);
            pnlPublicInfo.Controls.Add(txtIntroduction);
            pnlPublicInfo.Controls.Add(btnIntroduction);
            pnlPublicInfo.Controls.Add(picRemoveIntroduction);
            pnlPublicInfo.Controls.Add(txtDescription);
            pnlPublicInfo.Controls.Add(Label4);
            pnlPublicInfo.Controls.Add(txtCompany);
            pnlPublicInfo.Controls.Add(label2);
            pnlPublicInfo.Controls.Add(txtName);
            pnlPublicInfo.Controls.Add(Label1);
            pnlPublicInfo.Controls.Add(ucGroupBox1);
            pnlPublicInfo.Location = new System.Drawing.Point(6, 3);
            pnlPublicInfo.Name = "pnlPublicInfo";
            pnlPublicInfo.Size = new System.Drawing.Size(512, 498);
            pnlPublicInfo.TabIndex = 0;
            // 
            // label8
            // 
            label8.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label8.AutoSize = true;
            label8.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            label8.Font = new System.Drawing.Font("B Yekan", 9.75F);
            label8.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            label8.Location = new System.Drawing.Point(420, 110);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(80, 20);
            label8.TabIndex = 107;
            label8.Text = "[نحوه آشنایی]:";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtIntroduction
            // 
            txtIntroduction.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtIntroduction.Enabled = false;
            txtIntroduction.Font = new System.Drawing.Font("B Yekan", 9.75F);
            txtIntroduction.Location = new System.Drawing.Point(89, 107);
            txtIntroduction.Name = "txtIntroduction";
            txtIntroduction.Size = new System.Drawing.Size(294, 27);
            txtIntroduction.TabIndex = 106;
            // 
            // btnIntroduction
            // 
            btnIntroduction.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnIntroduction.BackColor = System.Drawing.Color.Transparent;
            btnIntroduction.CornerType = FormCustom.UC.EnButtonCornerType.AllBorder;
            btnIntroduction.Cursor = System.Windows.Forms.Cursors.Hand;
            btnIntroduction.DisplayText = "...";
            btnIntroduction.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnIntroduction.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnIntroduction.IsShowMoreDetails = true;
            btnIntroduction.Location = new System.Drawing.Point(53, 107);
            btnIntroduction.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btnIntroduction.Name = "btnIntroduction";
            btnIntroduction.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnIntroduction.Size = new System.Drawing.Size(29, 26);
            btnIntroduction.TabIndex = 108;
            btnIntroduction.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnIntroduction.Type = FormCustom.UC.EnButtonType.None;
            btnIntroduction.OnClick += btnIntroduction_OnClick;
            // 
            // picRemoveIntroduction
            // 
            picRemoveIntroduction.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            picRemoveIntroduction.Cursor = System.Windows.Forms.Cursors.Hand;
            picRemoveIntroduction.Image = Properties.Resources.delete1;
            picRemoveIntroduction.Location = new System.Drawing.Point(15, 107);
            picRemoveIntroduction.Name = "picRemoveIntroduction";
            picRemoveIntroduction.Size = new System.Drawing.Size(30, 26);
            picRemoveIntroduction.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            picRemoveIntroduction.TabIndex = 109;
            picRemoveIntroduction.TabStop = false;
            picRemoveIntroduction.Click += picRemoveIntroduction_Click;
            // 
            // txtDescription
            // 
            txtDescription.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtDescription.Font = new System.Drawing.Font("B Yekan", 9.75F);
            txtDescription.Location = new System.Drawing.Point(15, 142);
            txtDescription.Multiline = true;
            txtDescription.Name = "txtDescription";
            txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtDescription.Size = new System.Drawing.Size(368, 338);
            txtDescription.TabIndex = 3;
            // 
            // Label4
            // 
            Label4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label4.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            Label4.Font = new System.Drawing.Font("B Yekan", 9.75F);
            Label4.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            Label4.Location = new System.Drawing.Point(389, 142);
            Label4.Name = "Label4";
            Label4.Size = new System.Drawing.Size(109, 21);
            Label4.TabIndex = 10;
            Label4.Text = "[توضیحات]:";
            Label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtCompany
            // 
            txtCompany.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtCompany.Font = new System.Drawing.Font("B Yekan", 9.75F);
            txtCompany.Location = new System.Drawing.Point(15, 74);
            txtCompany.Name = "txtCompany";
            txtCompany.Size = new System.Drawing.Size(368, 27);
            txtCompany.TabIndex = 2;
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            label2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            label2.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            label2.Location = new System.Drawing.Point(389, 77);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(112, 21);
            label2.TabIndex = 2;
            label2.Text = "[نام شرکت]:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtName
            // 
            txtName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtName.Font = new System.Drawing.Font("B Yekan", 9.75F);
            txtName.Location = new System.Drawing.Point(15, 41);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(368, 27);
            txtName.TabIndex = 1;
            // 
            // Label1
            // 
            Label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            Label1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            Label1.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            Label1.Location = new System.Drawing.Point(389, 44);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(112, 21);
            Label1.TabIndex = 2;
            Label1.Text = "[نام و نام خانوادگی]:";
            Label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ucGroupBox1
            // 
            ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            ucGroupBox1.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            ucGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            ucGroupBox1.HeadHeight = 30;
            ucGroupBox1.IsShowHeader = true;
            ucGroupBox1.Location = new System.Drawing.Point(0, 0);
            ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            ucGroupBox1.Name = "ucGroupBox1";
            ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ucGroupBox1.Size = new System.Drawing.Size(512, 498);
            ucGroupBox1.TabIndex = 0;
            ucGroupBox1.Title = "[مشخصات عمومی]";
            // 
            // pnlProductInfo
            // 
            pnlProductInfo.Controls.Add(pnlLocation);
            pnlProductInfo.Controls.Add(ucKardexAccessList1);
            pnlProductInfo.Location = new System.Drawing.Point(6, 507);
            pnlProductInfo.Name = "pnlProductInfo";
            pnlProductInfo.Size = new System.Drawing.Size(512, 498);
            pnlProductInfo.TabIndex = 221;
            pnlProductInfo.Visible = false;
            // 
            // pnlLocation
            // 
            pnlLocation.AutoScroll = true;
            pnlLocation.Controls.Add(picAddLocation);
            pnlLocation.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlLocation.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            pnlLocation.Location = new System.Drawing.Point(0, 0);
            pnlLocation.Name = "pnlLocation";
            pnlLocation.Size = new System.Drawing.Size(512, 498);
            pnlLocation.TabIndex = 228;
            pnlLocation.WrapContents = false;
            // 
            // picAddLocation
            // 
            picAddLocation.Cursor = System.Windows.Forms.Cursors.Hand;
            picAddLocation.Image = Properties.Resources.Border2;
            picAddLocation.Location = new System.Drawing.Point(29, 3);
            picAddLocation.Name = "picAddLocation";
            picAddLocation.Size = new System.Drawing.Size(480, 45);
            picAddLocation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            picAddLocation.TabIndex = 0;
            picAddLocation.TabStop = false;
            picAddLocation.Click += picAddLocation_Click;
            // 
            // ucKardexAccessList1
            // 
            ucKardexAccessList1.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            ucKardexAccessList1.Location = new System.Drawing.Point(15, 302);
            ucKardexAccessList1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            ucKardexAccessList1.Name = "ucKardexAccessList1";
            ucKardexAccessList1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ucKardexAccessList1.Size = new System.Drawing.Size(480, 192);
            ucKardexAccessList1.TabIndex = 28;
            // 
            // pnlHesabInfo
            // 
            pnlHesabInfo.Controls.Add(pnlNumber);
            pnlHesabInfo.Location = new System.Drawing.Point(6, 1011);
            pnlHesabInfo.Name = "pnlHesabInfo";
            pnlHesabInfo.Size = new System.Drawing.Size(512, 498);
            pnlHesabInfo.TabIndex = 222;
            pnlHesabInfo.Visible = false;
            // 
            // pnlNumber
            // 
            pnlNumber.AutoScroll = true;
            pnlNumber.Controls.Add(picAddNumber);
            pnlNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlNumber.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            pnlNumber.Location = new System.Drawing.Point(0, 0);
            pnlNumber.Name = "pnlNumber";
            pnlNumber.Size = new System.Drawing.Size(512, 498);
            pnlNumber.TabIndex = 229;
            pnlNumber.WrapContents = false;
            // 
            // picAddNumber
            // 
            picAddNumber.Cursor = System.Windows.Forms.Cursors.Hand;
            picAddNumber.Image = Properties.Resources.Border2;
            picAddNumber.Location = new System.Drawing.Point(29, 3);
            picAddNumber.Name = "picAddNumber";
            picAddNumber.Size = new System.Drawing.Size(480, 45);
            picAddNumber.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            picAddNumber.TabIndex = 0;
            picAddNumber.TabStop = false;
            picAddNumber.Click += picAddNumber_Click;
            // 
            // panel2
            // 
            panel2.BackColor = System.Drawing.Color.White;
            panel2.Controls.Add(flowLayoutPanel1);
            panel2.Controls.Add(btnSabt);
            panel2.Controls.Add(btn_cancel);
            panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(548, 561);
            panel2.TabIndex = 164;
            // 
            // btnSabt
            // 
            btnSabt.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnSabt.BackColor = System.Drawing.Color.Transparent;
            btnSabt.CornerType = FormCustom.UC.EnButtonCornerType.None;
            btnSabt.Cursor = System.Windows.Forms.Cursors.Hand;
            btnSabt.DisplayText = "[تایید](F5)";
            btnSabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnSabt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnSabt.IsShowMoreDetails = false;
            btnSabt.Location = new System.Drawing.Point(185, 523);
            btnSabt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btnSabt.Name = "btnSabt";
            btnSabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnSabt.Size = new System.Drawing.Size(284, 30);
            btnSabt.TabIndex = 2;
            btnSabt.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnSabt.Type = FormCustom.UC.EnButtonType.Save;
            btnSabt.OnClick += btnSabt_OnClick;
            // 
            // btn_cancel
            // 
            btn_cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btn_cancel.BackColor = System.Drawing.Color.Transparent;
            btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.None;
            btn_cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            btn_cancel.DisplayText = "[انصراف](Esc)";
            btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btn_cancel.IsShowMoreDetails = false;
            btn_cancel.Location = new System.Drawing.Point(26, 523);
            btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btn_cancel.Name = "btn_cancel";
            btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btn_cancel.Size = new System.Drawing.Size(156, 30);
            btn_cancel.TabIndex = 154;
            btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btn_cancel.Type = FormCustom.UC.EnButtonType.None;
            btn_cancel.OnClick += btn_cancel_OnClick;
            // 
            // panel1
            // 
            panel1.BackgroundImage = Properties.Resources._41;
            panel1.Controls.Add(panel3);
            panel1.Controls.Add(pictureBox1);
            panel1.Dock = System.Windows.Forms.DockStyle.Right;
            panel1.Location = new System.Drawing.Point(548, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(236, 561);
            panel1.TabIndex = 163;
            // 
            // frmSarNakh
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(784, 561);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSarNakh";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "[مدیریت سرنخ های فروش]";
            FormClosed += frmUserNew_FormClosed;
            KeyDown += frmUserNew_KeyDown;
            panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBox9).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox8).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxDropDone).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox5).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox4).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox3).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            flowLayoutPanel1.ResumeLayout(false);
            pnlPublicInfo.ResumeLayout(false);
            pnlPublicInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)picRemoveIntroduction).EndInit();
            pnlProductInfo.ResumeLayout(false);
            pnlLocation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)picAddLocation).EndInit();
            pnlHesabInfo.ResumeLayout(false);
            pnlNumber.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)picAddNumber).EndInit();
            panel2.ResumeLayout(false);
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.PictureBox pictureBox9;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.PictureBox pictureBoxDropDone;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label lblPublicInfo;
        private System.Windows.Forms.Label lblLocationInfo;
        private System.Windows.Forms.Label lblNumberInfo;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel pnlPublicInfo;
        private System.Windows.Forms.Panel pnlProductInfo;
        private System.Windows.Forms.Panel pnlHesabInfo;
        private System.Windows.Forms.Panel panel2;
        private FormCustom.UC.UcButtons btnSabt;
        private FormCustom.UC.UcButtons btn_cancel;
        private System.Windows.Forms.Panel panel1;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        internal System.Windows.Forms.TextBox txtName;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.TextBox txtDescription;
        internal System.Windows.Forms.Label Label4;
        private UcKardexAccessList ucKardexAccessList1;
        internal System.Windows.Forms.TextBox txtCompany;
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.Label label8;
        internal System.Windows.Forms.TextBox txtIntroduction;
        private FormCustom.UC.UcButtons btnIntroduction;
        internal System.Windows.Forms.PictureBox picRemoveIntroduction;
        private System.Windows.Forms.FlowLayoutPanel pnlLocation;
        private System.Windows.Forms.PictureBox picAddLocation;
        private System.Windows.Forms.FlowLayoutPanel pnlNumber;
        private System.Windows.Forms.PictureBox picAddNumber;
    }
}
