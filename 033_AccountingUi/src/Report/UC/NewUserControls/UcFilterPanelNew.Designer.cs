namespace AccountingUi.Report.UC.NewUserControls;

partial class UcFilterPanelNew
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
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
        this.pictureBox1 = new System.Windows.Forms.PictureBox();
        this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
        this.SuspendLayout();
        // 
        // pictureBox1
        // 
        this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(65, 81, 220);
        this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
        this.pictureBox1.Image = global::AccountingUi.Properties.Resources.Expandd;
        this.pictureBox1.Location = new System.Drawing.Point(7, 0);
        this.pictureBox1.Name = "pictureBox1";
        this.pictureBox1.Size = new System.Drawing.Size(26, 37);
        this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        this.pictureBox1.TabIndex = 3;
        this.pictureBox1.TabStop = false;
        this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
        // 
        // ucGroupBox1
        // 
        this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
        this.ucGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.ucGroupBox1.IsShowHeader = true;
        this.ucGroupBox1.Location = new System.Drawing.Point(0, 0);
        this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.ucGroupBox1.Name = "ucGroupBox1";
        this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.ucGroupBox1.Size = new System.Drawing.Size(313, 113);
        this.ucGroupBox1.TabIndex = 2;
        this.ucGroupBox1.Title = "تاریخ";
        // 
        // UcFilterPanelNew
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.pictureBox1);
        this.Controls.Add(this.ucGroupBox1);
        this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.Name = "UcFilterPanelNew";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.Size = new System.Drawing.Size(313, 113);
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
        this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.PictureBox pictureBox1;
    private FormCustom.UC.UcGroupBox ucGroupBox1;
}
