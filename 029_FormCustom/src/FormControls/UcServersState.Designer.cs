namespace FormCustom.FormControls
{
    partial class UcServersState
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.PanelParent = new System.Windows.Forms.Panel();
            this.PanelParent.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelParent
            // 
            this.PanelParent.AutoScroll = true;
            this.PanelParent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelParent.Location = new System.Drawing.Point(0, 0);
            this.PanelParent.Name = "PanelParent";
            this.PanelParent.Size = new System.Drawing.Size(959, 470);
            this.PanelParent.TabIndex = 0;
            // 
            // UcServersState
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.PanelParent);
            this.Name = "UcServersState";
            this.Size = new System.Drawing.Size(959, 470);
            this.PanelParent.ResumeLayout(false);
            this.PanelParent.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel PanelParent;
    }
}
