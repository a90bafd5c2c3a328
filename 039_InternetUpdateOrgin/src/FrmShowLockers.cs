/*
 * Shows a top-most dialog listing the processes that hold a given file, and ends the checked ones.
 * On load the list is filled with process names, all checked. A sole holder whose name matches a
 * fixed substring is ended at once; otherwise a background countdown starts. The force button
 * (after a Yes confirmation) and the countdown's timeout both reach KillAll, which cancels the
 * shared token, kills each checked process matched by name, and closes the form. Closing the form
 * by any route cancels the same token so the countdown stops.
 */
using ContentAlignment = System.Drawing.ContentAlignment;
using Microsoft.Win32;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Internet_UpdateOrgin
{
    public class FrmShowLockers : Form
    {
        private string fileName;
        private List<Process> Processes;
        private System.ComponentModel.IContainer components;
        private Label LblDescription;
        private CheckedListBox LstLockers;
        private Button BtnEndFrorce;
        private Button BtnExit;
        /// <summary>
        /// Seconds left before the dialog ends the checked processes on its own;
        /// StartAutoCloseAsync decrements it once per second.
        /// </summary>
        private int counter = 60;
        /// <summary>
        /// Shared by the countdown, KillAll and FormClosing; cancelling it ends the countdown loop.
        /// </summary>
        private CancellationTokenSource _token = new CancellationTokenSource();
        public FrmShowLockers(string fileName, List<Process> processes)
        {
            try
            {
                this.fileName = fileName;
                this.Processes = processes;
                InitializeComponent();
                this.TopMost = true;
                // Cancelling the source made by the field initializer and replacing it leaves a
                // fresh, uncancelled token for this dialog's countdown.
                _token?.Cancel();
                _token = new CancellationTokenSource(); // new source for each run
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }




        }
        private void CheckProcessIsJustPelroTec()
        {
            try
            {
                // Ends the holder without asking only when it is the sole holder and its name
                // contains "pelrotec" in any case.
                if (Processes != null && Processes.Count == 1 && Processes.FirstOrDefault() != null && Processes.FirstOrDefault().ProcessName.ToLower().Contains("pelrotec"))
                {
                    KillAll();
                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
        /// <summary>
        /// Runs off the UI thread and sends each button update to the UI thread through Invoke.
        /// Example: starting from 60, the button shows [59] after the first second; after sixty
        /// ticks the loop ends and KillAll runs on the UI thread.
        /// </summary>
        private async Task StartAutoCloseAsync(CancellationToken token)
        {
            try
            {
                while (counter > 0)
                {
                    token.ThrowIfCancellationRequested(); // cleanly exit if cancelled

                    // Passing the token makes a cancel during the wait throw at once, rather than
                    // after the second has passed.
                    await Task.Delay(1000, token);
                    counter--;

                    BtnEndFrorce.Invoke(new Action(() =>
                    {
                        try
                        {
                            BtnEndFrorce.Text = $"بستن اجباری برنامه(ها) [{counter}]";

                        }
                        catch (Exception e)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(e);
                        }
                    }));
                }

                // Reached only when the count hits zero without a cancel, so the processes are
                // ended without any confirmation.
                BtnEndFrorce.Invoke(new Action(KillAll));
            }
            catch (OperationCanceledException)
            {
                // expected cancellation
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        private void FrmShowLockers_Load(object sender, EventArgs e)
        {
            try
            {
                LblDescription.Text = $"فایل {fileName} توسط برنامه (های) زیر درحال استفاده استفاده است لطفا برای ادامه کار از این برنامه (ها) خارج شوید.";
                // The list holds names only, and KillAll maps them back by name, so two processes
                // with the same name both resolve to the first one in Processes.
                this.LstLockers.Items.AddRange(Processes.Select(s => s.ProcessName).ToArray());
                for (int i = 0; i < LstLockers.Items.Count; i++)
                {
                    LstLockers.SetItemChecked(i, true);
                }
                // If this ends the sole holder, KillAll has already cancelled the token, so the
                // countdown started next exits at its first check.
                CheckProcessIsJustPelroTec();
                _ = Task.Run(() => StartAutoCloseAsync(_token.Token));
            }
            catch (Exception r)
            {
                WebErrorLog.ErrorLogInstance.StartLog(r);
            }
        }

        private void BtnEndFrorce_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a Yes answer ends processes; No leaves the dialog and its countdown
                // running.
                if (MessageBox.Show("بستن اجباری برنامه ها می تواند به فایل های شما اسیب برساند", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                {
                    KillAll();
                }
            }
            catch (Exception r)
            {
                WebErrorLog.ErrorLogInstance.StartLog(r);
            }
        }
        private void KillAll()
        {
            try
            {
                // Cancelled first so the countdown cannot reach KillAll a second time.
                _token?.Cancel();
                foreach (var item in LstLockers.CheckedItems)
                {
                    if (item != null)
                    {
                        try
                        {
                            // A failure to end one process is ignored so the rest are still tried;
                            // unchecked items are skipped because only CheckedItems is walked.
                            Processes.FirstOrDefault(w => w.ProcessName.Equals(item))?.Kill();
                        }
                        catch { }
                    }
                }
                this.Close();
            }
            catch (Exception r)
            {
                WebErrorLog.ErrorLogInstance.StartLog(r);
            }
        }

        private void BtnExit_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception r)
            {
                WebErrorLog.ErrorLogInstance.StartLog(r);
            }
        }

        private void FrmShowLockers_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Covers closing by the exit button or the window frame, neither of which goes
                // through KillAll.
                _token?.Cancel();
            }
            catch (Exception r)
            {
                WebErrorLog.ErrorLogInstance.StartLog(r);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a right-to-left layout: the label fills the top, the list stretches with the
        /// form, and the buttons stay anchored to the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.LblDescription = new Label();
            this.LstLockers = new CheckedListBox();
            this.BtnEndFrorce = new Button();
            this.BtnExit = new Button();
            this.SuspendLayout();
            // 
            // LblDescription
            // 
            this.LblDescription.Dock = DockStyle.Top;
            this.LblDescription.ImageAlign = ContentAlignment.TopRight;
            this.LblDescription.Location = new Point(0, 0);
            this.LblDescription.Name = "LblDescription";
            this.LblDescription.Padding = new Padding(0, 0, 7, 0);
            this.LblDescription.Size = new Size(343, 57);
            this.LblDescription.TabIndex = 0;
            this.LblDescription.Text = "فایل";
            this.LblDescription.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // LstLockers
            // 
            this.LstLockers.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.LstLockers.FormattingEnabled = true;
            this.LstLockers.Location = new Point(12, 61);
            this.LstLockers.Margin = new Padding(3, 4, 3, 4);
            this.LstLockers.Name = "LstLockers";
            this.LstLockers.Size = new Size(320, 220);
            this.LstLockers.TabIndex = 1;
            // 
            // BtnEndFrorce
            // 
            this.BtnEndFrorce.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.BtnEndFrorce.Location = new Point(92, 289);
            this.BtnEndFrorce.Margin = new Padding(3, 4, 3, 4);
            this.BtnEndFrorce.Name = "BtnEndFrorce";
            this.BtnEndFrorce.Size = new Size(239, 28);
            this.BtnEndFrorce.TabIndex = 2;
            this.BtnEndFrorce.Text = "بستن اجباری برنامه(ها)";
            this.BtnEndFrorce.UseVisualStyleBackColor = true;
            this.BtnEndFrorce.Click += new EventHandler(this.BtnEndFrorce_Click);
            // 
            // BtnExit
            // 
            this.BtnExit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.BtnExit.Location = new Point(12, 289);
            this.BtnExit.Margin = new Padding(3, 4, 3, 4);
            this.BtnExit.Name = "BtnExit";
            this.BtnExit.Size = new Size(74, 28);
            this.BtnExit.TabIndex = 3;
            this.BtnExit.Text = "خروج";
            this.BtnExit.UseVisualStyleBackColor = true;
            this.BtnExit.Click += new EventHandler(this.BtnExit_Click);
            // 
            // FrmShowLockers
            // 
            this.AutoScaleDimensions = new SizeF(7F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(343, 323);
            this.Controls.Add(this.BtnExit);
            this.Controls.Add(this.BtnEndFrorce);
            this.Controls.Add(this.LstLockers);
            this.Controls.Add(this.LblDescription);
            this.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "FrmShowLockers";
            this.RightToLeft = RightToLeft.Yes;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.FrmShowLockers_FormClosing);
            this.Load += new EventHandler(this.FrmShowLockers_Load);
            this.ResumeLayout(false);
        }
    }
}
