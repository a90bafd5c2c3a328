using EntityCache.Business.Accounting.Tolid;
using PacketParser.Entities;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Log = Serilog.Log;

namespace EntityCache.Business
{
    public partial class OrderBusiness
    {
        /// <summary>
        /// Runs when an order line is disposed. It clears the production formulas tied to that
        /// line's product, drops stale detail entries and then notifies listeners.
        /// </summary>
        private async Task Det_OnDisposed(object sender)
        {
            using var jaeger = new JaegerMonitor();
            try
            {
                // Holds the detail-list lock so this removal does not interleave with other edits
                // of _listOrderDetails. The finally block releases it.
                if (_modifiedDetListSemaphore != null) await _modifiedDetListSemaphore.WaitAsync();

                using (var jaeger2 = new JaegerMonitor())
                {
                    // The token starts cancelled when this object is already disposed, so the
                    // awaited calls below can stop at once.
                    var ct = new CancellationToken(IsDisposed);

                    if (_tolid != null)
                    {
                        // Formulas are looked up by the removed line's product, and only the first
                        // one found has its details cleared.
                        var formulas = await TolidFormulaBusiness.GetAllByExportPrdGuidAsync(ContextGuid, ((OrderDetailBusiness)sender).ProductGuid, ct);
                        if (formulas?.Count > 0)
                        {
                            var firstForm = formulas.FirstOrDefault();
                            await _tolid.ClearListDetByFormulaAsync(firstForm,
                                default(EnSystem), ct);
                        }

                        var s = (await _tolid.GetExportListAsync(default(EnSystem), token: ct))?.ListKala;
                        // When no export lines remain, _tolid is dropped so later removals skip
                        // this block.
                        if ((s?.Any()).GetValueOrDefault() == false)
                            _tolid = null;

                    }

                    // Sub-details of entries no longer in the order are disposed first, because
                    // the RemoveAll below discards the references to them.
                    var list = _listOrderDetails?.ToList()?.Where(q => !IsInOrderDetailList(q))?.ToList();

                    if (list != null && list.Any())
                    {
                        var list2 = list?.Where(q => q != null).SelectMany(q => q.DetailList).ToList();

                        if (list2 != null && list2.Any())
                            foreach (var item in list2)
                                item?.Dispose();
                    }

                    _listOrderDetails?.RemoveAll(q => !IsInOrderDetailList(q));


                    // Listeners are told only after the list has been pruned, so handlers see the
                    // order without the stale entries.
                    if (eventManager?.OnItemRemoved != null)
                        PacketParser.Utilities.RaiseEvent(eventManager.OnItemRemoved, this, (OrderDetailBusiness)sender, ct);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                _modifiedDetListSemaphore?.Release();
            }
        }
    }
}
