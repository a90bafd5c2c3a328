/*
 * Stores snapshots of business documents (orders, receptions, payments, accounting documents and
 * warehouse transfers) as temporary records, and reads or removes them again. Each static
 * Save...Async factory builds a SaveTempBusiness from a document: it maps the document to a web
 * model, serializes that to JSON, GZip-compresses the bytes, and then calls the instance
 * SaveAsync. SaveAsync hands the record to the SaveTemp repository of the cache chosen by
 * ContextGuid, under a static semaphore. When no transaction name is given, SaveAsync also begins
 * and settles its own transaction. The remove methods use the same transaction pattern without the
 * semaphore, and the getters pass straight through to the repository.
 */
using EntityCache.Business.Accounting;
using EntityCache.Interfaces;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using EntityCache.Mapping.BusinessMappers.Sanad;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Global
{
    public class SaveTempBusiness : ISaveTemp
    {
        public static int Delay => 20000;
        /// <summary>
        /// Key of this temporary record. The factories always assign a fresh Guid, so saving the
        /// same document twice yields two separate records.
        /// </summary>
        public Guid Guid { get; set; }
        /// <summary>
        /// Guid of the source document; RemoveRangeAsync matches records on this value together
        /// with AsType.
        /// </summary>
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Number shown for the source document; its source depends on the document kind
        /// (GetId2Async, SanadNo or Number).
        /// </summary>
        public int Id2 { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// GZip-compressed JSON bytes of the document's web model, built in the factories.
        /// </summary>
        public byte[] SerialedData { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }

        /// <summary>
        /// Selects which cache ClsCache.GetCache returns inside SaveAsync; the constructor sets it.
        /// </summary>
        public string ContextGuid { get ; set; }

        public SaveTempBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Snapshots an order. Id2 depends on the system passed in, and AsType comes from the
        /// order's own FactorType rather than a fixed Document value. A null order returns an empty
        /// result that carries no error.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveOrderAsync(string contextGuid, EnSystem system, OrderBusiness order)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A newly constructed CancellationToken can never be cancelled, so this save
                // cannot be cancelled from outside.
                var token = new CancellationToken();

                if (order is null)
                {
                    return res;
                }
                // DateM and Modified each read DateTime.Now separately, so they can differ by a
                // few ticks. SerialedData is built inside out: map to WebOrder, convert to JSON
                // bytes, then GZip.
                var item = new SaveTempBusiness(contextGuid)
                {
                    AsGuid = order.Guid,
                    AsType = order.FactorType,
                    DateM = DateTime.Now,
                    Guid = Guid.NewGuid(),
                    Id2 = await order.GetId2Async(system).ConfigureAwait(false),
                    Description = order.Description,
                    Modified = DateTime.Now,
                    Status = true,
                    SerialedData = await Compression.GZip.Compress(Json.ToBytesJson(await OrderMapper.Instance.MapAsync(contextGuid, order, new WebOrder()).ConfigureAwait(false))).ConfigureAwait(false),
                };
                // Passing true makes SaveAsync wait on the shared semaphore; because no tranName
                // is given, SaveAsync opens and settles its own transaction.
                res.AddReturnedValue(await item.SaveAsync(token, true).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                // Exceptions from mapping, numbering or compression are logged and folded into the
                // result instead of propagating to the caller.
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
        /// <summary>
        /// Same flow as SaveOrderAsync, with AsType fixed to Document.Reception and Id2 obtained
        /// without a system argument.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveReceptionAsync(string contextGuid, ReceptionBusiness reception)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var token = new CancellationToken();

                if (reception is null)
                {
                    return res;
                }
                var item = new SaveTempBusiness(contextGuid)
                {
                    AsGuid = reception.Guid,
                    AsType = Document.Reception,
                    DateM = DateTime.Now,
                    Guid = Guid.NewGuid(),
                    Id2 = await reception.GetId2Async().ConfigureAwait(false),
                    Description = reception.Description,
                    Modified = DateTime.Now,
                    Status = true,
                    SerialedData = await Compression.GZip.Compress(Json.ToBytesJson(await ReceptionMapper.Instance.MapAsync(contextGuid, reception, new WebReception()).ConfigureAwait(false))).ConfigureAwait(false),
                };
                res.AddReturnedValue(await item.SaveAsync(token, true).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
        /// <summary>
        /// Unlike the other document factories, this one takes the caller's token and passes it to
        /// SaveAsync, so the payment save can be cancelled.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SavePardakhtAsync(string contextGuid, PardakhtBusiness pardakht, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {


                if (pardakht is null)
                {
                    return res;
                }
                var item = new SaveTempBusiness(contextGuid)
                {
                    AsGuid = pardakht.Guid,
                    AsType = Document.Payment,
                    DateM = DateTime.Now,
                    Guid = Guid.NewGuid(),
                    Id2 = await pardakht.GetId2Async().ConfigureAwait(false),
                    Description = pardakht.Description,
                    Modified = DateTime.Now,
                    Status = true,
                    SerialedData = await Compression.GZip.Compress(Json.ToBytesJson(await PardakhtMapper.Instance.MapAsync(contextGuid, pardakht, new WebPardakht()).ConfigureAwait(false))).ConfigureAwait(false),
                };
                res.AddReturnedValue(await item.SaveAsync(token, true).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
        /// <summary>
        /// Id2 comes directly from SanadNo with no async lookup; AsType is fixed to
        /// AccountingDocumentTemplate.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveSanadAsync(string contextGuid, SanadBusiness sanad)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var token = new CancellationToken();

                if (sanad is null)
                {
                    return res;
                }
                var item = new SaveTempBusiness(contextGuid)
                {
                    AsGuid = sanad.Guid,
                    AsType = Document.AccountingDocumentTemplate,
                    DateM = DateTime.Now,
                    Guid = Guid.NewGuid(),
                    Id2 = sanad.SanadNo,
                    Description = sanad.Description,
                    Modified = DateTime.Now,
                    Status = true,
                    SerialedData = await Compression.GZip.Compress(Json.ToBytesJson(await SanadMapper.Instance.MapAsync(contextGuid, sanad, new WebSanad()).ConfigureAwait(false))).ConfigureAwait(false),
                };
                res.AddReturnedValue(await item.SaveAsync(token, true).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
        /// <summary>
        /// Id2 is the transfer's Number; AsType is fixed to AnbarGardani.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAnbarGardaniAsync(string contextGuid, PrdAnbarGardaniBusiness anbar)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var token = new CancellationToken();

                if (anbar is null)
                {
                    return res;
                }
                var item = new SaveTempBusiness(contextGuid)
                {
                    AsGuid = anbar.Guid,
                    AsType = Document.AnbarGardani,
                    DateM = DateTime.Now,
                    Guid = Guid.NewGuid(),
                    Id2 = anbar.Number,
                    Description = anbar.Description,
                    Modified = DateTime.Now,
                    Status = true,
                    SerialedData = await Compression.GZip.Compress(Json.ToBytesJson(await PrdAnbarGardaniMapper.Instance.MapAsync(contextGuid, anbar, new WebPrdAnbarGardani()).ConfigureAwait(false))).ConfigureAwait(false),
                };
                res.AddReturnedValue(await item.SaveAsync(token, true).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        public static async Task<ReturnedSaveFuncInfo> SavePardakhtAsync(string contextGuid, IBaseKhazane khazane, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (khazane is null)
                {
                    return res;
                }
                var item = new SaveTempBusiness(contextGuid)
                {
                    AsGuid = ((IHasJustGuid)khazane).Guid,
                    DateM = DateTime.Now,
                    Guid = Guid.NewGuid(),
                    Id2 = await khazane.GetId2Async(token).ConfigureAwait(false),
                    Description = khazane.Description,
                    Modified = DateTime.Now,
                    Status = true,
                };
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Static, so one permit is shared by every instance and every context in the process. At
        /// most one SaveAsync can hold it at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// tryCount is handed to the repository unchanged. An empty tranName means this call owns
        /// the transaction: it names one from a new Guid, begins it, and settles it in finally. A
        /// non-empty tranName means the caller has already begun that transaction and must settle
        /// it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true,
            short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();

            var transactionHasBeenCreated = false;
            try
            {
                // The using block scopes the guard's lifetime to the begin and save steps only;
                // settling the transaction in finally happens after the guard is disposed.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "SaveTempBusinesss/SaveAsync", 60000, token).ConfigureAwait(false))
                {
                    // If the guard's token is already cancelled, the method returns before any
                    // transaction is begun, so finally has nothing to settle.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                    // Set once BeginTransactionAsync returns, even if its result reports an error;
                    // if that call throws, the flag stays false and finally skips settling. The
                    // flag is also set when autoTran is false, but finally ignores it then.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.SaveTemp.SaveAsync(this, tryCount, token, tranName).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in the result but not logged, unlike other exceptions.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // ret.HasError covers every value collected so far, whether from beginning the
                // transaction, saving, or a caught exception. It is passed to TransactionDestiny
                // together with the transaction name.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError).ConfigureAwait(false));
            }

            return ret;
        }

        /// <summary>
        /// Direct pass-through to the context's repository. Filter and tranName are forwarded
        /// unchanged, and no semaphore is taken.
        /// </summary>
        public static Task<IEnumerable<SaveTempViewModel>> GetAllAsync(string contextGuid, SaveTempFilter filter, CancellationToken token = default, string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.SaveTemp.GetAllAsync(filter, token, tranName);

        /// <summary>
        /// Removes the temporary records that match a source document's Guid and type. Transaction
        /// ownership follows the same rule as SaveAsync, but there is no semaphore and no separate
        /// handling of cancellation.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(string contextGuid, Guid asGuid, Document asType, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var res = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                transactionHasBeenCreated = true;
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.SaveTemp.RemoveRangeAsync(asGuid, asType, token, tranName).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Both flags must be true. If BeginTransactionAsync throws,
                // transactionHasBeenCreated stays false and nothing is settled.
                if (autoTran & transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError).ConfigureAwait(false));
            }
            return res;
        }

        /// <summary>
        /// Removes records that the repository selects by date; apart from the token and
        /// transaction name, no criteria are passed from here.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveRangeByDateAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var res = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                transactionHasBeenCreated = true;
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.SaveTemp.RemoveRangeByDateAsync(token, tranName).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // As in RemoveRangeAsync, settling happens only for a self-begun transaction whose
                // begin call returned.
                if (autoTran & transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError).ConfigureAwait(false));
            }
            return res;
        }

        /// <summary>
        /// Looks up one record by its own Guid (not AsGuid) in the context's repository.
        /// </summary>
        public static Task<SaveTempBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.SaveTemp.GetAsync(guid, token, tranName);
    }
}
