/*
 * Modal question box that shows a read-only text and a "don't show again" checkbox, reporting the
 * answer through DialogResult and DontDisplayAgain. Both buttons store the checkbox state before
 * closing, so the caller gets it with either answer. Esc and F5 click Cancel and OK. Closing
 * disposes the form at once, so callers read the results from the instance after ShowDialog
 * returns.
 */
using FormCustom;
using PacketParser.Entities;
using System;
using System.Windows.Forms;

namespace AccountingUi.Assistance
{
    public partial class frmQuestionWithDontDisplayAgain : AccountingBaseForm
    {
        /// <summary>
        /// Set by the first Dispose call so later calls return early and components and the base
        /// form are released only once.
        /// </summary>
        private bool _isDisposed;
        public bool DontDisplayAgain { get; private set; }
        /// <summary>
        /// Hides the base property and also reports true once this class's own Dispose has started.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public frmQuestionWithDontDisplayAgain(string contextGuid, string question)
            : base(contextGuid)
        {
            try
            {
                // Failures are logged and swallowed, so the form can still be shown without its
                // question text.
                InitializeComponent();
                this.txtQuestion.Text = question;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frmQuestionWithDontDisplayAgain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A form shown with ShowDialog is not disposed on close, so this disposes it here;
            // DontDisplayAgain stays readable because it is a plain property.
            Dispose(true);
        }

        private void frmQuestionWithDontDisplayAgain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Keys go through the buttons' click handlers, so keyboard and mouse share one
                // path that sets DontDisplayAgain and DialogResult.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                    case Keys.F5:
                        btnSabt.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void btnSabt_OnClick(object sender, EventArgs e)
        {
            try
            {
                DontDisplayAgain = chbDontShowAgain.Checked;
                // Setting DialogResult before Close makes ShowDialog return OK.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DontDisplayAgain = chbDontShowAgain.Checked;
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
