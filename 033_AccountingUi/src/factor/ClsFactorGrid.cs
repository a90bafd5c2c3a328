/*
 * Keeps the order lines and a WinForms grid in step. After the user sorts, it renumbers each order
 * line's Ordinal to match its new row and starts a background recolor under a fresh cancellation
 * token. Dispose cancels and releases its token sources only once. UpdateScroll hides up to three
 * columns while the horizontal scrollbar is showing.
 */
using System;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser.Entities.Interfaces;
using Serilog;
using System.Linq;
using EntityCache.Utility;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AccountingUi.factor
{
    public partial class ClsFactorGrid : UserControl, ISupportInitialize, IHasContext, INpDisposable
    {
        private void Dgrid_Sorted(object sender, EventArgs e)
        {
            try
            {
                #region [-] CancelToken -
                // Cancelling the previous source stops a recolor still running from an earlier
                // sort. The new source also cancels itself after 60000 ms.
                _focusGridToken?.Cancel();
                _focusGridToken = new CancellationTokenSource(60000);

                // Taking the token into a local lets the task below keep this sort's token even if
                // a later sort replaces the field.
                var focusGridToken = _focusGridToken.Token;
                #endregion

                #region [-] Ordinal -
                for (int j = 0; j < Dgrid.RowCount; j++)
                {
                    System.Guid IterGuid = (Guid)Dgrid[dgGuid.Index, j].Value;

                    if (IterGuid != System.Guid.Empty)
                    {
                        OrderDetailBusiness itemSelect = _order.ListKala?.FirstOrDefault(q => q.Guid == IterGuid);

                        if (itemSelect != null)
                        {
                            // Ordinals are 1-based, so row 0 gets 1. Rows with an empty Guid, or
                            // with no matching line, are skipped and keep their old Ordinal.
                            itemSelect.Ordinal = j + 1;
                        }
                    }

                }
                #endregion

                #region [-] SetGridColor -
                // The task is not awaited, so the catch below does not see exceptions thrown
                // inside it.
                Task.Run(() => SetGridColorAsync(focusGridToken));
                #endregion
            }
            catch (System.Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void EndInit()
        {

        }

        /// <summary>
        /// This reports true as soon as the local flag is set, before base disposal has finished.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                #region [-] IsDisposed -
                // Because the flag is set first, a repeated call returns here without touching the
                // token fields again.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                #endregion

                #region [-] Binding Cancel -
                // Each source is cancelled before it is disposed, so pending work sees the
                // cancellation. The field is then nulled so no later call reuses it.
                _bindingToken?.Cancel();
                _bindingToken?.Dispose();
                _bindingToken = null;
                #endregion

                #region [-] ResetBindingLinkedToken -
                _resetBindingLinkedToken?.Cancel();
                _resetBindingLinkedToken?.Dispose();
                _resetBindingLinkedToken = null;
                #endregion

                #region [-] CurrentChanged Cancel -
                _currentChangedToken?.Cancel();
                _currentChangedToken?.Dispose();
                _currentChangedToken = null;
                #endregion

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void UpdateScroll()
        {
            try
            {
                // The bar's visibility is checked again before each further column is hidden.
                // Columns go in order: depot name, unit, then code.
                if (Dgrid.Controls.OfType<HScrollBar>().FirstOrDefault()?.Visible == true)
                {
                    dgDepotName.Visible = false;
                    if (Dgrid.Controls.OfType<HScrollBar>().FirstOrDefault()?.Visible == true)
                    {
                        DgProductVahed.Visible = false;
                        if (Dgrid.Controls.OfType<HScrollBar>().FirstOrDefault()?.Visible == true)
                        {
                            DgCode.Visible = false;
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }

}
