/*
 * Shows a maximized form with a stretched background image and disposes of it as soon as it
 * closes. Dispose is guarded by a flag, so the cleanup runs once even when the FormClosed handler
 * and the framework both call it.
 */
using FormCustom.Cache;
using WeltaTix;
using Serilog;
using System;
using System.Windows.Forms;

namespace FormCustom.Forms
{
    public partial class FrmRunAsAdmin : CacheBaseForm
    {
        #region ==========  Dispose  ==========
        private bool _isDisposed;
        /// <summary>
        /// Reports true as soon as the flag is set, which is before base disposal has finished.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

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
                // Failures during disposal are only logged and are not rethrown, so closing the
                // form carries on.
                Log.Error(ex, "");
            }
        }
        #endregion

        #region ==========  Constructor  ==========
        public FrmRunAsAdmin(string context) : base(context)
        {
            InitializeComponent();
        }
        #endregion

        #region ==========  Events  ==========

        private void FrmRunAsAdmin_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        private void FrmRunAsAdmin_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposing right after closing means this instance cannot be shown again.
            Dispose(true);
        }

        #endregion
    }
}
