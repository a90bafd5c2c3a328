/*
 * Shows a borderless welcome screen in the wizard that greets the given cashier by name above a
 * translated welcome phrase, then disposes itself when it closes; a private flag makes disposal
 * run once, and IsDisposed also reports true when the base form is disposed.
 */
using PacketParser.Entities;
using System;
using System.Windows.Forms;
using static PacketParser.Utilities;

namespace AccountingUi.WizardForms.New_Version
{
    public partial class frm05_WellCome : frmWizardBaseFrom
    {
        #region Dispose & dispose Object
        private bool _isDisposed;
        public new bool IsDisposed
        {
            get { return _isDisposed || base.IsDisposed; }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // A repeat call, such as one after FormClosed has already disposed the form,
                // returns here.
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
        #endregion

        public frm05_WellCome(string contextGuid, string cashierName, FiscalYearHolder holder) : base(contextGuid, holder)
        {
            try
            {
                InitializeComponent();

                // This replaces the designer's placeholder text, and the line break puts the name
                // above the greeting.
                lblWellCome.Text = cashierName + " \r\n" + GetTranslate(" خــــــوش آمـدیـد");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frm05_WellCome_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }
    }
}
