using FormCustom.UC;

namespace AccountingUi.Sell_.Forms.Placement;

partial class frmPlacementSelect
{
    private System.ComponentModel.IContainer? components = null;
    private System.Windows.Forms.TabControl tabControl1;
    private UcButtons btnCancel;
    private UcButtons btnOk;

    #region Windows Form Designer generated code

    /// <summary>
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPlacementSelect));
        tabControl1 = new System.Windows.Forms.TabControl();
        btnCancel = new UcButtons();
        btnOk = new UcButtons();
        SuspendLayout();
        // 
        // tabControl1
        // 
        tabControl1.Location = new System.Drawing.Point(0, 0);
        tabControl1.Name = "tabControl1";
        tabControl1.RightToLeftLayout = true;
        tabControl1.SelectedIndex = 0;
        tabControl1.Size = new System.Drawing.Size(784, 512);
        tabControl1.TabIndex = 0;
        // 
        // btnCancel
        // 
        btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        btnCancel.BackColor = System.Drawing.Color.Transparent;
        btnCancel.CornerType = EnButtonCornerType.Square;
        btnCancel.DisplayText = "[انصراف (Esc)]";
        btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        btnCancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        btnCancel.IsShowMoreDetails = false;
        btnCancel.Location = new System.Drawing.Point(5, 520);
        btnCancel.Margin = new System.Windows.Forms.Padding(5);
        btnCancel.Name = "btnCancel";
        btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        btnCancel.Size = new System.Drawing.Size(145, 30);
        btnCancel.TabIndex = 8;
        btnCancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        btnCancel.Type = EnButtonType.Cancel;
        btnCancel.OnClick += btnCancel_OnClick;
        // 
        // btnOk
        // 
        btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        btnOk.BackColor = System.Drawing.Color.Transparent;
        btnOk.CornerType = EnButtonCornerType.Square;
        btnOk.DisplayText = "[تایید(F5)]";
        btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        btnOk.IsShowMoreDetails = false;
        btnOk.Location = new System.Drawing.Point(159, 520);
        btnOk.Margin = new System.Windows.Forms.Padding(5);
        btnOk.Name = "btnOk";
        btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        btnOk.Size = new System.Drawing.Size(254, 30);
        btnOk.TabIndex = 7;
        btnOk.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        btnOk.Type = EnButtonType.Select;
        btnOk.OnClick += btnOk_OnClick;
        // 
        // frmPlacementSelect
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackColor = System.Drawing.Color.White;
        ClientSize = new System.Drawing.Size(784, 561);
        Controls.Add(btnCancel);
        Controls.Add(btnOk);
        Controls.Add(tabControl1);
        Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumSize = new System.Drawing.Size(800, 600);
        Name = "frmPlacementSelect";
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = "[انتخاب محل سرو]";
        FormClosed += frmPlacementSelect_FormClosed;
        KeyDown += frmPlacementSelect_KeyDown;
        ResumeLayout(false);
    }

    #endregion
}
