using System.ComponentModel;

namespace TimeAttendanceUI.Forms.Taradod
{
    partial class FrmMorakhasiDailyMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region Windows Form Designer generated code

        private TimeAttendanceUI.UC.Base.UCMorakhasiDaily ucMorakhasiDaily1;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ucMorakhasiDaily1
            // 
            this.ucMorakhasiDaily1 = new TimeAttendanceUI.UC.Base.UCMorakhasiDaily(ContextGuid);
            this.ucMorakhasiDaily1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucMorakhasiDaily1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucMorakhasiDaily1.isCalcSaati = false;
            this.ucMorakhasiDaily1.Location = new System.Drawing.Point(0, 0);
            this.ucMorakhasiDaily1.Name = "ucMorakhasiDaily1";
            this.ucMorakhasiDaily1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucMorakhasiDaily1.Size = new System.Drawing.Size(857, 394);
            this.ucMorakhasiDaily1.TabIndex = 0;
            this.ucMorakhasiDaily1.Exit_UserControl += new TimeAttendanceUI.UC.Base.UCMorakhasiDaily.Exit_UserControlEventHandler(this.ucMorakhasiDaily1_Exit_UserControl);

            // 
            // FrmMorakhasiDailyMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(857, 394);
            this.Controls.Add(this.ucMorakhasiDaily1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(873, 432);
            this.Name = "FrmMorakhasiDailyMain";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "مرخـصی روزانـه";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(FRMMorakhasiDailyMain_KeyDown);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
