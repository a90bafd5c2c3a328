namespace TimeAttendanceUI.Salary.Shift
{
    partial class FrmShiftMain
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
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (System.Exception exception)
            {
                Serilog.Log.Error(exception, string.Empty);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucShiftMain1 = new TimeAttendanceUI.Salary.UC.UcShiftMain(this.ContextGuid, this._font);
            this.SuspendLayout();
            // 
            // ucShiftMain1
            // 
            this.ucShiftMain1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucShiftMain1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucShiftMain1.Location = new System.Drawing.Point(0, 0);
            this.ucShiftMain1.Name = "ucShiftMain1";
            this.ucShiftMain1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucShiftMain1.Size = new System.Drawing.Size(650, 364);
            this.ucShiftMain1.TabIndex = 0;
            this.ucShiftMain1.Exit_UserControl += new TimeAttendanceUI.Salary.UC.UcShiftMain.ExitUserControlEventHandler(this.ucShiftMain1_Exit_UserControl);
            // 
            // FrmShiftMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(650, 364);
            this.Controls.Add(this.ucShiftMain1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(666, 402);
            this.Name = "FrmShiftMain";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "شــیفـت";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMShiftMain_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion

        private TimeAttendanceUI.Salary.UC.UcShiftMain ucShiftMain1;
    }
}
