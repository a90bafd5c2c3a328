namespace AccountingUi.Setting.Key;

partial class FrmShowKeyText
{
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.TextBox txtPublicKey;

    private void InitializeComponent()
    {
        txtPublicKey = new System.Windows.Forms.TextBox();
        SuspendLayout();
        // 
        // txtPublicKey
        // 
        txtPublicKey.Dock = System.Windows.Forms.DockStyle.Fill;
        txtPublicKey.Location = new System.Drawing.Point(0, 0);
        txtPublicKey.Multiline = true;
        txtPublicKey.Name = "txtPublicKey";
        txtPublicKey.ReadOnly = true;
        txtPublicKey.Size = new System.Drawing.Size(556, 534);
        txtPublicKey.TabIndex = 0;
        // 
        // FrmShowKeyText
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(556, 534);
        Controls.Add(txtPublicKey);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FrmShowKeyText";
        RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Load += FrmShowKeyText_Load;
        KeyDown += FrmShowKeyText_KeyDown;
        ResumeLayout(false);
        PerformLayout();
    }
}
