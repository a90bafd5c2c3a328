namespace AccountingUi.SanadStatusReport
{
    partial class frmSanadStatusReport
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            cmbSanadType = new System.Windows.Forms.ComboBox();
            DocumentBindingSource = new System.Windows.Forms.BindingSource(components);
            label6 = new System.Windows.Forms.Label();
            txtName = new System.Windows.Forms.TextBox();
            Label1 = new System.Windows.Forms.Label();
            txtDescription = new System.Windows.Forms.TextBox();
            Label4 = new System.Windows.Forms.Label();
            picDelete = new System.Windows.Forms.PictureBox();
            picAdd = new System.Windows.Forms.PictureBox();
            lblAddPic = new System.Windows.Forms.LinkLabel();
            lblRemovePic = new System.Windows.Forms.LinkLabel();
            PIC = new System.Windows.Forms.PictureBox();
            ucForeColorColor = new FormCustom.UC.UcColorPicker();
            btnStartNodeRemove = new System.Windows.Forms.PictureBox();
            btnStartNode = new FormCustom.UC.UcButtons();
            txtStartNode = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            lstNextNodes = new System.Windows.Forms.ListBox();
            NextNodeBindingSource = new System.Windows.Forms.BindingSource(components);
            btnSabt = new FormCustom.UC.UcButtons();
            btn_cancel = new FormCustom.UC.UcButtons();
            FD = new System.Windows.Forms.OpenFileDialog();
            panel1 = new System.Windows.Forms.Panel();
            panel3 = new System.Windows.Forms.Panel();
            pictureBox9 = new System.Windows.Forms.PictureBox();
            pictureBox8 = new System.Windows.Forms.PictureBox();
            pictureBoxDropDone = new System.Windows.Forms.PictureBox();
            pictureBox5 = new System.Windows.Forms.PictureBox();
            pictureBox4 = new System.Windows.Forms.PictureBox();
            pictureBox3 = new System.Windows.Forms.PictureBox();
            lblPublicInfo = new System.Windows.Forms.Label();
            lblOtherInfo = new System.Windows.Forms.Label();
            lblSms = new System.Windows.Forms.Label();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            panel2 = new System.Windows.Forms.Panel();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            pnlPublicInfo = new System.Windows.Forms.Panel();
            pnlOtherInfo = new System.Windows.Forms.Panel();
            txtErrorPriod = new System.Windows.Forms.NumericUpDown();
            label7 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            cmbErrorPeriod = new System.Windows.Forms.ComboBox();
            pnlSms = new System.Windows.Forms.Panel();
            pnlSmsPattern = new System.Windows.Forms.Panel();
            cmbPayamakSendStatus = new System.Windows.Forms.ComboBox();
            label396 = new System.Windows.Forms.Label();
            txtPayamakPattern = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            chbIsSendSms = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)DocumentBindingSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picDelete).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picAdd).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PIC).BeginInit();
            ((System.ComponentModel.ISupportInitialize)btnStartNodeRemove).BeginInit();
            ((System.ComponentModel.ISupportInitialize)NextNodeBindingSource).BeginInit();
            panel1.SuspendLayout();
            panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox9).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox8).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxDropDone).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            panel2.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            pnlPublicInfo.SuspendLayout();
            pnlOtherInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtErrorPriod).BeginInit();
            pnlSms.SuspendLayout();
            pnlSmsPattern.SuspendLayout();
            SuspendLayout();
            // 
            // cmbSanadType
            // 
            cmbSanadType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cmbSanadType.Cursor = System.Windows.Forms.Cursors.Hand;
            cmbSanadType.DataSource = DocumentBindingSource;
            cmbSanadType.DisplayMember = "DocumentStr";
            cmbSanadType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbSanadType.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            cmbSanadType.FormattingEnabled = true;
            cmbSanadType.Location = new System.Drawing.Point(25, 19);
            cmbSanadType.Name = "cmbSanadType";
            cmbSanadType.Size = new System.Drawing.Size(206, 26);
            cmbSanadType.TabIndex = 1;
            cmbSanadType.ValueMember = "Document";
            // 
            // DocumentBindingSource
            // 
            DocumentBindingSource.DataSource = typeof(Report.ReportGenarator.Forms.DocumentItem);
            // 
            // label6
            // 
            label6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label6.AutoSize = true;
            label6.BackColor = System.Drawing.Color.Transparent;
            label6.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            label6.Location = new System.Drawing.Point(237, 22);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(54, 18);
            label6.TabIndex = 72;
            label6.Text = "نوع سند:";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            txtName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            txtName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            txtName.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            txtName.Location = new System.Drawing.Point(298, 19);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(169, 26);
            txtName.TabIndex = 0;
            // 
            // Label1
            // 
            Label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label1.AutoSize = true;
            Label1.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            Label1.Location = new System.Drawing.Point(472, 22);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(83, 18);
            Label1.TabIndex = 63;
            Label1.Text = "عنوان وضعیت:";
            Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDescription
            // 
            txtDescription.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtDescription.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            txtDescription.Location = new System.Drawing.Point(25, 51);
            txtDescription.Multiline = true;
            txtDescription.Name = "txtDescription";
            txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtDescription.Size = new System.Drawing.Size(442, 202);
            txtDescription.TabIndex = 2;
            // 
            // Label4
            // 
            Label4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label4.AutoSize = true;
            Label4.BackColor = System.Drawing.Color.Transparent;
            Label4.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            Label4.Location = new System.Drawing.Point(494, 54);
            Label4.Name = "Label4";
            Label4.Size = new System.Drawing.Size(61, 18);
            Label4.TabIndex = 70;
            Label4.Text = "توضیحات:";
            Label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // picDelete
            // 
            picDelete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            picDelete.Cursor = System.Windows.Forms.Cursors.Hand;
            picDelete.Image = Properties.Resources.delete1;
            picDelete.Location = new System.Drawing.Point(327, 239);
            picDelete.Name = "picDelete";
            picDelete.Size = new System.Drawing.Size(44, 42);
            picDelete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            picDelete.TabIndex = 111;
            picDelete.TabStop = false;
            picDelete.Click += picDelete_Click;
            // 
            // picAdd
            // 
            picAdd.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            picAdd.Cursor = System.Windows.Forms.Cursors.Hand;
            picAdd.Image = Properties.Resources.Add_Image;
            picAdd.Location = new System.Drawing.Point(377, 239);
            picAdd.Name = "picAdd";
            picAdd.Size = new System.Drawing.Size(44, 42);
            picAdd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            picAdd.TabIndex = 112;
            picAdd.TabStop = false;
            picAdd.Click += picAdd_Click;
            // 
            // lblAddPic
            // 
            lblAddPic.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblAddPic.AutoSize = true;
            lblAddPic.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            lblAddPic.ForeColor = System.Drawing.Color.Red;
            lblAddPic.LinkColor = System.Drawing.Color.Black;
            lblAddPic.Location = new System.Drawing.Point(108, 269);
            lblAddPic.Name = "lblAddPic";
            lblAddPic.Size = new System.Drawing.Size(79, 18);
            lblAddPic.TabIndex = 109;
            lblAddPic.TabStop = true;
            lblAddPic.Text = "افزودن تصویر";
            lblAddPic.LinkClicked += lblAddPic_LinkClicked;
            // 
            // lblRemovePic
            // 
            lblRemovePic.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblRemovePic.AutoSize = true;
            lblRemovePic.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            lblRemovePic.ForeColor = System.Drawing.Color.Red;
            lblRemovePic.LinkColor = System.Drawing.Color.Black;
            lblRemovePic.Location = new System.Drawing.Point(17, 269);
            lblRemovePic.Name = "lblRemovePic";
            lblRemovePic.Size = new System.Drawing.Size(70, 18);
            lblRemovePic.TabIndex = 110;
            lblRemovePic.TabStop = true;
            lblRemovePic.Text = "حذف تصویر";
            lblRemovePic.LinkClicked += lblRemovePic_LinkClicked;
            // 
            // PIC
            // 
            PIC.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            PIC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            PIC.Location = new System.Drawing.Point(17, 102);
            PIC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            PIC.Name = "PIC";
            PIC.Size = new System.Drawing.Size(167, 163);
            PIC.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            PIC.TabIndex = 108;
            PIC.TabStop = false;
            // 
            // ucForeColorColor
            // 
            ucForeColorColor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            ucForeColorColor.BackColor = System.Drawing.Color.Transparent;
            ucForeColorColor.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            ucForeColorColor.HexColor = null;
            ucForeColorColor.Location = new System.Drawing.Point(49, 62);
            ucForeColorColor.Margin = new System.Windows.Forms.Padding(4);
            ucForeColorColor.Name = "ucForeColorColor";
            ucForeColorColor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ucForeColorColor.Size = new System.Drawing.Size(269, 32);
            ucForeColorColor.TabIndex = 107;
            ucForeColorColor.Title = "رنگ زمینه وضعیت در نمایش لیست اسناد:";
            ucForeColorColor.TitleFont = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            // 
            // btnStartNodeRemove
            // 
            btnStartNodeRemove.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnStartNodeRemove.Cursor = System.Windows.Forms.Cursors.Hand;
            btnStartNodeRemove.Image = Properties.Resources.delete1;
            btnStartNodeRemove.Location = new System.Drawing.Point(17, 27);
            btnStartNodeRemove.Name = "btnStartNodeRemove";
            btnStartNodeRemove.Size = new System.Drawing.Size(30, 26);
            btnStartNodeRemove.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            btnStartNodeRemove.TabIndex = 105;
            btnStartNodeRemove.TabStop = false;
            btnStartNodeRemove.Click += btnStartNodeRemove_Click;
            // 
            // btnStartNode
            // 
            btnStartNode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnStartNode.BackColor = System.Drawing.Color.Transparent;
            btnStartNode.CornerType = FormCustom.UC.EnButtonCornerType.RightRounded;
            btnStartNode.Cursor = System.Windows.Forms.Cursors.Hand;
            btnStartNode.DisplayText = "...";
            btnStartNode.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btnStartNode.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnStartNode.IsShowMoreDetails = true;
            btnStartNode.Location = new System.Drawing.Point(55, 27);
            btnStartNode.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btnStartNode.Name = "btnStartNode";
            btnStartNode.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnStartNode.Size = new System.Drawing.Size(29, 26);
            btnStartNode.TabIndex = 104;
            btnStartNode.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btnStartNode.Type = FormCustom.UC.EnButtonType.WhiteWithColoredBorder;
            btnStartNode.OnClick += btnStartNode_OnClick;
            // 
            // txtStartNode
            // 
            txtStartNode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtStartNode.Enabled = false;
            txtStartNode.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            txtStartNode.Location = new System.Drawing.Point(91, 27);
            txtStartNode.Name = "txtStartNode";
            txtStartNode.Size = new System.Drawing.Size(140, 26);
            txtStartNode.TabIndex = 102;
            // 
            // label8
            // 
            label8.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label8.AutoSize = true;
            label8.BackColor = System.Drawing.Color.Transparent;
            label8.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            label8.Location = new System.Drawing.Point(237, 30);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(84, 18);
            label8.TabIndex = 103;
            label8.Text = "وضعیت شروع:";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label2.AutoSize = true;
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            label2.Location = new System.Drawing.Point(327, 9);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(231, 18);
            label2.TabIndex = 71;
            label2.Text = "لیست وضعیت های مجاز پس از وضعیت جاری";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lstNextNodes
            // 
            lstNextNodes.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lstNextNodes.DataSource = NextNodeBindingSource;
            lstNextNodes.DisplayMember = "Name";
            lstNextNodes.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            lstNextNodes.FormattingEnabled = true;
            lstNextNodes.ItemHeight = 18;
            lstNextNodes.Location = new System.Drawing.Point(327, 30);
            lstNextNodes.Name = "lstNextNodes";
            lstNextNodes.Size = new System.Drawing.Size(228, 202);
            lstNextNodes.TabIndex = 0;
            lstNextNodes.ValueMember = "Id";
            // 
            // NextNodeBindingSource
            // 
            NextNodeBindingSource.DataSource = typeof(EntityCache.Business.Report.SanadStatusReportBusiness);
            NextNodeBindingSource.CurrentChanged += NextNodeBindingSource_CurrentChanged;
            // 
            // btnSabt
            // 
            btnSabt.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnSabt.BackColor = System.Drawing.Color.Transparent;
            btnSabt.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            btnSabt.Cursor = System.Windows.Forms.Cursors.Hand;
            btnSabt.DisplayText = "تایید (F5)";
            btnSabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btnSabt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnSabt.IsShowMoreDetails = false;
            btnSabt.Location = new System.Drawing.Point(185, 500);
            btnSabt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btnSabt.Name = "btnSabt";
            btnSabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnSabt.Size = new System.Drawing.Size(284, 30);
            btnSabt.TabIndex = 2;
            btnSabt.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btnSabt.Type = FormCustom.UC.EnButtonType.Black;
            btnSabt.OnClick += btnSabt_OnClick;
            // 
            // btn_cancel
            // 
            btn_cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btn_cancel.BackColor = System.Drawing.Color.Transparent;
            btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            btn_cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            btn_cancel.DisplayText = "انصراف (Esc)";
            btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btn_cancel.IsShowMoreDetails = false;
            btn_cancel.Location = new System.Drawing.Point(26, 500);
            btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btn_cancel.Name = "btn_cancel";
            btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btn_cancel.Size = new System.Drawing.Size(156, 30);
            btn_cancel.TabIndex = 154;
            btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btn_cancel.Type = FormCustom.UC.EnButtonType.WhiteWithColoredBorder;
            btn_cancel.OnClick += btn_cancel_OnClick;
            // 
            // FD
            // 
            FD.Title = "تصویر گروه کالا را انتخاب نمایید";
            // 
            // panel1
            // 
            panel1.BackgroundImage = Properties.Resources._41;
            panel1.Controls.Add(panel3);
            panel1.Controls.Add(pictureBox1);
            panel1.Dock = System.Windows.Forms.DockStyle.Right;
            panel1.Location = new System.Drawing.Point(607, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(236, 538);
            panel1.TabIndex = 161;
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
            panel3.Controls.Add(lblOtherInfo);
            panel3.Controls.Add(lblSms);
            panel3.Location = new System.Drawing.Point(4, 184);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(227, 180);
            panel3.TabIndex = 1;
            // 
            // pictureBox9
            // 
            pictureBox9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            pictureBox9.Cursor = System.Windows.Forms.Cursors.Hand;
            pictureBox9.Image = Properties.Resources.Untitled_11;
            pictureBox9.Location = new System.Drawing.Point(7, 133);
            pictureBox9.Margin = new System.Windows.Forms.Padding(15);
            pictureBox9.Name = "pictureBox9";
            pictureBox9.Size = new System.Drawing.Size(17, 17);
            pictureBox9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBox9.TabIndex = 4;
            pictureBox9.TabStop = false;
            pictureBox9.Click += lblSms_Click;
            // 
            // pictureBox8
            // 
            pictureBox8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            pictureBox8.Cursor = System.Windows.Forms.Cursors.Hand;
            pictureBox8.Image = Properties.Resources.Untitled_11;
            pictureBox8.Location = new System.Drawing.Point(7, 83);
            pictureBox8.Margin = new System.Windows.Forms.Padding(15);
            pictureBox8.Name = "pictureBox8";
            pictureBox8.Size = new System.Drawing.Size(17, 17);
            pictureBox8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBox8.TabIndex = 4;
            pictureBox8.TabStop = false;
            pictureBox8.Click += lblOtherInfo_Click;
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
            pictureBox5.Image = Properties.Resources.فاکتور;
            pictureBox5.Location = new System.Drawing.Point(182, 122);
            pictureBox5.Name = "pictureBox5";
            pictureBox5.Size = new System.Drawing.Size(31, 40);
            pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox5.TabIndex = 1;
            pictureBox5.TabStop = false;
            pictureBox5.Click += lblSms_Click;
            // 
            // pictureBox4
            // 
            pictureBox4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            pictureBox4.Cursor = System.Windows.Forms.Cursors.Hand;
            pictureBox4.Image = Properties.Resources.تنظیمات_اشخاص;
            pictureBox4.Location = new System.Drawing.Point(182, 73);
            pictureBox4.Name = "pictureBox4";
            pictureBox4.Size = new System.Drawing.Size(31, 40);
            pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox4.TabIndex = 1;
            pictureBox4.TabStop = false;
            pictureBox4.Click += lblOtherInfo_Click;
            // 
            // pictureBox3
            // 
            pictureBox3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            pictureBox3.Cursor = System.Windows.Forms.Cursors.Hand;
            pictureBox3.Image = Properties.Resources.عممومی;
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
            lblPublicInfo.Font = new System.Drawing.Font("PeydaWeb ExtBd", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblPublicInfo.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            lblPublicInfo.Location = new System.Drawing.Point(20, 24);
            lblPublicInfo.Name = "lblPublicInfo";
            lblPublicInfo.Size = new System.Drawing.Size(154, 38);
            lblPublicInfo.TabIndex = 0;
            lblPublicInfo.Text = "مشخصـات عمومی";
            lblPublicInfo.Click += lblPublicInfo_Click;
            lblPublicInfo.MouseEnter += lblPublicInfo_MouseEnter;
            lblPublicInfo.MouseLeave += lblPublicInfo_MouseLeave;
            // 
            // lblOtherInfo
            // 
            lblOtherInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblOtherInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            lblOtherInfo.Font = new System.Drawing.Font("PeydaWeb ExtBd", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblOtherInfo.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            lblOtherInfo.Location = new System.Drawing.Point(20, 75);
            lblOtherInfo.Name = "lblOtherInfo";
            lblOtherInfo.Size = new System.Drawing.Size(154, 38);
            lblOtherInfo.TabIndex = 0;
            lblOtherInfo.Text = "اطلاعات تکمیلی";
            lblOtherInfo.Click += lblOtherInfo_Click;
            lblOtherInfo.MouseEnter += lblPublicInfo_MouseEnter;
            lblOtherInfo.MouseLeave += lblPublicInfo_MouseLeave;
            // 
            // lblSms
            // 
            lblSms.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblSms.Cursor = System.Windows.Forms.Cursors.Hand;
            lblSms.Font = new System.Drawing.Font("PeydaWeb ExtBd", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblSms.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            lblSms.Location = new System.Drawing.Point(20, 128);
            lblSms.Name = "lblSms";
            lblSms.Size = new System.Drawing.Size(154, 38);
            lblSms.TabIndex = 0;
            lblSms.Text = "تنظیمات  پیامک";
            lblSms.Click += lblSms_Click;
            lblSms.MouseEnter += lblPublicInfo_MouseEnter;
            lblSms.MouseLeave += lblPublicInfo_MouseLeave;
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
            // panel2
            // 
            panel2.BackColor = System.Drawing.Color.White;
            panel2.Controls.Add(flowLayoutPanel1);
            panel2.Controls.Add(btnSabt);
            panel2.Controls.Add(btn_cancel);
            panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(607, 538);
            panel2.TabIndex = 162;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoScroll = true;
            flowLayoutPanel1.Controls.Add(pnlPublicInfo);
            flowLayoutPanel1.Controls.Add(pnlOtherInfo);
            flowLayoutPanel1.Controls.Add(pnlSms);
            flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowLayoutPanel1.Location = new System.Drawing.Point(3, 4);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(601, 473);
            flowLayoutPanel1.TabIndex = 227;
            flowLayoutPanel1.WrapContents = false;
            // 
            // pnlPublicInfo
            // 
            pnlPublicInfo.Controls.Add(cmbSanadType);
            pnlPublicInfo.Controls.Add(txtDescription);
            pnlPublicInfo.Controls.Add(label6);
            pnlPublicInfo.Controls.Add(Label4);
            pnlPublicInfo.Controls.Add(txtName);
            pnlPublicInfo.Controls.Add(Label1);
            pnlPublicInfo.Location = new System.Drawing.Point(6, 3);
            pnlPublicInfo.Name = "pnlPublicInfo";
            pnlPublicInfo.Size = new System.Drawing.Size(575, 454);
            pnlPublicInfo.TabIndex = 0;
            // 
            // pnlOtherInfo
            // 
            pnlOtherInfo.Controls.Add(txtErrorPriod);
            pnlOtherInfo.Controls.Add(label7);
            pnlOtherInfo.Controls.Add(label5);
            pnlOtherInfo.Controls.Add(cmbErrorPeriod);
            pnlOtherInfo.Controls.Add(picDelete);
            pnlOtherInfo.Controls.Add(lstNextNodes);
            pnlOtherInfo.Controls.Add(picAdd);
            pnlOtherInfo.Controls.Add(label2);
            pnlOtherInfo.Controls.Add(lblAddPic);
            pnlOtherInfo.Controls.Add(label8);
            pnlOtherInfo.Controls.Add(lblRemovePic);
            pnlOtherInfo.Controls.Add(txtStartNode);
            pnlOtherInfo.Controls.Add(PIC);
            pnlOtherInfo.Controls.Add(btnStartNode);
            pnlOtherInfo.Controls.Add(ucForeColorColor);
            pnlOtherInfo.Controls.Add(btnStartNodeRemove);
            pnlOtherInfo.Location = new System.Drawing.Point(6, 463);
            pnlOtherInfo.Name = "pnlOtherInfo";
            pnlOtherInfo.Size = new System.Drawing.Size(575, 454);
            pnlOtherInfo.TabIndex = 221;
            pnlOtherInfo.Visible = false;
            // 
            // txtErrorPriod
            // 
            txtErrorPriod.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            txtErrorPriod.ForeColor = System.Drawing.Color.Black;
            txtErrorPriod.Location = new System.Drawing.Point(253, 322);
            txtErrorPriod.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            txtErrorPriod.Name = "txtErrorPriod";
            txtErrorPriod.Size = new System.Drawing.Size(47, 26);
            txtErrorPriod.TabIndex = 148;
            txtErrorPriod.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            // 
            // label7
            // 
            label7.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label7.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            label7.ForeColor = System.Drawing.Color.Black;
            label7.Location = new System.Drawing.Point(17, 367);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(542, 40);
            label7.TabIndex = 146;
            label7.Text = "(درصورتیکه سند، بعد از مدت تعیین شده هنوز در این وضعیت باشد، هشدار تغییر وضعیت نمایش داده خواهد شد)";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            label5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label5.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            label5.ForeColor = System.Drawing.Color.Black;
            label5.Location = new System.Drawing.Point(289, 323);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(269, 20);
            label5.TabIndex = 146;
            label5.Text = "هشدار مدت زمان مجاز ماندن سند در این وضعیت:";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbErrorPeriod
            // 
            cmbErrorPeriod.Cursor = System.Windows.Forms.Cursors.Hand;
            cmbErrorPeriod.DisplayMember = "VisitPriodStr";
            cmbErrorPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbErrorPeriod.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            cmbErrorPeriod.ForeColor = System.Drawing.Color.Black;
            cmbErrorPeriod.FormattingEnabled = true;
            cmbErrorPeriod.Items.AddRange(new object[] { "دقیقه", "ساعت", "روز" });
            cmbErrorPeriod.Location = new System.Drawing.Point(164, 322);
            cmbErrorPeriod.Name = "cmbErrorPeriod";
            cmbErrorPeriod.Size = new System.Drawing.Size(83, 26);
            cmbErrorPeriod.TabIndex = 145;
            cmbErrorPeriod.ValueMember = "VisitPriod";
            // 
            // pnlSms
            // 
            pnlSms.Controls.Add(pnlSmsPattern);
            pnlSms.Controls.Add(chbIsSendSms);
            pnlSms.Location = new System.Drawing.Point(6, 923);
            pnlSms.Name = "pnlSms";
            pnlSms.Size = new System.Drawing.Size(575, 454);
            pnlSms.TabIndex = 222;
            pnlSms.Visible = false;
            // 
            // pnlSmsPattern
            // 
            pnlSmsPattern.Controls.Add(cmbPayamakSendStatus);
            pnlSmsPattern.Controls.Add(label396);
            pnlSmsPattern.Controls.Add(txtPayamakPattern);
            pnlSmsPattern.Controls.Add(label3);
            pnlSmsPattern.Location = new System.Drawing.Point(3, 43);
            pnlSmsPattern.Name = "pnlSmsPattern";
            pnlSmsPattern.Size = new System.Drawing.Size(569, 408);
            pnlSmsPattern.TabIndex = 116;
            // 
            // cmbPayamakSendStatus
            // 
            cmbPayamakSendStatus.Cursor = System.Windows.Forms.Cursors.Hand;
            cmbPayamakSendStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbPayamakSendStatus.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            cmbPayamakSendStatus.FormattingEnabled = true;
            cmbPayamakSendStatus.Location = new System.Drawing.Point(250, 13);
            cmbPayamakSendStatus.Name = "cmbPayamakSendStatus";
            cmbPayamakSendStatus.Size = new System.Drawing.Size(234, 26);
            cmbPayamakSendStatus.TabIndex = 96;
            // 
            // label396
            // 
            label396.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            label396.Location = new System.Drawing.Point(469, 17);
            label396.Name = "label396";
            label396.Size = new System.Drawing.Size(87, 17);
            label396.TabIndex = 95;
            label396.Text = "نحوه ارسال:";
            label396.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPayamakPattern
            // 
            txtPayamakPattern.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtPayamakPattern.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            txtPayamakPattern.Location = new System.Drawing.Point(110, 69);
            txtPayamakPattern.Multiline = true;
            txtPayamakPattern.Name = "txtPayamakPattern";
            txtPayamakPattern.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtPayamakPattern.Size = new System.Drawing.Size(442, 309);
            txtPayamakPattern.TabIndex = 73;
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label3.AutoSize = true;
            label3.BackColor = System.Drawing.Color.Transparent;
            label3.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            label3.Location = new System.Drawing.Point(432, 48);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(123, 18);
            label3.TabIndex = 72;
            label3.Text = "قالب متنی ارسال پیامک";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chbIsSendSms
            // 
            chbIsSendSms.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            chbIsSendSms.AutoSize = true;
            chbIsSendSms.Cursor = System.Windows.Forms.Cursors.Hand;
            chbIsSendSms.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            chbIsSendSms.ForeColor = System.Drawing.SystemColors.ControlText;
            chbIsSendSms.Location = new System.Drawing.Point(253, 15);
            chbIsSendSms.Name = "chbIsSendSms";
            chbIsSendSms.Size = new System.Drawing.Size(302, 22);
            chbIsSendSms.TabIndex = 115;
            chbIsSendSms.Text = "ارسال پیام تغییر وضعیت، برای وضعیت جاری فعال باشد";
            chbIsSendSms.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            chbIsSendSms.CheckedChanged += chbIsSendSms_CheckedChanged;
            // 
            // frmSanadStatusReport
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(843, 538);
            Controls.Add(panel2);
            Controls.Add(panel1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            KeyPreview = true;
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSanadStatusReport";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "مدیریت وضعیت سند";
            FormClosed += frmSanadStatusReport_FormClosed;
            KeyDown += frmSanadStatusReport_KeyDown;
            ((System.ComponentModel.ISupportInitialize)DocumentBindingSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)picDelete).EndInit();
            ((System.ComponentModel.ISupportInitialize)picAdd).EndInit();
            ((System.ComponentModel.ISupportInitialize)PIC).EndInit();
            ((System.ComponentModel.ISupportInitialize)btnStartNodeRemove).EndInit();
            ((System.ComponentModel.ISupportInitialize)NextNodeBindingSource).EndInit();
            panel1.ResumeLayout(false);
            panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBox9).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox8).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxDropDone).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox5).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox4).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox3).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            panel2.ResumeLayout(false);
            flowLayoutPanel1.ResumeLayout(false);
            pnlPublicInfo.ResumeLayout(false);
            pnlPublicInfo.PerformLayout();
            pnlOtherInfo.ResumeLayout(false);
            pnlOtherInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)txtErrorPriod).EndInit();
            pnlSms.ResumeLayout(false);
            pnlSms.PerformLayout();
            pnlSmsPattern.ResumeLayout(false);
            pnlSmsPattern.PerformLayout();
            ResumeLayout(false);
        }

        internal System.Windows.Forms.ComboBox cmbSanadType;
        internal System.Windows.Forms.TextBox txtName;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.TextBox txtDescription;
        internal System.Windows.Forms.Label Label4;
        internal System.Windows.Forms.Label label6;
        private FormCustom.UC.UcButtons btnSabt;
        private FormCustom.UC.UcButtons btn_cancel;
        internal System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox lstNextNodes;
        internal System.Windows.Forms.PictureBox btnStartNodeRemove;
        private FormCustom.UC.UcButtons btnStartNode;
        internal System.Windows.Forms.TextBox txtStartNode;
        internal System.Windows.Forms.Label label8;
        private FormCustom.UC.UcColorPicker ucForeColorColor;
        internal System.Windows.Forms.PictureBox PIC;
        internal System.Windows.Forms.LinkLabel lblAddPic;
        internal System.Windows.Forms.LinkLabel lblRemovePic;
        internal System.Windows.Forms.PictureBox picDelete;
        internal System.Windows.Forms.PictureBox picAdd;
        internal System.Windows.Forms.BindingSource DocumentBindingSource;
        internal System.Windows.Forms.BindingSource NextNodeBindingSource;
        internal System.Windows.Forms.OpenFileDialog FD;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.PictureBox pictureBox9;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.PictureBox pictureBoxDropDone;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label lblPublicInfo;
        private System.Windows.Forms.Label lblOtherInfo;
        private System.Windows.Forms.Label lblSms;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel pnlPublicInfo;
        private System.Windows.Forms.Panel pnlOtherInfo;
        private System.Windows.Forms.Panel pnlSms;
        internal System.Windows.Forms.Label label3;
        internal System.Windows.Forms.CheckBox chbIsSendSms;
        private System.Windows.Forms.Panel pnlSmsPattern;
        internal System.Windows.Forms.TextBox txtPayamakPattern;
        private System.Windows.Forms.ComboBox cmbPayamakSendStatus;
        private System.Windows.Forms.Label label396;
        internal System.Windows.Forms.NumericUpDown txtErrorPriod;
        internal System.Windows.Forms.ComboBox cmbErrorPeriod;
        internal System.Windows.Forms.Label label5;
        internal System.Windows.Forms.Label label7;
    }
}
