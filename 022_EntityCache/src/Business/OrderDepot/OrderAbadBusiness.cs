/*
 * Holds the shape-based detail lines of one order document and aggregates them. Details enter
 * through AddRangeToDetList, which links each one to this order's Guid. ListAbad exposes them
 * without nulls, and GetDescription and GetQuantity walk that list to build text or a summed
 * measure chosen by ShapeInfo. Loading and removal are static calls into the context's cache
 * repository, and RemoveAsync opens and settles its own transaction when no name is given.
 */
using Newtonsoft.Json;
using PacketParser;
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
        #region Props
        public Guid Guid { get; set; }

        public ShapeInfo ShapeInfo { get; set; }
        [Obsolete]
        public int RefrencedID { get; set; }
        public Guid RefrencedGuid { get; set; }
        public Document OrderType { get; set; }
        public Guid DetailGuid { get; set; }
        public IReadOnlyList<AbadDetBusiness> ListAbad
        {
            get
            {
                // Each read rebuilds the list without nulls, writes it back to _detList and
                // returns that same list, creating an empty one when the field is null; the result
                // is never null.
                return _detList = _detList?.Where(p => p != null)?.ToList() ?? new List<AbadDetBusiness>();
            }
        }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public string ContextGuid { get; set; }
        #endregion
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
                    string desc = "";
                    // ListAbad cannot be null, so this branch is taken only when there are no
                    // details, and an empty string is returned.
                    if (ListAbad?.Any() != true)
                    {
                        return desc;
                    }

                    foreach (var item in ListAbad)
                    {
                        if (item != null)
                        {
                            // Every description, including the last, is followed by "\r\n".
                            desc += $"{item.GetDescription()}\r\n";
                        }
                    }
                    return desc;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Walks the details and sums TotalMasahat or TotalMohit; e.g. two details with TotalMohit
        /// 10 and 4 under Mohit give 14.
        /// </summary>
        public decimal GetQuantity()
        {
            using (new JaegerMonitor())
            {
                try
                {
                    decimal qty = 0;
                    if (ListAbad?.Any() != true)
                    {
                        return qty;
                    }
                    foreach (var item in ListAbad)
                    {
                        if (item != null)
                        {
                            // Area and MohitAndArea add area (TotalMasahat), Mohit adds perimeter
                            // (TotalMohit), and any other value leaves the total at 0.
                            switch (ShapeInfo)
                            {
                                case ShapeInfo.Area:
                                case ShapeInfo.MohitAndArea:
                                    qty += item.TotalMasahat;
                                    break;
                                case ShapeInfo.Mohit:
                                    qty += item.TotalMohit;
                                    break;
                            }
                        }
                    }
                    return qty;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Delegates to the cache repository of the given context and looks the record up by
        /// DetailGuid and OrderType.
        /// </summary>
        public static Task<OrderAbadBusiness> GetAsync(string contextGuid, Guid DetailGuid, Document OrderType, CancellationToken token = default, string tranName = "")
        {
            var db = ClsCache.GetCache(contextGuid);
            return db.CacheRepository.IOrderAbad.GetAsync(DetailGuid, OrderType, token, tranName);
        }

        /// <summary>
        /// With an empty tranName, the call owns a new transaction named by a fresh Guid: it begins
        /// it before the removal and in finally hands ret.HasError to TransactionDestiny. A
        /// supplied tranName leaves beginning and ending the transaction to the caller.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid OrderGuid, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var db = ClsCache.GetCache(contextGuid);
                if (autoTran)
                {
                    ret.AddReturnedValue(await db.AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                ret.AddReturnedValue(await db.CacheRepository.IOrderAbad.RemoveAsync(OrderGuid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Failures go into ret rather than propagating, and they set HasError, which is
                // then passed to TransactionDestiny.
                ret.AddReturnedValue(ex);

            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }

        /// <summary>
        /// Keeps only AbadDetBusiness items and creates the backing list on first use. Each added
        /// item takes the current Guid as MasterGuid, so Guid must be set before this call; a null
        /// or empty input does nothing.
        /// </summary>
        public void AddRangeToDetList<T>(List<T> detList)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (detList == null || !detList.Any())
                    {
                        return;
                    }
                    foreach (var item in detList)
                    {
                        if (item is AbadDetBusiness business)
                        {
                            if (_detList == null)
                            {
                                _detList = new List<AbadDetBusiness>();
                            }
                            business.MasterGuid = Guid;
                            _detList.Add(business);
                        }
                    }
                }
                catch (Exception ex)
                {

                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Stays null until details are added or ListAbad is first read.
        /// </summary>
        private List<AbadDetBusiness> _detList;
    }
}
