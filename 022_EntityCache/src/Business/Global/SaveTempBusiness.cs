/*
 * Keeps snapshots of business documents (orders, receptions, payments, sanads, stock counts) as
 * compressed JSON rows so they stay available later even if the live document is lost. Each static
 * Save method maps its document to its web model, serializes it with ToBytesJson, compresses the
 * bytes and fills a new SaveTempBusiness. It then calls the instance SaveAsync, which writes the
 * row through the context's cache repository under one process-wide semaphore. SaveAsync and the
 * Remove methods open and settle their own transaction when no transaction name is passed in. When
 * a name is given, the caller owns that transaction. Get methods read rows back by id or filter.
 */
using EntityCache.Business.Accounting;
using EntityCache.Interfaces;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using EntityCache.Mapping.BusinessMappers.Sanad;
using Newtonsoft.Json;
using Ninject;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Compression;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Global
{
    /// <summary>
    /// کلاسی برای ذخیره اطلاعاتی که ممکن است به هر دلیل برای استفاده بعدی در دسترس نباشند 
    /// </summary>
    public class SaveTempBusiness : ISaveTemp, IHasContext
    {
        /// <summary>
        /// Static and sized one, so every SaveAsync call in the process, whatever its context,
        /// writes one at a time.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// اینتروال زمان ذخیره آیتم مورد نظر به میلی‌ثانیه
        /// </summary>
        public static int Delay => 20 * 1000;
        /// <summary>
        /// Fresh id for this snapshot row, so the same document can be stored many times.
        /// </summary>
        public Guid Guid { get; set; }
        /// <summary>
        /// Guid of the document that was snapshotted; RemoveRangeAsync matches on this together
        /// with AsType.
        /// </summary>
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        public DateTime DateM { get; set; }
        public int Id2 { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Compressed JSON of the document's web model, built by the Save methods.
        /// </summary>
        public byte[] SerialedData { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public string ContextGuid { get; set; }

        public SaveTempBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Order
        /// <summary>
        /// Returns an empty result with no error when order is null. Any exception is logged and
        /// added to the result instead of being thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveOrderAsync(string contextGuid, EnSystem system, OrderBusiness order, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();

            var semaphoreHasBeenTaken = false;
            try
            {
                if (order == null)
                    return res;

                // Holding the order's detail-list semaphore keeps its details from changing while
                // Id2 is read and the order is mapped and serialized.
                await order._modifiedDetListSemaphore.WaitAsync(token);
                // Set only after WaitAsync succeeds, so a cancelled wait does not lead to a
                // Release the method never earned.
                semaphoreHasBeenTaken = true;

                SaveTempBusiness sTemp = new SaveTempBusiness(contextGuid)
                {
                    AsGuid = order.Guid,
                    AsType = order.FactorType,
                    DateM = System.DateTime.Now,
                    Guid = System.Guid.NewGuid(),
                    Id2 = await order.GetId2Async(system: system, token: token),
                    Description = order.Description,
                    Modified = System.DateTime.Now,
                    Status = true,
                    SerialedData = await (await OrderMapper.Instance.MapAsync(contextGuid, order, new WebOrder(), token: token)).ToBytesJson().Compress()
                };



                res.AddReturnedValue(await sTemp.SaveAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Released on every path once taken, including when mapping or saving throws.
                if (semaphoreHasBeenTaken)
                    order?._modifiedDetListSemaphore?.Release();
            }

            return res;
        }
        #endregion Order

        #region Reception
        /// <summary>
        /// Takes no token, so neither the Id2 lookup nor the save can be cancelled from outside.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveReceptionAsync(string contextGuid, ReceptionBusiness reception)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A default-constructed CancellationToken can never be signalled.
                var token = new CancellationToken();

                if (reception == null)
                    return res;

                // The row type is always Document.Reception, because a reception carries no type
                // of its own.
                SaveTempBusiness sTemp = new SaveTempBusiness(contextGuid)
                {
                    AsGuid = reception.Guid,
                    AsType = Document.Reception,
                    DateM = System.DateTime.Now,
                    Guid = System.Guid.NewGuid(),
                    Id2 = await reception.GetId2Async(token),
                    Description = reception.Description,
                    Modified = System.DateTime.Now,
                    Status = true,
                    SerialedData = await (await ReceptionMapper.Instance.MapAsync(contextGuid, reception, new WebReception())).ToBytesJson().Compress()
                };
                res.AddReturnedValue(await sTemp.SaveAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion Reception

        #region Pardakht
        public static async Task<ReturnedSaveFuncInfo> SavePardakhtAsync(string contextGuid, PardakhtBusiness pardakht, CancellationToken token = default)
        {

            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (pardakht == null)
                    return res;

                SaveTempBusiness sTemp = new SaveTempBusiness(contextGuid)
                {
                    AsGuid = pardakht.Guid,
                    AsType = Document.Pardakht,
                    DateM = System.DateTime.Now,
                    Guid = System.Guid.NewGuid(),
                    Id2 = await pardakht.GetId2Async(token),
                    Description = pardakht.Description,
                    Modified = System.DateTime.Now,
                    Status = true,
                    SerialedData = await (await PardakhtMapper.Instance.MapAsync(contextGuid, pardakht, new WebPardakht(), token: token)).ToBytesJson().Compress()
                };



                res.AddReturnedValue(await sTemp.SaveAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion Pardakht

        #region Sanad
        public static async Task<ReturnedSaveFuncInfo> SaveSanadAsync(string contextGuid, SanadBusiness sanad)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var token = new CancellationToken();

                if (sanad == null)
                    return res;

                SaveTempBusiness sTemp = new SaveTempBusiness(contextGuid)
                {
                    AsGuid = sanad.Guid,
                    AsType = Document.Sanad,
                    DateM = System.DateTime.Now,
                    Guid = System.Guid.NewGuid(),
                    Id2 = sanad.SanadNo,
                    Description = sanad.Description,
                    Modified = System.DateTime.Now,
                    Status = true,
                    SerialedData = await (await SanadMapper.Instance.MapAsync(contextGuid, sanad, new WebSanad())).ToBytesJson().Compress()
                };



                res.AddReturnedValue(await sTemp.SaveAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;

        }
        #endregion Sanad

        #region AnbarGardaani

        public static async Task<ReturnedSaveFuncInfo> SaveAnbarGardaniAsync(string contextGuid, PrdAnbarGardaniBusiness anbar)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var token = new CancellationToken();

                if (anbar == null)
                    return res;

                SaveTempBusiness sTemp = new SaveTempBusiness(contextGuid)
                {
                    AsGuid = anbar.Guid,
                    AsType = Document.AnbarGardani,
                    DateM = System.DateTime.Now,
                    Guid = System.Guid.NewGuid(),
                    Id2 = anbar.Number,
                    Description = anbar.Description,
                    Modified = System.DateTime.Now,
                    Status = true,
                    SerialedData = await (await PrdAnbarGardaniMapper.Instance.MapAsync(contextGuid, anbar, new WebPrdAnbarGardani())).ToBytesJson().Compress()
                };



                res.AddReturnedValue(await sTemp.SaveAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        #endregion AnbarGardaani

        #region Khazane
        public static async Task<ReturnedSaveFuncInfo> SavePardakhtAsync(string contextGuid, IBaseKhazane khazane, CancellationToken token = default)
        {

            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (khazane == null)
                    return res;

                SaveTempBusiness sTemp = new SaveTempBusiness(contextGuid)
                {
                    AsGuid = ((IHasJustGuid)khazane).Guid,
                    DateM = System.DateTime.Now,
                    Guid = System.Guid.NewGuid(),
                    Id2 = await khazane.GetId2Async(token),
                    Description = khazane.Description,
                    Modified = System.DateTime.Now,
                    Status = true,
                };

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion Khazane

        #region Save
        /// <summary>
        /// With an empty tranName, the method begins its own transaction named by a new Guid and
        /// settles it in finally. With a given name, it writes inside the caller's transaction and
        /// leaves it open. tryCount goes straight to the repository.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            var transactionHasBeenCreated = false;
            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Guards the shared semaphore with a one-minute (60000 ms) limit. awaitOnSemaphore
                // is passed through so the caller chooses whether to wait for it.
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "SaveTempBusinesss/SaveAsync", 1 * 60 * 1000, token))
                {
                    // A cancelled guard token ends the call with a cancellation error, before any
                    // transaction is begun.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName, 1 * 60 * 1000));
                    // Reached only if BeginTransactionAsync did not throw, so a failed begin skips
                    // the settle step in finally.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.SaveTemp.SaveAsync(this, tryCount, token, tranName: tranName));
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // ret.HasError carries every error gathered above, so the transaction's outcome
                // follows whether any step failed.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }


            return ret;
        }
        #endregion Save

        #region GetAll
        /// <summary>
        /// Returns the repository's task without awaiting it, so its exceptions reach the caller
        /// rather than being caught here.
        /// </summary>
        public static Task<IEnumerable<SaveTempViewModel>> GetAllAsync(string contextGuid, SaveTempFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.SaveTemp.GetAllAsync(filter, token, tranName);
        }
        #endregion GetAll

        #region Remove 
        /// <summary>
        /// Removes the saved rows for one document, matched by asGuid and asType. It uses the same
        /// own-or-caller transaction rule as SaveAsync but does not take the static semaphore.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(string contextGuid, Guid asGuid, Document asType, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();
            var res = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;

            try
            {
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName, 1 * 60 * 1000));

                // As in SaveAsync, this flag is set only when no exception came from beginning the
                // transaction.
                transactionHasBeenCreated = true;
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.SaveTemp.RemoveRangeAsync(asGuid, asType, token: token, tranName: tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError));
            }
            return res;
        }
        /// <summary>
        /// Which rows count as out of date is decided by the repository's RemoveRangeByDateAsync.
        /// This method only wraps that call in the transaction handling.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveRangeByDateAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();
            var res = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;

            try
            {
                if(autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName, 1 * 60 * 1000));

                transactionHasBeenCreated = true;
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.SaveTemp.RemoveRangeByDateAsync(token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError));
            }
            return res;
        }
        #endregion Remove

        #region Get
        /// <summary>
        /// Looks a snapshot up by its own row Guid, not by the document's AsGuid.
        /// </summary>
        public static async Task<SaveTempBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.SaveTemp.GetAsync(guid, token, tranName);
        }
        #endregion Get
    }
}
