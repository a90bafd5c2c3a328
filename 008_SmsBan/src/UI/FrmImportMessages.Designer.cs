namespace Sms_Ban.UI
{
    partial class FrmImportMessages
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.GridMessages = new System.Windows.Forms.DataGridView();
            this.clsMessagesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.TbxMessagesFile = new System.Windows.Forms.TextBox();
            this.BtnSelectFile = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.GridMessages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.clsMessagesBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // GridMessages
            // 
            this.GridMessages.AllowUserToOrderColumns = true;
            this.GridMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GridMessages.AutoGenerateColumns = false;
            this.GridMessages.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.GridMessages.DataSource = this.clsMessagesBindingSource;
            this.GridMessages.Location = new System.Drawing.Point(-2, 101);
            this.GridMessages.Name = "GridMessages";
            this.GridMessages.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.GridMessages.Size = new System.Drawing.Size(1715, 672);
            this.GridMessages.TabIndex = 7;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // TbxMessagesFile
            // 
            this.TbxMessagesFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TbxMessagesFile.Location = new System.Drawing.Point(1211, 48);
            this.TbxMessagesFile.Name = "TbxMessagesFile";
            this.TbxMessagesFile.Size = new System.Drawing.Size(343, 20);
            this.TbxMessagesFile.TabIndex = 6;
            this.TbxMessagesFile.Text = "فایل تکست حاوی شماره تلفن ها را انتخاب نمائید";
            // 
            // BtnSelectFile
            // 
            this.BtnSelectFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnSelectFile.Location = new System.Drawing.Point(1560, 46);
            this.BtnSelectFile.Name = "BtnSelectFile";
            this.BtnSelectFile.Size = new System.Drawing.Size(144, 23);
            this.BtnSelectFile.TabIndex = 5;
            this.BtnSelectFile.Text = "Select MessageList File";
            this.BtnSelectFile.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(-2, 75);
            this.label2.Name = "label2";
            this.label2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label2.Size = new System.Drawing.Size(235, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "exp: 09120000001;Your message;09120000002";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(286, 75);
            this.label1.Name = "label1";
            this.label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label1.Size = new System.Drawing.Size(562, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "داخل فایل تکست تو هر خط یک رکورد باشه با مشخصات و فرمت مشخص شده ( ReceiverNumber ; message ; GsmNumber )";
            // 
            // FrmImportMessages
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1711, 818);
            this.Controls.Add(this.GridMessages);
            this.Controls.Add(this.TbxMessagesFile);
            this.Controls.Add(this.BtnSelectFile);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "FrmImportMessages";
            this.Text = "FrmImportMessages";
            ((System.ComponentModel.ISupportInitialize)(this.GridMessages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.clsMessagesBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView GridMessages;
        private System.Windows.Forms.DataGridViewTextBoxColumn SentTime;
        private System.Windows.Forms.BindingSource clsMessagesBindingSource;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.TextBox TbxMessagesFile;
        private System.Windows.Forms.Button BtnSelectFile;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
    }
}
