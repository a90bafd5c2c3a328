/*
 * Loads the user's default kardex access setting into the embedded access control and writes the
 * edited value back. LoadDataAsync takes the stored value, or builds one when there is none, then
 * waits for the window handle and posts SetData to the UI thread. FetchDataAsync reads the control
 * back into User.UserAccess. Closing the form disposes it, and the _isDisposed flag makes later
 * Dispose calls return early.
 */
using PacketParser.Access;
using PacketParser.Entities;
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Setting.Setting.UserControls;
using EntityCache.Business.Accounting;
using EntityCache.Entities.Accounting;
using FormCustom;
using PacketParser;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.User.Forms.SubForms
{
    public partial class frm11_UserKardexAccessInfo : frmUserBaseForm
    {
        /// <summary>
        /// Set on the first Dispose. Repeat calls, such as the one from the FormClosed handler,
        /// then return early, and pending async steps stop at their next IsDisposed check.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Every async step checks this together with the token before it touches controls.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public override async Task LoadDataAsync(CancellationToken token)
        {
            clsKardexAccess data;
            try
            {
                data = User.UserAccess.DefaultKardexAccess;
                if (data == null)
                {
                    // When no default is stored, a new one with Guid.Empty, type App and a
                    // translated name is built, so SetData always receives an object.
                    data = new clsKardexAccess(Guid.Empty, Utilities.GetTranslate("دسترسی عمومی به کاردکس کالاها"), EnKardexAccessType.App);
                }
                // Covers a stored value whose name is null or empty by giving it the same
                // translated default name.
                if (string.IsNullOrEmpty(data.Name))
                {
                    data.Name = Utilities.GetTranslate("دسترسی عمومی به کاردکس کالاها");
                }

                // If disposed or cancelled, exit early
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Wait until the control handle is created or cancellation
                while (!IsHandleCreated)
                {
                    // Polls every 100 ms because BeginInvoke needs a window handle; posting before
                    // the handle exists would throw.
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // Post the initialization on the UI thread

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke queues the lambda and returns without waiting, so LoadDataAsync can
                // finish before SetData runs. That is why the lambda catches its own exceptions.
                BeginInvoke(new Action(() =>
                {
                    // Check again inside UI thread
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        ucKardexAccess1.SetData(data);
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                // Replaces the stored default with whatever the control holds. The work is
                // synchronous, and the token is not consulted.
                User.UserAccess.DefaultKardexAccess = ucKardexAccess1.GetData();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;

                _isDisposed = true;
                if (components != null)
                    components.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public frm11_UserKardexAccessInfo(string contextGuid, UserAccBusiness user) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                User = user;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #region Form Event

        /// <summary>
        /// Closing the form disposes it at once through the guarded Dispose.
        /// </summary>
        private void frm01_ProductPublicInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        #endregion

    }
}
