/*
 * Shows a Stimulsoft report for one cache context, first through the library's own preview window
 * and otherwise through an embedded StiPreviewControl. On Load the form hands the report to
 * Show(true) and closes itself, so in the normal case it never stays visible. Only when that call
 * throws an error other than the matched missing-reference one does it host the control and render
 * the report into it, falling back to Show(true) again if that fails. While the form is open,
 * Escape cancels and closes it, and F5 or Ctrl+P prints.
 */
using System;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser.Entities;
using Stimulsoft.Report;

namespace TimeAttendancePrint.UI
{
    public class FrmPrintPreview : CacheBaseForm
    {
        /// <summary>
        /// Report given by the caller; it may be null, in which case Load does nothing.
        /// </summary>
        private StiReport _sti;

        private Stimulsoft.Report.Render.StiPreviewControl _stiV;
        #region Construct

        public FrmPrintPreview(StiReport sti, string contextGuid)
             : base(contextGuid, false)
        {
            InitializeComponent();
            _sti = sti;
        }

        #endregion Construct

        #region MethodEvents

        private void STIPrintPreview_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        // Cancel is set before Close so that a caller using ShowDialog sees the
                        // form was dismissed.
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;

                    case Keys.F5:
                        _sti.Print();
                        break;

                    case Keys.P:
                        if (e.Control) _sti.Print();
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        public void FRMPrintPreview_Load(object sender, EventArgs e)
        {
            try
            {
                if (_sti == null) return;
                _sti.Show(true);
                Close();
                return;
            }
            catch (Exception exception)
            {
                // Errors whose message contains this phrase, matched case-insensitively, show a
                // message and return, skipping the embedded preview below.
                if (exception.Message.ToLower().Contains("are you missing a using directive or an assembly reference".ToLower()))
                {
                    this.ShowError("[یکی از فایلهای استیمول سافت پیدا نشد]", "خطا");
                    return;
                }
                else
                {
                    exception.StartLog();
                }
            }
            if (_sti == null) return;

            // The control starts from CompiledReport; its Report is then reassigned to _sti after
            // rendering.
            _stiV = new Stimulsoft.Report.Render.StiPreviewControl(_sti.CompiledReport);
            try
            {
                Controls.Add(_stiV);
                _stiV.Height = Height - 20;
                _stiV.Width = Width - 20;
                _stiV.Top = 0;
                _stiV.Left = 0;
                // The control is sized 20 pixels smaller than the form and anchored on all sides,
                // so it follows later resizes.
                _stiV.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                _sti.Render();
                _stiV.Report = _sti;
                _stiV.Report.Render(true);
            }
            catch (Exception exception)
            {
                exception.StartLog();
                // As a last resort the separate preview window is tried once more, and a second
                // failure is only logged.
                try
                {
                    _sti.Show(true);
                }
                catch (Exception exception2)
                {
                    exception2.StartLog();
                }
            }
        }

        #endregion MethodEvents

        #region Designer
        private System.ComponentModel.Container components = null;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // STIPrintPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 262);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.STIPrintPreview_KeyDown);
            this.Load += new System.EventHandler(this.FRMPrintPreview_Load);
            this.Name = "FrmPrintPreview";
            this.Text = "پیش نمایش چاپ";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }
        #endregion
        #endregion Designer
    }
}
