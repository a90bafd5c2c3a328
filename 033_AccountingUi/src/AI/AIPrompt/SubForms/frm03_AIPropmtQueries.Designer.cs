namespace AccountingUi.AI.AIPrompt.SubForms
{
    partial class frm03_AIPropmtQueries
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
            components = new System.ComponentModel.Container();
            pnlPublicInfo = new System.Windows.Forms.Panel();
            pnlContent = new System.Windows.Forms.FlowLayoutPanel();
            picAdd = new FormCustom.UC.UcActionPictureBox();
            txtSearch = new FormCustom.UC.UcSearchBox();
            grpPublicInfo = new FormCustom.UC.UcGroupBox();
            AlignBindingSource = new System.Windows.Forms.BindingSource(components);
            pnlPublicInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)AlignBindingSource).BeginInit();
            SuspendLayout();
            // 
            // pnlPublicInfo
            // 
            pnlPublicInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlPublicInfo.Controls.Add(pnlContent);
            pnlPublicInfo.Controls.Add(picAdd);
            pnlPublicInfo.Controls.Add(txtSearch);
            pnlPublicInfo.Controls.Add(grpPublicInfo);
            pnlPublicInfo.Location = new System.Drawing.Point(-2, -1);
            pnlPublicInfo.Name = "pnlPublicInfo";
            pnlPublicInfo.Size = new System.Drawing.Size(512, 498);
            pnlPublicInfo.TabIndex = 0;
            // 
            // pnlContent
            // 
            pnlContent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlContent.AutoScroll = true;
            pnlContent.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            pnlContent.Location = new System.Drawing.Point(11, 103);
            pnlContent.Name = "pnlContent";
            pnlContent.Size = new System.Drawing.Size(494, 385);
            pnlContent.TabIndex = 228;
            pnlContent.WrapContents = false;
            // 
            // picAdd
            // 
            picAdd.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            picAdd.DisableColor = System.Drawing.Color.FromArgb(189, 189, 189);
            picAdd.DisableImage = Properties.Resources.NP_addlist;
            picAdd.EnableColor = System.Drawing.Color.FromArgb(65, 81, 219);
            picAdd.EnableImage = Properties.Resources.NP_addlist3;
            picAdd.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            picAdd.HoverColor = System.Drawing.Color.FromArgb(30, 46, 75);
            picAdd.HoverImage = Properties.Resources.NP_addlist2;
            picAdd.Location = new System.Drawing.Point(6, 30);
            picAdd.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            picAdd.Name = "picAdd";
            picAdd.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            picAdd.Size = new System.Drawing.Size(79, 77);
            picAdd.TabIndex = 150;
            picAdd.OnClick += new FormCustom.UC.UcActionPictureBox.OnClickEventHandler(picAdd_OnClick);
            // 
            // txtSearch
            // 
            txtSearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtSearch.BackColor = System.Drawing.Color.Transparent;
            txtSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            txtSearch.IsSaerchBox = true;
            txtSearch.Location = new System.Drawing.Point(88, 38);
            txtSearch.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            txtSearch.Name = "txtSearch";
            txtSearch.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            txtSearch.SelectionLength = 0;
            txtSearch.SelectionStart = 0;
            txtSearch.Size = new System.Drawing.Size(400, 43);
            txtSearch.TabIndex = 149;
            // 
            // grpPublicInfo
            // 
            grpPublicInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            grpPublicInfo.BackColor = System.Drawing.Color.Transparent;
            grpPublicInfo.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            grpPublicInfo.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            grpPublicInfo.HeadHeight = 30;
            grpPublicInfo.IsShowHeader = true;
            grpPublicInfo.Location = new System.Drawing.Point(2, 1);
            grpPublicInfo.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            grpPublicInfo.Name = "grpPublicInfo";
            grpPublicInfo.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            grpPublicInfo.Size = new System.Drawing.Size(512, 498);
            grpPublicInfo.TabIndex = 13;
            grpPublicInfo.Title = "[مدیریت کوئری ها]";
            // 
            // AlignBindingSource
            // 
            AlignBindingSource.DataSource = typeof(Sell_.UC.TextAlign);
            // 
            // frm03_AIPropmtQueries
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ClientSize = new System.Drawing.Size(512, 499);
            Controls.Add(pnlPublicInfo);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frm03_AIPropmtQueries";
            FormClosed += frm01_ProductPublicInfo_FormClosed;
            pnlPublicInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)AlignBindingSource).EndInit();
            ResumeLayout(false);
        }


        #endregion

        private System.Windows.Forms.Panel pnlPublicInfo;
        private FormCustom.UC.UcGroupBox grpPublicInfo;
        private System.Windows.Forms.BindingSource AlignBindingSource;
        private FormCustom.UC.UcSearchBox txtSearch;
        private FormCustom.UC.UcActionPictureBox picAdd;
        private System.Windows.Forms.FlowLayoutPanel pnlContent;
    }
}
