/*
 * Lets the user print one accounting document, identified by the guid passed to the constructor,
 * as one of three cover reports. Each button opens a generic print window for the same guid with a
 * different report type. Escape closes the dialog as cancelled, and closing the form disposes it.
 * Exceptions in each handler are logged and not rethrown.
 */
using FormCustom;
using System;
using System.Windows.Forms;
using Serilog;


namespace AccountingUi.SanadUi.Dialogs
{
    public partial class frmSanadCoverPrint : AccountingBaseForm
    {
        public Guid SanadGuid { get; private set; }
        /// <summary>
        /// True once either the base form reports disposal or the local flag has been set.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        private bool _isDisposed;


        protected override void Dispose(bool disposing)
        {
            try
            {
                // Makes repeated calls a no-op, so the explicit call from FormClosed and any later
                // call do not dispose twice.
                if (_isDisposed) return;
                // Set before disposal runs, so if disposal throws, the form still counts as
                // disposed and is not disposed again.
                _isDisposed = true;
                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public frmSanadCoverPrint(string contextGuid, Guid _sanadGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // If InitializeComponent throws, the exception is only logged and SanadGuid keeps
                // its default Guid.Empty.
                SanadGuid = _sanadGuid;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void btnPrintKol_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm =
                    new PrintV6.UI.FRMGenericPrint(ContextGuid,
                        PacketParser.Entities.StiType.SanadCoverKol, SanadGuid);
                // Opened non-modally and owned by this dialog, so repeated clicks open separate
                // print windows.
                frm.Show(this);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void btnPrintMoein_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm =
                    new PrintV6.UI.FRMGenericPrint(ContextGuid,
                        PacketParser.Entities.StiType.SanadCoverMoein, SanadGuid);
                frm.Show(this);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void btnPrintTajmieKol_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm =
                    new PrintV6.UI.FRMGenericPrint(ContextGuid,
                        PacketParser.Entities.StiType.SanadCoverTajmieKol, SanadGuid);
                frm.Show(this);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void frmSanadCoverPrint_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    // Cancel lets a caller using ShowDialog tell that the user dismissed the
                    // dialog.
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void frmSanadCoverPrint_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes the form as soon as it has closed.
            this.Dispose(true);
        }
    }
}
