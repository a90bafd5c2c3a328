/*
 * Dialog that asks for one number and hands back its trimmed text through Number, with the outcome
 * in DialogResult. Enter in the text box and F5 anywhere on the form both go through the OK
 * button's click handler, and Escape goes through Cancel; KeyPreview lets the form-level handler
 * see those keys first. Closing the form by any route disposes it through FormClosed, so an
 * instance is shown once.
 */
using System;
using System.Windows.Forms;
using AccountingDal;
using AccountingDal.Settings;
using DevComponents.DotNetBar;
using FormCustom;
using Serilog;

namespace AccountingUi.factor
{
    /// <summary>
    /// فرم ورود شماره حواله
    /// </summary>
    public partial class FRMBankNumber : AccountingBaseForm
    {
        #region Ctor

        public FRMBankNumber(string contextGuid) : base(contextGuid)
        {
            InitializeComponent();
        }

        #endregion
        #region IDispose

        /// <summary>
        /// Guard flag set before disposing, so a second call, such as one from FormClosed followed
        /// by one from the caller, returns at once.
        /// </summary>
        private bool _isDisposed;
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }


        }

        /// <summary>
        /// Hides the base property so the form also counts as disposed once the guard flag is set.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        #endregion

        #region Props

        /// <summary>
        /// خروجی فرم
        /// </summary>
        public string Number { get; private set; }

        #endregion

        private void BTNOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Number is set only on this path; after Cancel or closing from the title bar it
                // keeps its earlier value, null for a new form.
                Number = TXTNumber.Text.Trim();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }

        }

        private void BTNCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        private void TXTNumber_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                    BTNOK.PerformClick();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTNumber_Enter(object sender, EventArgs e)
        {
            TXTNumber.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        private void TXTNumber_Leave(object sender, EventArgs e)
        {
            TXTNumber.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        private void FRMBankNumber_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.F5)
                    BTNOK.PerformClick();
                else if (e.KeyCode == Keys.Escape)
                    BTNCancel.PerformClick();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FRMBankNumber_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

    }
}
