using JallaLio.Entities;
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;

using Microsoft.EntityFrameworkCore;

using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

using Serilog;
using Log = Serilog.Log;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository, IEditableDelivery
    {
        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery item, CancellationToken token,
            short tryCount = 0, string tranName = "")
        {
            if (string.IsNullOrEmpty(tranName))
            {
                // A named transaction is required, so the updated row stays in a context that the
                // caller saves and disposes.
                throw new System.ArgumentNullException(nameof(tranName));
            }

            using var monitor = new JaegerMonitor(nameof(SetDeliveryAsync));
            ReturnedSaveFuncInfo ret = new();
            try
            {
                var ctx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                var dr = ctx.Order
                    .Where(x => x.Guid == item.Guid)
                    ?.FirstOrDefault();
                if (dr == null)
                {
                    return ret.AddInformation($"فاکتور با شناسه {item.Guid} یافت نشد.");
                }

                if (item.DeliveryStatus)
                {
                    // A delivered invoice with no HostRefrenced value is marked PrintSentOnServer;
                    // one that carries a host reference is marked NewSentToServer.
                    dr.ServerStatus = string.IsNullOrEmpty(dr.HostRefrenced) ? ServerStatusForClient.PrintSentOnServer : ServerStatusForClient.NewSentToServer;
                }
                else
                {
                    dr.ServerStatus = ServerStatusForClient.NotSentToServer;
                }
                dr.DeliveryDate = item.DeliveryDate;
                dr.DeliveryId = item.DeliveryId;
                dr.DeliveryMessage = item.Message;
                dr.DeliveryShortMessage = item.ShortMessage;
                if (item.DeliveryStatus == false)
                {
                    // A failed delivery also flags the row as temporary. GetAllNotSentAsync and
                    // the searches skip rows with IsTemp set, so a failed invoice drops out of
                    // later resend lists.
                    dr.IsTemp = true;
                }
                // Only the change is marked here; nothing is saved in this method. Whoever owns
                // the tranName context must save it for the change to reach the database.
                ctx.Update(dr);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Failures are logged and returned inside the result instead of thrown. Callers
                // must inspect the returned info rather than rely on an exception.
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        public async Task<List<OrderBusiness>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            var m = await dbContext.GetContextAsync(tranName);
            var c = (Acc_ModelContext)m;
            using var monitor = new JaegerMonitor(nameof(GetAllNotSentAsync));
            try
            {
                var ret = new List<OrderBusiness>();
                // Unsent means NotSentToServer, None or Unkonown, and never a temporary row. A new
                // status value counts as sent unless it is added here.
                var db = c.Order?.Where(e => (e.ServerStatus == ServerStatusForClient.NotSentToServer
                                 || e.ServerStatus == ServerStatusForClient.None
                                 || e.ServerStatus == ServerStatusForClient.Unkonown) &&
                                 e.IsTemp == false).ToList();

                if (db?.Count > 0)
                {
                    foreach (var dr in db)
                    {
                        if (dr == null)
                        {
                            continue;
                        }

                        // Each row is reloaded in full through GetAsync, which runs one round of
                        // queries per invoice. An empty tranName is passed, so these loads do not
                        // use the caller's transaction context.
                        ret.Add(await GetAsync(dr.Guid, token, ""));
                    }
                }

                return ret;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // A context is disposed here only when no transaction name was given. With a
                // tranName, the context belongs to the caller and is left open. Every read method
                // in this class follows the same rule.
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync(nameof(GetAllNotSentAsync));
                }
            }
        }

        public async Task<OrderBusiness> GetAsyncByReceptionGuidAsync(Guid guid, CancellationToken token,
            string tranName)
        {
            var m = await dbContext.GetContextAsync(tranName);
            var c = (Acc_ModelContext)m;
            using var monitor = new JaegerMonitor(nameof(GetAsyncByReceptionGuidAsync));
            try
            {
                var rec = await c.Order.FirstOrDefaultAsync(x => x.ReceptionGuid == guid, cancellationToken: token);
                if (rec == null)
                {
                    return null;
                }

                var ret = await MapFromDatabase.MapAsync(ContextGuid, rec, tranName: tranName, token: token);
                if (ret == null)
                {
                    return null;
                }

                // The return value is discarded. This overload is expected to fill the details
                // into ret itself, unlike GetLastOrderAsync, which attaches them with AddDetList.
                await orderDetRepo.GetAllAsync(ret, token, tranName);
                // Ledger entries are loaded by invoice Guid and FactorType, so the type must match
                // the one stored on the row.
                await ret.AddRangeToListSanadAsync(
                    await orderSanadDetRepo.GetAllAsync(ret.Guid, ret.FactorType, null, null, token: token, tranName: tranName),
                    EnSystem.cmdAccounting, token: token);

                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync(nameof(GetAsyncByReceptionGuidAsync));
                }
            }
        }

        public async Task<OrderBusiness> GetLastOrderAsync(Guid tafsilGuid, Document orderType,
            CancellationToken token, string tranName)
        {
            Acc_ModelContext c = null;
            using var monitor = new JaegerMonitor(nameof(GetLastOrderAsync));
            // The line counter records the last step reached. The catch block logs it, so a
            // failure can be placed between the context, query, mapping and detail-loading steps.
            var line = 0;
            try
            {
                var m = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                c = m;
                line = 1;
                // The most recent invoice is taken by Date for the given account and document
                // type. If two invoices share the latest Date, which one is returned is not fixed.
                var dr = c.Order
                    .Where(q => q.TafsilGuid == tafsilGuid && q.FactorType == orderType)?.OrderByDescending(q => q.Date)
                    .FirstOrDefault();
                line = 2;
                if (dr == null)
                {
                    return null;
                }

                line = 3;
                var ret = await MapFromDatabase.MapAsync(ContextGuid, dr, tranName: tranName, token: token);
                line = 4;
                if (ret == null)
                {
                    return null;
                }

                line = 5;
                ret.AddDetList(await orderDetRepo.GetAllAsync(ret.Guid, token, tranName), true, EnSystem.cmdAccounting, token: token);
                line = 6;
                await ret.AddRangeToListSanadAsync(await orderSanadDetRepo.GetAllAsync(ret.Guid, ret.FactorType, null, null, token: token, tranName: tranName), EnSystem.cmdAccounting, token: token);
                line = 7;
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"(Guid tafsilGuid, Document orderType, string tranName)\r\n#Line_{line}");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync(nameof(GetLastOrderAsync));
                }
            }
        }

        public async Task<OrderBusiness> GetAsyncByPardakhtGuidAsync(Guid guid, CancellationToken token, string tranName)
        {
            Acc_ModelContext c = null;
            using var monitor = new JaegerMonitor(nameof(GetAsyncByPardakhtGuidAsync));
            try
            {
                var m = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                c = m;
                var rec = await c.Order.FirstOrDefaultAsync(x => x.PardakhtGuid == guid, cancellationToken: token);
                if (rec == null)
                {
                    return null;
                }

                var ret = await MapFromDatabase.MapAsync(ContextGuid, rec, tranName: tranName, token: token);
                if (ret == null)
                {
                    return null;
                }

                await orderDetRepo.GetAllAsync(ret, token, tranName);
                await ret.AddRangeToListSanadAsync(
                    await orderSanadDetRepo.GetAllAsync(ret.Guid, ret.FactorType, null, null, token: token, tranName: tranName),
                    EnSystem.cmdAccounting, token: token);

                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync(nameof(GetAsyncByPardakhtGuidAsync));
                }
            }
        }

        public virtual async Task<OrderReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName)
        {
            var m = await dbContext.GetContextAsync(tranName);
            var c = (Acc_ModelContext)m;
            using var monitor = new JaegerMonitor(nameof(GetReportAsync));
            try
            {
                var rec = await c.Order.FirstOrDefaultAsync(x => x.Guid == guid, cancellationToken: token);
                // Only the report mapping is used here. No detail or ledger rows are attached.
                return rec == null ? null : await MapFromDatabaseToReport.MapAsync(ContextGuid, rec, tranName: tranName, token: token);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync(nameof(GetReportAsync));
                }
            }
        }

        #region Cache Functions
        public Task<OrderBusiness> GetFromDbAsync(Guid guid, Document factortype,
            CancellationToken token, string tranName)
        {
            // The cache layer loads invoices through this method, so it always reads the database
            // directly.
            return GetAsync(guid, factortype, token, tranName);
        }
        #endregion

        #region GetAll Async Functions

        public async Task<List<OrderBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            var m = await dbContext.GetContextAsync(tranName);
            var c = (Acc_ModelContext)m;
            using var monitor =
                new JaegerMonitor(nameof(GetAllAsync), $"PersistenceNoGuidRepository.GetAll_{typeof(OrderBusiness)}");
            try
            {
                // Every Order row is mapped with no filter, including temporary ones.
                return await MapFromDatabase.MapListAsync(ContextGuid, c.Set<Order>(), tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync(nameof(GetAllAsync));
                }
            }
        }

