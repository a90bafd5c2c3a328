namespace Sms_Ban
{
    partial class FrmGetMessageList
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
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.BtnSelectFile = new System.Windows.Forms.Button();
            this.TbxMessagesFile = new System.Windows.Forms.TextBox();
            this.GridMessages = new System.Windows.Forms.DataGridView();
            this.numberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.messageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.senderNumberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SentTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clsMessagesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.GridMessages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.clsMessagesBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // BtnSelectFile
            // 
            this.BtnSelectFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnSelectFile.Location = new System.Drawing.Point(1563, 9);
            this.BtnSelectFile.Name = "BtnSelectFile";
            this.BtnSelectFile.Size = new System.Drawing.Size(144, 23);
            this.BtnSelectFile.TabIndex = 0;
            this.BtnSelectFile.Text = "Select MessageList File";
            this.BtnSelectFile.UseVisualStyleBackColor = true;
            this.BtnSelectFile.Click += new System.EventHandler(this.BtnSelectFile_Click);
            // 
            // TbxMessagesFile
            // 
            this.TbxMessagesFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TbxMessagesFile.Location = new System.Drawing.Point(1214, 11);
            this.TbxMessagesFile.Name = "TbxMessagesFile";
            this.TbxMessagesFile.Size = new System.Drawing.Size(343, 20);
            this.TbxMessagesFile.TabIndex = 1;
            this.TbxMessagesFile.Text = "فایل تکست حاوی شماره تلفن ها را انتخاب نمائید";
            // 
            // GridMessages
            // 
            this.GridMessages.AllowUserToOrderColumns = true;
            this.GridMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GridMessages.AutoGenerateColumns = false;
            this.GridMessages.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.GridMessages.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.numberDataGridViewTextBoxColumn,
            this.messageDataGridViewTextBoxColumn,
            this.senderNumberDataGridViewTextBoxColumn,
            this.SentTime});
            this.GridMessages.DataSource = this.clsMessagesBindingSource;
            this.GridMessages.Location = new System.Drawing.Point(1, 64);
            this.GridMessages.Name = "GridMessages";
            this.GridMessages.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.GridMessages.Size = new System.Drawing.Size(1715, 672);
            this.GridMessages.TabIndex = 2;
            this.GridMessages.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridMessages_CellContentClick);
            // 
            // numberDataGridViewTextBoxColumn
            // 
            this.numberDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.numberDataGridViewTextBoxColumn.DataPropertyName = "Number";
            this.numberDataGridViewTextBoxColumn.HeaderText = "ReceiverNumber";
            this.numberDataGridViewTextBoxColumn.Name = "numberDataGridViewTextBoxColumn";
            this.numberDataGridViewTextBoxColumn.Width = 112;
            // 
            // messageDataGridViewTextBoxColumn
            // 
            this.messageDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.messageDataGridViewTextBoxColumn.DataPropertyName = "Message";
            this.messageDataGridViewTextBoxColumn.HeaderText = "Message";
            this.messageDataGridViewTextBoxColumn.Name = "messageDataGridViewTextBoxColumn";
            // 
            // senderNumberDataGridViewTextBoxColumn
            // 
            this.senderNumberDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.senderNumberDataGridViewTextBoxColumn.DataPropertyName = "SenderNumber";
            this.senderNumberDataGridViewTextBoxColumn.HeaderText = "GsmNumber";
            this.senderNumberDataGridViewTextBoxColumn.Name = "senderNumberDataGridViewTextBoxColumn";
            this.senderNumberDataGridViewTextBoxColumn.Width = 90;
            // 
            // SentTime
            // 
            this.SentTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.SentTime.DataPropertyName = "SentTime";
            this.SentTime.HeaderText = "SentTime";
            this.SentTime.Name = "SentTime";
            this.SentTime.Width = 77;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(289, 38);
            this.label1.Name = "label1";
            this.label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label1.Size = new System.Drawing.Size(562, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "داخل فایل تکست تو هر خط یک رکورد باشه با مشخصات و فرمت مشخص شده ( ReceiverNumber ; message ; GsmNumber )";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(1, 38);
            this.label2.Name = "label2";
            this.label2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label2.Size = new System.Drawing.Size(235, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "exp: 09120000001;Your message;09120000002";
            // 
            // FrmGetMessageList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1719, 739);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.GridMessages);
            this.Controls.Add(this.TbxMessagesFile);
            this.Controls.Add(this.BtnSelectFile);
            this.Name = "FrmGetMessageList";
            this.Text = "FrmGetMessageList";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            ((System.ComponentModel.ISupportInitialize)(this.GridMessages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.clsMessagesBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button BtnSelectFile;
        private System.Windows.Forms.TextBox TbxMessagesFile;
        private System.Windows.Forms.DataGridView GridMessages;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.BindingSource clsMessagesBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn numberDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn messageDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn senderNumberDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn SentTime;
    }
}
