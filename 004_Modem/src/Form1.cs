/*
 * A bare form whose Load shows the run-as-administrator dialog when the process lacks
 * administrator rights and then carries on. Closing it disposes it once through a flag-guarded
 * Dispose.
 */
using System;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Assistance;
using FormCustom.Cache;
using FormCustom.Forms;
using Serilog;

namespace Modem
{
    public partial class Form1 : CacheBaseForm
    {
        private bool _isDisposed;
        public Form1(string contextGuid) : base(contextGuid)
        {
            InitializeComponent();
        }
        private void Form1_Load(object sender, EventArgs e)
        {
            try
            {
                // Unlike FrmTest, this form does not exit the application after the dialog; it
                // stays open.
                if (!IsRunAdministrator.IsAdministrator() )
                {
                    FrmRunAsAdmin frmRunAsAdmin = new FrmRunAsAdmin(ContextGuid);
                    frmRunAsAdmin.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Also true once Dispose has started here, before the base form reports disposal.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag makes the FormClosed call and any later call do nothing after the
                // first.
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
        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }
    }
}