#if OLD_ORDER_SAVE // Another product's search (ids of ProjectPrimaryId/Pezeshk_Id, MakeDbQuery): columns no Acc_Order migration has; the interface form runs the word search of OrderPersistenceRepositoryBase.GetAllByFilter.cs.
        public async Task<IEnumerable<OrderBusiness>> GetAllAsyncSearchAsync(string search, CancellationToken token,
            short tasvieshode = 0, short printshode = -1,
            bool? status = null, string tranName = "")
        {
            var items = new List<OrderBusiness>();
            var m = await dbContext.GetContextAsync(tranName);
            var c = (Acc_ModelContext)m;
            using var monitor =
                new JaegerMonitor(nameof(GetAllAsyncSearchAsync), $"PersistenceNoGuidRepository.GetAll_{typeof(OrderBusiness)}");
            try
            {
                if (string.IsNullOrEmpty(search))
                {
                    // An empty search returns the 100 newest non-temporary invoices, filtered by
                    // status when a status is given.
                    var dr = c.Order?.AsNoTracking()
                    .Where(x =>
                    (x.IsTemp == false) &&
                    (status == null || x.Status == status))
                    .OrderByDescending(x => x.Date)
                    .Take(100);

                    // Any() runs its own query before the mapping query runs. A null result here
                    // is never reached, because Order is a DbSet.
                    if (!dr.Any())
                    {
                        return items;
                    }

                    items.AddRange(await MapFromDatabase.MapListAsync(ContextGuid, dr, tranName: tranName, token: token));

                    return items;
                }

                bool GetAlsoDeleted = false;

                Guid tafsilGuid = Guid.Empty;
                Guid accGuid = Guid.Empty;

                // The marker word is removed only when it appears after the first character of a
                // search of at least 5 characters. Its presence also turns off the Status == true
                // filter in the final query.
                if (search.Length >= 5)
                {
                    if (search.IndexOf("دائمی") > 0)
                    {
                        GetAlsoDeleted = true;
                        search = search.Replace("دائمی", "");
                        search = search.Trim();
                    }
                }

                var skipToFinal = false;

                // "t:" followed by a numeric id selects an account by id. Convert.ToUInt32 throws
                // on non-numeric or negative text, and that exception is logged and rethrown.
                if (search.StartsWith("t:"))
                {
                    var sid = search[2..].Trim();
                    tafsilGuid = await MakeDbQuery.GetTafsilGuidFromIdAsync(m, Convert.ToUInt32(sid), token);
                    if (tafsilGuid == Guid.Empty)
                    {
                        return items;
                    }

                    skipToFinal = true;
                }

                // Longer searches are first tried as an account id. A match skips the prefix
                // checks below and goes to the final query.
                if (!skipToFinal && search.Length > 6)
                {
                    var tmpGuid = await MakeDbQuery.GetAccGuidFromIdAsync(m, search);
                    if (tmpGuid != Guid.Empty)
                    {
                        accGuid = tmpGuid;
                        skipToFinal = true;
                    }
                }

                // A '#' search looks up an invoice by ProjectPrimaryId and returns its whole
                // history, newest first. It returns an empty list when the id does not parse or
                // does not match. The status and temporary filters are not applied on this path.
                if (!skipToFinal && search[0] == '#')
                {
                    var sid = search[2..].Trim();
                    if (long.TryParse(sid, out long id))
                    {
                        var xid = await c.Order.AsNoTracking()
                            .Where(x => x.ProjectPrimaryId == id)
                            .Select(x => x.Guid)
                            .FirstOrDefaultAsync(token);
                        if (xid != Guid.Empty)
                        {
                            var dr = (await GetHistoryAsync(xid, token, tranName))?.OrderByDescending(x => x.Date);
                            if (dr == null || !dr.Any())
                            {
                                return items;
                            }

                            items.AddRange(dr);
                            return items;
                        }
                    }
                    return items;

                }

                // An '@' search returns up to 100 non-temporary invoices for a Pezeshk_Id, newest
                // first, filtered by status when a status is given. It returns an empty list when
                // the id does not parse.
                if (!skipToFinal && search[0] == '@')
                {
                    var sid = search[2..].Trim();
                    if (long.TryParse(sid, out long id))
                    {
                        var dr = c.Order.AsNoTracking()
                        .Where(x => x.Pezeshk_Id == id && x.IsTemp == false && (status == null || x.Status == status))
                        .OrderByDescending(x => x.Date)
                        .Take(100);
                        if (!dr.Any())
                        {
                            return items;
                        }

                        items.AddRange(await MapFromDatabase.MapListAsync(ContextGuid, dr, tranName: tranName, token: token));
                        return items;
                    }
                    return items;
                }

                {
                    // tafsilGuid and accGuid default to Guid.Empty. The OR filter compares only
                    // the fields whose Guid was resolved, so an unresolved search matches no rows.
                    var dr = c.Order
                    .Where(x => x.IsTemp == false)
                    .Where(x => (tafsilGuid != Guid.Empty && (x.TafsilGuid == tafsilGuid || x.UserTafsilGuid == tafsilGuid)) ||
                    (accGuid != Guid.Empty && (x.UserAccGuid == accGuid || x.ModifyUserGuid == accGuid || x.Guid == accGuid)));

                    if (status != null)
                    {
                        dr = dr.Where(x => x.Status == status);
                    }

                    if (GetAlsoDeleted == false)
                    {
                        // Without the marker word, only rows with Status true are returned. When
                        // status is false as well, the two filters together leave no rows.
                        dr = dr.Where(x => x.Status == true);
                    }

                    dr = dr.OrderByDescending(x => x.Date).Take(100);
                    items.AddRange(await MapFromDatabase.MapListAsync(ContextGuid, dr, tranName: tranName, token: token));
                    return items;
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception exx)
            {
                Log.Error(exx, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync(nameof(GetAllAsyncSearchAsync));
                }

            }
        }
#else
        public Task<IEnumerable<OrderBusiness>> GetAllAsyncSearchAsync(string search, CancellationToken token,
            short tasvieshode = 0, short printshode = -1,
            bool? status = null, string tranName = "") => GetAllAsyncSearchAsync(tranName, search, status, token);
#endif

        public async Task<OrderBusiness> GetFirstOrderAsync(Document factorType, DateTime fromDate,
            Guid? cashierGuid, CancellationToken token, string tranName)
        {
            var m = await dbContext.GetContextAsync(tranName);
            var c = (Acc_ModelContext)m;
            using var monitor =
                new JaegerMonitor(nameof(GetFirstOrderAsync), $"PersistenceNoGuidRepository.GetAll_{typeof(OrderBusiness)}");
            try
            {
                var db = c.Order
                    ?.Where(p => p.FactorType == factorType && p.Date >= fromDate);

                // A null cashier Guid and Guid.Empty both mean "any cashier".
                if (cashierGuid != null && cashierGuid != Guid.Empty)
                {
                    db = db?.Where(p => p.UserAccGuid == cashierGuid.Value);
                }

                db = db?.OrderBy(p => p.Date);

                // The earliest invoice on or after fromDate is taken by Date alone.
                var preOrder = await db.FirstOrDefaultAsync(token);
                if (preOrder == null)
                {
                    // No matching invoice throws instead of returning null. Callers must handle
                    // the exception.
                    throw new NullReferenceException();
                }

                return await GetAsync(preOrder.Guid, factorType, token, tranName);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync(nameof(GetFirstOrderAsync));
                }
            }

        }

        public async Task<OrderBusiness> GetPreviewsOrderAsync(Document factorType, Guid orderGuid,
            Guid? cashierGuid, CancellationToken token, string tranName)
        {
            using var monitor =
                new JaegerMonitor(nameof(GetPreviewsOrderAsync));
            var m = await dbContext.GetContextAsync(tranName);
            var c = (Acc_ModelContext)m;
            try
            {

                // The current invoice must exist, or the call fails with NullReferenceException.
                var currentOrder = await GetAsync(orderGuid, factorType, token, tranName)
                    ?? throw new NullReferenceException("current Ordr is null!!");
                var currentOrderDate = currentOrder.GetDate();

                IQueryable<Order> m3 = c.Order;

                // The previous invoice is the latest one dated on or before the current one,
                // excluding the current invoice itself. Invoices with equal Dates can be returned
                // in any order, so stepping back repeatedly through same-date invoices is not
                // guaranteed to visit each of them.
                m3 = m3.Where(p => p.FactorType == factorType && p.Date <= currentOrderDate && p.Guid != currentOrder.Guid);

                if (cashierGuid != null && cashierGuid != Guid.Empty)
                {
                    m3 = m3.Where(p => p.UserAccGuid == cashierGuid.Value);
                }

                var factorGuid = (await m3.OrderByDescending(q => q.Date).FirstOrDefaultAsync(token))?.Guid
                    ?? Guid.Empty;
                // Null means there is no earlier invoice. The match is loaded with the current
                // invoice's own FactorType.
                return factorGuid == Guid.Empty ? null : await GetAsync(factorGuid, currentOrder.FactorType, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync(nameof(GetPreviewsOrderAsync));
                }
            }
        }
        #endregion
    }
}
