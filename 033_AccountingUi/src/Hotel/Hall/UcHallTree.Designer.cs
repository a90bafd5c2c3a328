namespace AccountingUi.Hotel.Hall
{
  partial class UcHallTree
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.BindingSource HallBindingSource;
    private System.Windows.Forms.TreeView TV;

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.HallBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.TV = new System.Windows.Forms.TreeView();
      ((System.ComponentModel.ISupportInitialize)(this.HallBindingSource)).BeginInit();
      this.SuspendLayout();
      // 
      // HallBindingSource
      // 
      this.HallBindingSource.DataSource = typeof(EntityCache.Business.Accounting.Hotel.HallBusiness);
      // 
      // TV
      // 
      this.TV.Dock = System.Windows.Forms.DockStyle.Fill;
      this.TV.FullRowSelect = true;
      this.TV.Location = new System.Drawing.Point(0, 0);
      this.TV.Name = "TV";
      this.TV.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.TV.RightToLeftLayout = true;
      this.TV.Size = new System.Drawing.Size(150, 150);
      this.TV.TabIndex = 0;
      this.TV.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.TV_AfterCheck);
      this.TV.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TV_AfterSelect);
      // 
      // UcHallTree
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.TV);
      this.Name = "UcHallTree";
      this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      ((System.ComponentModel.ISupportInitialize)(this.HallBindingSource)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
