using System.Drawing;
using System.Windows.Forms;
using TimeAttendanceUI.UC.Base;

namespace TimeAttendanceUI.Forms.Device
{
    partial class FrmDeviceMain
    {
        private System.ComponentModel.IContainer components;
        private UCDevice ucDevice1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ucDevice1 = new UCDevice(this.ContextGuid);
            this.SuspendLayout();
            //
            // ucDevice1
            //
            this.ucDevice1.Dock = DockStyle.Fill;
            this.ucDevice1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ucDevice1.Location = new Point(0, 0);
            this.ucDevice1.Name = "ucDevice1";
            this.ucDevice1.RightToLeft = RightToLeft.Yes;
            this.ucDevice1.Size = new Size(610, 343);
            this.ucDevice1.TabIndex = 0;
            this.ucDevice1.Exit_UserControl += new UCDevice.Exit_UserControlEventHandler(this.ucDevice1_Exit_UserControl);
            this.ucDevice1.Load += new System.EventHandler(this.ucDevice1_Load);
            //
            // FrmDeviceMain
            //
            this.AutoScaleDimensions = new SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(610, 343);
            this.Controls.Add(this.ucDevice1);
            this.Name = "FrmDeviceMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[دستگاه]";
            this.WindowState = FormWindowState.Maximized;
            this.KeyDown += new KeyEventHandler(this.FRMDeviceMain_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
