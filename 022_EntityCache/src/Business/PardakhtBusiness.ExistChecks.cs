/*
 * Exposes static operations on the payment cache repository of a context, and permission and
 * lookup checks on a single payment instance. FixDataAsync holds the semaphore obtained for the
 * context and payment document name around the repository repair, then sends an update signal
 * without awaiting it. The other static calls forward straight to the repository, and
 * GetAllExistingSourceAsync wraps each returned item in a display object. Instance members keep
 * the linked relationship record up to date and work out delete and print rights from the current
 * cashier's user access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Core;
using EntityCache.Entities;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using Log = Serilog.Log;

namespace EntityCache.Business
{
    public partial class PardakhtBusiness : BaseSanadBusiness<PardakhtBusiness>, IPardakht
    {
        #region Methods

        [JaegerMonitor]
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, EnSystem system, CancellationToken token = default)
        {
            try
            {
                var _semaphoreSlim = await GetSemaphore(contextGuid, Documents.Pardakht.ToString());
                // The wait sits outside the inner try, so a token cancelled during the wait throws
                // before the semaphore is taken and Release is never reached.
                await _semaphoreSlim.WaitAsync(token);
                try
                {
                    var resultInfo = await ClsCache.GetCache(contextGuid).CacheRepository.IPardakht.FixDataAsync(system, token);
                    // The signal task is discarded and not awaited, so the result returns without
                    // waiting for it. It uses the context from the result, not the parameter.
                    _= ClsCache.GetCache(resultInfo.ContextGuid).SendUpdateSignal(EnHubProcessName.UpdatePardakhts);
                    return resultInfo;
                }
                finally
                {
                    _semaphoreSlim.Release();
                }
            }
            catch (Exception e)
            {
                // Errors are logged and rethrown with their original stack, so callers still see
                // the failure.
                Log.Error(e, "");
                throw;
            }
        }

        public static Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(string contextGuid, Guid tafsilGuid, string name, CancellationToken token = default,
            string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IPardakht.UpdateCustomerFullNameAsync(tafsilGuid, name, token, tranName);
        }

        private Task Det_OnPriceChange(object sender, EventArgs e)
        {
            try
            {
                // The handler runs synchronously and returns a completed task; if nobody is
                // subscribed, nothing is raised.
                OnSumChanged?.RaiseEvent(this, new EventArgs());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.CompletedTask;
        }
            
        public static async Task<List<SourceForDisplay>> GetAllExistingSourceAsync(string contextGuid, CancellationToken token, string tranName = "")
        {
            try
            {
                var sources = await ClsCache.GetCache(contextGuid).CacheRepository.IPardakht.GetAllExistingSourceAsync(token, tranName);
                // Both a null and an empty repository result give null, not an empty list, so
                // callers must check for null.
                if (sources == null || !sources.Any())
                {
                    return null;
                }

                return sources.Select(q =>
                {
                    return new SourceForDisplay(q);
                }).ToList();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        #endregion
    }

    public partial class PardakhtBusiness
    {
        #region Method

        [JaegerMonitor]
        private async Task AddToLinkedSanadsAsync(Guid relatedSanadGuid, Document relatedSanadType, decimal price, bool isClear)
        {
            try
            {
                // A link with the same document guid and type is never added twice. This check
                // runs before clearing, so with isClear set and an existing match, the current
                // children are kept untouched.
                if (_linkedSanad?.ChildList?.FirstOrDefault(p =>
                        p.SanadGuid == relatedSanadGuid && p.SanadType == relatedSanadType) != null)
                {
                    return;
                }

                var newItem = new TableRelationShipBusiness(ContextGuid)
                {
                    ContextGuid = ContextGuid,
                    Guid = Guid.NewGuid(),
                    IsInRelationSanad = false,
                    Price = price,
                    SanadGuid = relatedSanadGuid,
                    SanadType = relatedSanadType,
                    Status = true
                };
                // The relationship record is created lazily on the first link.
                _linkedSanad ??= new TableRelationShipBusiness(ContextGuid);
                if (isClear)
                {
                    // Clearing first makes the new item replace every existing child instead of
                    // joining them.
                    _linkedSanad?.ClearDets();
                }

                await _linkedSanad.AddChildListAsync(new List<TableRelationShipBusiness> { newItem });
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // Failures are logged but not rethrown, so the awaiting caller cannot tell a
                // failed link from a successful one.
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Privates

        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Starts with one free slot, and Release can raise the count up to ten.
        /// </summary>
        private static SemaphoreSlim _connectionPoolSemaphore = new SemaphoreSlim(1, 10);

        [JaegerMonitor]
        public async Task<bool> CanDeleteAsync(CancellationToken token = default)
        {
            try
            {
                // Outside the HesabdarApp source, only temporary payments can be deleted and user
                // access is not consulted.
                if (ClsCache.GetCache(ContextGuid).Source != ENSource.HesabdarApp)
                {
                    return IsTemp;
                }

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token) ?? throw new NullReferenceException("cashier is Null!!"); 
                var user = await cashier.GetUserAsync(token) ?? throw new NullReferenceException("user is Null");

                // && binds tighter than ||, and a missing access object makes the ?. chain null,
                // which is not false, so it grants the right. For example, Delete false,
                // Delete_Self true and a payment owned by the current cashier gives true.
                return user.UserAccess?.Pardakht?.Pardakht_Delete != false || user.UserAccess?.Pardakht?.Pardakht_Delete_Self != false && UserGuid == cashier.Guid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        [JaegerMonitor]
        public async Task<bool> CanPrintAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token) ?? throw new NullReferenceException("cashier is Null!!");
                var user = await cashier.GetUserAsync(token, tranName) ?? throw new NullReferenceException("user is Null");

                // Follows the same rule as delete, but applies to every source with no IsTemp
                // shortcut.
                return user.UserAccess?.Pardakht?.Pardakht_Print != false || user.UserAccess?.Pardakht?.Pardakht_Print_Self != false && UserGuid == cashier.Guid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// True when CheckSh is null or none of its items shares the given item's guid.
        /// </summary>
        private bool PardakhtCheckShNotExist(PardakhtCheckShBusiness item) => CheckSh?.Select(u => u.Guid).Contains(item.Guid) != true;

        private bool PardakhtSanadStatusExist(PacketParser.Access.SanadStatusAccess.PardakhtSanadStatusAccess q) =>
            q.StatusId == StatusId;

        #endregion
    }
}
