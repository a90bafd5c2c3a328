/*
 * A business-layer visitor entity that holds its own fields plus optional pending lists of
 * advertisement and city links, and sends its reads and writes to the per-context repository from
 * ClsCache.GetCache(contextGuid), directly or through VisitorAdvBusiness and VisitorCityBusiness.
 * Most write methods follow one pattern. When no transaction name is given they create one and
 * begin a transaction on the context's AdvDatabaseManager. They then run their steps under that
 * name, stop at the first step whose result has an error, and in finally pass the accumulated
 * error flag to ClsCache.TransactionDestiny. The full save and the removal change the link tables
 * before the visitor row. Reads are pass-throughs, except the search overload, which filters and
 * sorts in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;
using Serilog;

namespace EntityCache.Business.Advertise
{
    public class VisitorBusiness : Serializable<VisitorBusiness>, IVisitor, IHasContext, IHasJustGuid
    {
        /// <summary>
        /// Pending link lists, filled only through SetAdvList and SetCityList. When a list is null
        /// or empty, the getters fall back to the links already stored for this visitor.
        /// </summary>
        private IEnumerable<VisitorAdvBusiness> _advList;
        private IEnumerable<VisitorCityBusiness> _cityList;

        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public short MasterCount { get; set; }
        public short SlaveCount { get; set; }
        public bool IsAgent { get; set; }

        public async Task<IEnumerable<VisitorAdvBusiness>> GetAdvListAsync()
        {
            // The repository result is returned but not stored, so each call without a pending
            // list reads again. For example, after SetAdvList with an empty list, this still
            // returns the stored links, and SaveAsync re-saves them instead of clearing them.
            if (_advList != null && _advList.Any())
                return _advList;
            return await VisitorAdvBusiness.GetAllAsync(ContextGuid, Guid);
        }

        public void SetAdvList(IEnumerable<VisitorAdvBusiness> value)
        {
            _advList = value;
        }

        public async Task<IEnumerable<VisitorCityBusiness>> GetCityListAsync()
        {
            if (_cityList != null && _cityList.Any())
                return _cityList;
            return await VisitorCityBusiness.GetAllAsync(ContextGuid, Guid);
        }

        public void SetCityList(IEnumerable<VisitorCityBusiness> value)
        {
            _cityList = value;
        }

        public string AdvReplacement { get; set; }

        public string FullName { get; set; }
        public bool Status { get; set; }
        public bool IsChecked { get; set; }
        public string Enable_Status { get; set; }
        public string Phone { get; set; }
        public Guid DepartmentGuid { get; set; }

        public string ContextGuid { get; set; }

        /// <summary>
        /// The context key picks which cache repository and database manager the instance members
        /// use. SaveAsync(string, ...) is the exception: it uses its own parameter.
        /// </summary>
        public VisitorBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }


        /// <summary>
        /// Full save: replaces this visitor's city and advertisement links with the current lists,
        /// then saves the visitor row, all under one transaction name.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(bool alaki,short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            // An empty name means this call owns the transaction. A caller-supplied name means the
            // caller began it and settles it.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // ToList enumerates both sequences now, so a lazily evaluated repository result
                // cannot be read after the removal below.
                var cityList = (await GetCityListAsync())?.ToList();
                var advList = (await GetAdvListAsync())?.ToList();
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                // The flag is set even when the caller owns the transaction. The finally block
                // also checks autoTran, so only a transaction begun here is settled here.
                transactionHasBeenCreated = true;
                // Old links are removed before the new ones are saved. The lists are read before
                // the removal, so a fallback repository read still sees the existing links.
                ret.AddReturnedValue(
                    await VisitorCityBusiness.RemoveByVisitorGuidAsync(ContextGuid, Guid, tryCount, tranName));
                // An early return still runs finally, so the error flag set by the failed step
                // reaches TransactionDestiny.
                if (ret.HasError) return ret;
                ret.AddReturnedValue(
                    await VisitorAdvBusiness.RemoveByVisitorGuidAsync(ContextGuid, Guid, tryCount, tranName));
                if (ret.HasError) return ret;
                ret.AddReturnedValue(await VisitorCityBusiness.SaveRangeAsync(ContextGuid, cityList,
                    tryCount, token, tranName));
                if (ret.HasError) return ret;
                ret.AddReturnedValue(await VisitorAdvBusiness.SaveRangeAsync(ContextGuid, advList,
                    tryCount, token, tranName));
                if (ret.HasError) return ret;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IVisitor.SaveAsync(this,
                    tryCount, token, tranName));
            }


            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // TransactionDestiny is told whether any step recorded an error. Its own result is
                // added to ret as well.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }


            return ret;
        }

        public static Task<IEnumerable<VisitorBusiness>> GetAllAsync(string contextGuid, bool? status = true,
            CancellationToken token = default,
            string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IVisitor.GetAllAsync(status, token, tranName);
        }

        /// <summary>
        /// این متد لیست تبلیغات مستر و تبلیغات زیرمجموعه های
        /// سیم کارت را همراه با جانشین های آماده انجام تبلیغ بر می گرداند
        /// </summary>
        public static Task<MasterSlaveAdvReplacementsModel> GetMasterSlaveAdvReplacementsAsync(string contextGuid,
            long simCardNumber, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IVisitor
                .GetMasterSlaveAdvReplacementsAsync(simCardNumber, tranName);
        }

        public static Task<VisitorBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default,
            string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IVisitor.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Clears both link sets, then loads the visitor and saves it with the new status. If the
        /// visitor is not found, the links are already removed in this transaction and the added
        /// error is what reaches TransactionDestiny.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(string contextGuid, EnSystem system,
            Guid guid, bool status, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(
                    await VisitorCityBusiness.RemoveByVisitorGuidAsync(contextGuid, guid, tryCount, tranName));
                if (ret.HasError) return ret;
                ret.AddReturnedValue(
                    await VisitorAdvBusiness.RemoveByVisitorGuidAsync(contextGuid, guid, tryCount, tranName));
                if (ret.HasError) return ret;

                // No transaction name is passed, so this read uses the default empty name rather
                // than tranName.
                var obj = await GetAsync(contextGuid, guid, token);
                if (obj == null)
                {
                    ret.AddError(system, "Object is Null");
                    return ret;
                }

                obj.Status = status;
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IVisitor.SaveAsync(obj,
                    tryCount, token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }


            return ret;
        }

        /// <summary>
        /// In-memory search over the visitors returned for the given status. A null or empty search
        /// matches every visitor. Cancellation yields null instead of an exception.
        /// </summary>
        public static async Task<List<VisitorBusiness>> GetAllAsync(string contextGuid, string search,
            CancellationToken token, bool? status = true)
        {
            using var monitor = new JaegerMonitor(nameof(GetAllAsync));

            try
            {
                if (string.IsNullOrEmpty(search))
                    search = "";

                // Resolves to the (bool?, CancellationToken, string) overload.
                var ret = await GetAllAsync(contextGuid, status, token);
                var listWords = search.SplitString();
                if (listWords?.Count > 0)
                    foreach (var item in listWords)
                    {
                        // Since C# 5 each foreach iteration has its own item, so every deferred
                        // Where keeps its own word. The filters combine with AND: if the search
                        // splits into "ab" and "cd", a visitor must contain "ab" in FullName or
                        // AdvReplacement and also contain "cd" in one of them. Contains here is
                        // ordinal and case-sensitive.
                        if (!string.IsNullOrEmpty(item) && item.Trim() != "")
                            ret = ret.Where(x =>
                                x.FullName.Contains(item)
                                || (x.AdvReplacement?.Contains(item) ?? false));
                    }

                // Filtering and sorting run only when ToList enumerates the sequence below.
                ret = ret.OrderBy(o => o.FullName);

                // Cancellation is checked only after the fetch, before the list is built.
                return token.IsCancellationRequested ? null : ret.ToList();
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Unlike the write methods, other failures here are logged and rethrown rather
                // than returned in a result object.
                throw;
            }
        }

        /// <summary>
        /// No transaction is begun or settled here. The generated name is only passed to the
        /// repository.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ChangeEnableStatusAsync(string contextGuid, Guid guid,
            string status, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(tranName))
                    tranName = Guid.NewGuid().ToString();
                ret.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid).CacheRepository.IVisitor.ChangeEnableStatusAsync(guid, status,
                        tryCount, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        
        /// <summary>
        /// As in ChangeEnableStatusAsync, the generated name is passed through without beginning a
        /// transaction.
        /// </summary>
        public static Task<int> DeleteCountAsync(string contextGuid, short tryCount = 10, string tranName = "")
        {
            if (string.IsNullOrEmpty(tranName))
                tranName = Guid.NewGuid().ToString();

            return ClsCache.GetCache(contextGuid).CacheRepository.IVisitor
                .DeleteCountAsync(tryCount, tranName);
        }

        /// <summary>
        /// Saves only the visitor row. The pending adv and city lists are not touched. The context
        /// comes from the contextGuid parameter, not from the instance's ContextGuid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(string contextGuid, short tryCount = 10,
            CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid).CacheRepository.IVisitor.SaveAsync(this, tryCount,
                        token, tranName));
            }


            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }


            return ret;
        }

        public static async Task<List<VisitorBusiness>> GetAllAsync(string contextGuid, Guid depGuid, string tranName = "")
        {
           return await ClsCache.GetCache(contextGuid).CacheRepository.IVisitor.GetAllAsync(depGuid, tranName);
        }

        /// <summary>
        /// Removes the visitor's city links, then its advertisement links, then the visitor row,
        /// calling the repositories directly. Each step runs only if the earlier ones recorded no
        /// error.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid visitorGuid,
            short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid).CacheRepository.IVisitorCity.RemoveByVisitorGuidAsync(
                        visitorGuid, tryCount, tranName));
                if (ret.HasError) return ret;
                ret.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid).CacheRepository.IVisitorAdv.RemoveByVisitorGuidAsync(
                        visitorGuid, tryCount, tranName));
                if (ret.HasError) return ret;
                ret.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid).CacheRepository.IVisitor.RemoveAsync(visitorGuid, tryCount,
                        token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }

            return ret;
        }
    }
}
