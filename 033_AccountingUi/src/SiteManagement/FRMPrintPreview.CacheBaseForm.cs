/*
 * Shows a Stimulsoft report from a cached form. The constructor stores the report, and the Load
 * handler opens it in the report's own viewer and then closes this form. While the form has focus,
 * Escape cancels and closes it, and F5 or Ctrl+P prints the report. Errors are logged, or shown in
 * a right-aligned message box during Load.
 */
using FormCustom.Cache;
using Serilog;
using Stimulsoft.Report;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.SiteManagement
{
    public class FRMPrintPreview : CacheBaseForm
    {
        /// <summary>
        /// Report to show and print; only the two-argument constructor sets it, and Load and
        /// KeyDown both use it.
        /// </summary>
        private StiReport _sti;
        private System.ComponentModel.IContainer components;

        public FRMPrintPreview(string contextGuid) : base(contextGuid)
        {
            try
            {                InitializeComponent();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public FRMPrintPreview(string contextGuid, StiReport sti) : base(contextGuid)
        {
            try
            {                InitializeComponent();
                _sti = sti;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FRMPrintPreview_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;

                    case Keys.F5:
                        _sti.Print();
                        break;

                    // Plain P does nothing; it prints only while Control is held.
                    case Keys.P:
                        if (e.Control)
                        {
                            _sti.Print();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FRMPrintPreview_Load(object sender, EventArgs e)
        {
            try
            {
                _sti.Show(true);
                // Close runs as soon as Show returns, so this form only launches the report
                // viewer.
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطا در چاپ گزارشFRMPrintPreview_Load" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
                                  MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so the null-conditional call skips it.
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(284, 262);
            KeyPreview = true;
            Name = "FRMPrintPreview";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "پیش نمایش چاپ";
            Load += new EventHandler(FRMPrintPreview_Load);
            KeyDown += new KeyEventHandler(FRMPrintPreview_KeyDown);
            ResumeLayout(false);
        }
    }
}
