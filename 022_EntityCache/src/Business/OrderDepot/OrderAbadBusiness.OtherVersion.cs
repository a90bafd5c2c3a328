/*
 * Groups the AbadDetBusiness detail lines of one order document and aggregates them.
 * AddRangeToDetList attaches details and stamps them with this order's Guid. ListAbad returns them
 * with nulls filtered out, GetDescription joins their description lines, and GetQuantity sums
 * their totals according to ShapeInfo. The static GetAsync and RemoveAsync go through the
 * context's cache repository, and RemoveAsync manages its own transaction when the caller supplies
 * none.
 */
using CacheRepository.Interface;
using EntityCache.Business;
using EntityCache.Business.OrderDepot;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot
{
    public class OrderAbadBusiness : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public Guid RefrencedGuid { get; set; }
        public Document OrderType { get; set; }
        public Guid DetailGuid { get; set; }
        public ShapeInfo ShapeInfo { get; set; }

        public string ContextGuid { get; set; }

        [Obsolete]
        public int RefrencedID { get; set; }
        /// <summary>
        /// Starts null and is filled only by AddRangeToDetList; ListAbad also replaces it.
        /// </summary>
        private List<AbadDetBusiness> _detList;

        public IReadOnlyList<AbadDetBusiness> ListAbad
        {
            // Each read builds a new null-free list, stores it back into the field and returns it,
            // so the result is never null and is the same object as the backing list.
            get => _detList = _detList?.Where(p => p != null).ToList() ?? new List<AbadDetBusiness>();
        }

        public OrderAbadBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public string GetDescription()
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var des = "";
                    // ListAbad is never null, so this returns an empty string exactly when there
                    // are no details.
                    if (!ListAbad?.Any() ?? true)
                        return des;
                    foreach (var item in ListAbad)
                    {
                        if (item != null)
                            des += item.GetDescription() + "\r\n";
                    }

                    return des;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Sums per-detail totals: OnOnlyMohit adds TotalMohit, while OnOnlyMasale and All add
        /// TotalMasahat. Any other ShapeInfo returns 0; e.g. two details with TotalMasahat 12 and 6
        /// under All give 18.
        /// </summary>
        public decimal GetQuantity()
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var ret = new decimal();
                    if (!ListAbad?.Any() ?? true)
                        return ret;
                    foreach (var item in ListAbad)
                    {
                        if (item != null)
                            switch (ShapeInfo)
                            {
                                case ShapeInfo.OnOnlyMohit:
                                    ret += item.TotalMohit;
                                    break;
                                case ShapeInfo.OnOnlyMasale:
                                case ShapeInfo.All:
                                    ret += item.TotalMasahat;
                                    break;
                            }
                    }

                    return ret;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
            }
        }


        public static Task<OrderAbadBusiness> GetAsync(string contextGuid, Guid DetailGuid, Document OrderType, CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.IOrderAbad.GetAsync(DetailGuid, OrderType, token, tranName);

        /// <summary>
        /// An empty tranName means this call owns the transaction: it names a new one with a fresh
        /// Guid, begins it, and settles it in finally through TransactionDestiny, passing
        /// ret.HasError. With a given tranName, the caller begins and ends the transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid OrderGuid, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }

                ret.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid).CacheRepository.IOrderAbad.RemoveAsync(OrderGuid, tryCount, token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Exceptions are recorded in ret instead of thrown, so callers must check the
                // returned info for errors.
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await
                        ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
                }
            }

            return ret;
        }

        /// <summary>
        /// Only items that are AbadDetBusiness are kept, and others are skipped silently. Each kept
        /// item gets MasterGuid set to the current Guid, so Guid should be set before calling;
        /// later changes to Guid do not reach details already added.
        /// </summary>
        public void AddRangeToDetList<T>(List<T> detList)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (detList == null || !detList.Any())
                        return;
                    foreach (var item in detList)
                    {
                        if (item is AbadDetBusiness pic)
                        {
                            if (_detList == null)
                                _detList = new List<AbadDetBusiness>();
                            pic.MasterGuid = Guid;
                            _detList.Add(pic);
                        }
                    }

                    return;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
            }
        }
    }
}
