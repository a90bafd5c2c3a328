/*
 * Builds or clears the production (tolid) document tied to a sale order line so that it covers any
 * stock shortage the line causes. It runs only for Sepidar-sourced sale orders with a positive
 * line quantity. It projects the product's stock from the current warehouse amount plus the change
 * this line brings, after discounting quantity already counted in the previous tolid. A positive
 * projection clears existing tolid details. Otherwise a production formula is chosen and a tolid
 * for the shortage is generated and stored. Calls are serialized on the shared
 * `_setTolidSemaphore`, and `_tolid` is shared state that may be cleared or replaced.
 */
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Core;
using EntityCache.Entities;
using EntityCache.Interfaces;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Log = Serilog.Log;

namespace EntityCache.Business
{
    public partial class OrderBusiness : BaseSanadBusiness<OrderBusiness>, IOrder
    {
        public async Task UpdateTolidAsync(OrderDetailBusiness det, ProductCompactBusiness prd, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor(nameof(UpdateTolidAsync)))
            {
                // The flag is set only after the semaphore is acquired, so `finally` releases it
                // only when it was taken. The null-product early return happens before the wait
                // and so releases nothing.
                var locked = false;
                try
                {
                    if (prd == null)
                        return;
                    await _setTolidSemaphore.WaitAsync();
                    locked = true;
                    decimal qt = default(decimal);
                    // The cache is looked up twice. A missing cache, another document type or
                    // source, or a non-positive quantity leaves the tolid untouched.
                    if (det != null && ClsCache.GetCache(ContextGuid) != null
                        && FactorType == Document.Sale && ClsCache.GetCache(ContextGuid).Source == ENSource.Sepidar
                        && det.Quantity > 0)
                    {
                        TolidBusiness old = await GetOldTolidAsync(token, "");
                        if (old != null)
                        {
                            // Totals this product's quantity in the previous tolid's export list.
                            // If there is no old tolid or no list, the total stays zero.
                            IEnumerable<OrderDetailBusiness>? qolds = (await old.GetExportListAsync(PacketParser.Entities.EnSystem.Sepidar, tranName, token))?.ListKala?.Where(oot => oot.ProductGuid == det.ProductGuid);
                            qt = qolds?.Sum(q => q.Quantity) ?? default(decimal);
                        }
                        // The warehouse change is computed with the previously counted quantity.
                        // Its department GUID selects which warehouse relation is read below, and
                        // `Guid.Empty` is used when there is no change.
                        ProductsChanges? q2anbarChange = await GetProductsAnbarChangesAsync(PacketParser.Entities.EnSystem.Sepidar, det.ProductGuid, qt, tranName, token);
                        decimal changeQt = q2anbarChange?.qt ?? default(decimal);
                        var conf = new List<TolidFormulaBusiness>();
                        PrdAnbarRelationBusiness? prs = await prd.GetAnbarRelationAsync(ContextGuid, q2anbarChange?.depGuid ?? Guid.Empty, token, tranName);
                        decimal er = prs?.Amount ?? 0m;
                        // Projected stock. For example, an amount of 5 and a change of -8 give -3,
                        // a shortage of 3.
                        decimal res = er + changeQt;
                        // Zero counts as a shortage, not as enough stock.
                        if (res > 0)
                        {
                            if (_tolid != null)
                            {
                                await _tolid.ClearListDetByFormulaAsync(conf?.FirstOrDefault(), PacketParser.Entities.EnSystem.Sepidar, token, "");
                            }
                        }
                        else
                        {
                            Guid? num = await prd.GetTolidFormulaGuidAsync(token, tranName);
                            // The product's own formula is used when it has one. Otherwise every
                            // formula exporting this product is loaded.
                            if ((num ?? Guid.Empty) != Guid.Empty)
                            {
                                string tff = this.ContextGuid;
                                Guid? num2 = await prd.GetTolidFormulaGuidAsync(default(CancellationToken), "");
                                TolidFormulaBusiness? ff = await TolidFormulaBusiness.GetAsync(tff, num2.Value, token, "");
                                if (ff != null)
                                {
                                    conf.Add(ff);
                                    // Old details are cleared only when the rounded shortage
                                    // exceeds 1. For a shortage of 0.5, the existing tolid is kept
                                    // but still regenerated below.
                                    if (Math.Round(Math.Abs(res), 3) > 1 && _tolid != null)
                                    {
                                        await _tolid.ClearListDetByFormulaAsync(ff, PacketParser.Entities.EnSystem.Sepidar, token, tranName);
                                        // An emptied tolid is dropped so that later calls start
                                        // without one.
                                        if ((await _tolid.GetExportListAsync(PacketParser.Entities.EnSystem.Sepidar, tranName, token))?.ListKala?.Any() != true)
                                        {
                                            _tolid = null;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                conf = await TolidFormulaBusiness.GetAllByExportPrdGuidAsync(ContextGuid, det.ProductGuid, token, tranName);
                            }
                        }
                        if (conf?.Any() == true)
                        {
                            // The first formula is used with the shortage rounded to 3 decimals.
                            // For res = -3.14159, the quantity is 3.142.
                            TolidBusiness val = await GenerateTolidAsync(PacketParser.Entities.EnSystem.Sepidar, conf.FirstOrDefault(), Math.Round(Math.Abs(res), 3), token, tranName);
                            await SetTolidAsync(val, det.ProductGuid, PacketParser.Entities.EnSystem.Sepidar, conf.FirstOrDefault(), token, tranName);
                        }
                        conf = null;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    // The exception is logged and rethrown, so callers still see the failure, and
                    // `finally` still releases the lock.
                    throw;
                }
                finally
                {
                    if (locked)
                    {
                        _setTolidSemaphore.Release();
                    }
                }
            }
        }
    }
}
