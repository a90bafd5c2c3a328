/*
 * Loads and saves depot receipt detail rows through an Entity Framework context obtained by
 * transaction name, converting between database entities and business models with a nested mapper.
 * Loading takes the master business object, reads its detail rows in Ordinal order, adds each
 * row's shipping mark name and serial records, then appends each row to the master's detail list.
 * Saving requires a transaction name, upserts each detail under the given master key, reconciles
 * serial links, and stops at the first error. The serial repository is built over the same context
 * holder, and every serial read or write receives the same transaction name as the detail work.
 */
using JallaLio;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using JallaLio.Persistence;
using JallaLio.Persistence.Repositories.Accounting;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.DepotReceipt;
using EntityCache.Core.Repository.Accounting.DepotReceipt;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.DepotReceipts
{
    internal class DepotReceiptDetailPersistenceRepository : PersistenceMasterRepository<DepotReceiptDetailBusiness, DepotReceiptDetail>,
       IDepotReceiptDetailRepository
    {
        /// <summary>
        /// Created in the constructor from the same context holder, so serial lookups and saves use
        /// the context that the detail operations use for a given transaction name.
        /// </summary>
        private JallaLio.Persistence.Repositories.Accounting.PrdSerialPersistanceRepository _serialRepo = null;
        /// <summary>
        /// A single mapper instance serves both directions; MapFromDatabase and MapToDatabase just
        /// expose its two interface views.
        /// </summary>
        public override IItemAsyncMapper<DepotReceiptDetail, DepotReceiptDetailBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<DepotReceiptDetailBusiness, DepotReceiptDetail> MapToDatabase => Mapper;
        private mapper Mapper { get; set; } = new mapper();
        public DepotReceiptDetailPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {
            _serialRepo = new JallaLio.Persistence.Repositories.Accounting.PrdSerialPersistanceRepository(dbContext);
        }

        /// <summary>
        /// The Guid-only overload always throws. Loading needs the master's Document type and fills
        /// the master's own list, so callers must use the overload that takes the master business
        /// object.
        /// </summary>
        public override Task<List<DepotReceiptDetailBusiness>> GetAllAsync(Guid MasterGuid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException("please use another overLoad");
        }

        /// <summary>
        /// Returns nothing: results reach the caller only through master.AddToDetailListAsync. A
        /// token cancelled before any work starts is reported as ObjectDisposedException, not
        /// OperationCanceledException.
        /// </summary>
        public async Task GetAllAsync(DepotReceiptBusiness master, CancellationToken token, string tranName)
        {
            if (IsDisposed || token.IsCancellationRequested)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var m = new JaegerMonitor(nameof(GetAllAsync)))
            {
                // When tranName is null or empty, the finally block disposes this context. With a
                // named transaction the context is left open for whoever owns that transaction.
                var x = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                Acc_ModelContext dbContext = (Acc_ModelContext)x;
                try
                {
                    // detList is a deferred query. Any() runs one round trip and ToListAsync below
                    // runs another. When there are no rows, the master is left untouched.
                    var detList = dbContext.DepotReceiptDetail.Where(x => x.MasterGuid == master.Guid);
                    if (detList?.Any() ?? false)
                    {
                        // Marks are read once per master, not once per detail: active ones whose
                        // AsType matches the master's Document, compared as ints. Each detail then
                        // looks up its mark in memory.
                        List<ShippingMark> shippingMarks = await dbContext.ShippingMark.Where(q => q.AsGuid == master.Guid && (int)q.AsType == (int)master.Document && q.Status).ToListAsync(token).ConfigureAwait(false);
                        List<DepotReceiptDetail> lst = await detList.OrderBy(q => q.Ordinal).ToListAsync(token).ConfigureAwait(false);
                        foreach (DepotReceiptDetail item in lst)
                        {
                            // A fresh business object comes from the factory for every row, so no
                            // detail instance is shared between rows.
                            DepotReceiptDetailBusiness detmodel = await MapFromDatabase.MapAsync(Context.Guid, item, await DepotReceiptDetailBusiness.GetFactoryAsync(ContextGuid, master, token, tranName).ConfigureAwait(false), tranName, token).ConfigureAwait(false);
                            // A null ShippingMarkGuid is treated like Guid.Empty, and no name
                            // lookup is done.
                            if ((detmodel.ShippingMarkGuid is Guid mgGd ? mgGd : Guid.Empty) != Guid.Empty)
                            {
                                // SingleOrDefault throws if two loaded marks share a Guid. A mark
                                // that is not found, for example because it is inactive, gives an
                                // empty name.
                                ShippingMark? tmpShp = shippingMarks?.SingleOrDefault(q => q.Guid == detmodel.ShippingMarkGuid!.Value);
                                detmodel.ShippingMarkName = tmpShp?.Name ?? "";
                            }
                            // Selects the serial record keys (MasterGuid) linked to this detail
                            // for the same document type. The query runs once for Any() and again
                            // for the foreach.
                            IQueryable<Guid>? lstSerial = dbContext.PrdSerialDetails.Where(q => q.DetailGuid == detmodel.Guid && (int)q.AsType == (int)master.Document).Select(q => q.MasterGuid);
                            if (lstSerial != null && lstSerial.Any())
                            {
                                foreach (var srIdItem in lstSerial)
                                {
                                    // Each serial record is fetched individually by key, and null
                                    // results are skipped.
                                    var dbItem = await _serialRepo.GetAsync(srIdItem, token, tranName).ConfigureAwait(false);
                                    if (dbItem != null)
                                    {
                                        await detmodel.SetSerialAsync(dbItem, EnSystem.Acc).ConfigureAwait(false);
                                    }
                                }
                            }
                            // Details are appended in the Ordinal order produced by the sorted
                            // list above.
                            await master.AddToDetailListAsync(detmodel).ConfigureAwait(false);
                        }
                    }
                }
                catch (ThreadAbortException) { throw; }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Exceptions whose message contains either of these texts are surfaced as
                    // OperationCanceledException. Every other exception is logged and rethrown
                    // unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await dbContext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike loading, saving rejects a null or empty tranName before doing anything, and it
        /// never disposes the context.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<DepotReceiptDetailBusiness> items, Guid masterGuid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using (var m = new JaegerMonitor(nameof(SaveAsync)))
            {
                ReturnedSaveFuncInfo returned = new ReturnedSaveFuncInfo();
                try
                {
                    // With null or empty items, an empty ReturnedSaveFuncInfo is returned without
                    // obtaining a context.
                    if (items?.Any() ?? false)
                    {
                        BaseModelContext basedbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                        Acc_ModelContext dbContext = (Acc_ModelContext)basedbContext;
                        foreach (DepotReceiptDetailBusiness item in items)
                        {
                            // Each item is mapped into a new entity. MasterGuid is then
                            // overwritten with the parameter, so any MasterGuid carried by the
                            // item is ignored.
                            DepotReceiptDetail dtl = await MapToDatabase.MapAsync(ContextGuid, item, new DepotReceiptDetail(), tranName, token).ConfigureAwait(false);
                            dtl.MasterGuid = masterGuid;
                            // The upsert is keyed by item.Guid. HasError is checked after each
                            // item, and on error the method returns at once; items handled earlier
                            // are not undone here.
                            returned.AddReturnedValue(await dbContext.AddOrUpdateAsync(dtl, item.Guid).ConfigureAwait(false), ReturnedState.IgnoreLog);
                            if (!returned.HasError)
                            {
                                // Serial links change only when SerialStr has entries. Null or
                                // empty SerialStr leaves existing links in place. Example:
                                // existing links to serials A and B with SerialStr holding B and C
                                // removes A, then SaveRangeAsync saves B and C.
                                if (item.SerialStr?.Any() ?? false)
                                {
                                    var ofItem = dbContext.PrdSerialDetails.Where(q => q.DetailGuid == item.Guid);
                                    if (ofItem?.Any() ?? false)
                                    {
                                        // Removes this detail's links whose serial key is absent
                                        // from SerialStr. Unlike loading, this filter does not
                                        // check AsType.
                                        dbContext.PrdSerialDetails.RemoveRange(ofItem.Where(q => !item.SerialStr.Select(q => q.Guid).Contains(q.MasterGuid)));
                                    }
                                    returned.AddReturnedValue(await _serialRepo.SaveRangeAsync(item.SerialStr, token, tranName).ConfigureAwait(false), ReturnedState.IgnoreLog);
                                }
                            }
                            else
                            {
                                return returned;
                            }
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    // Cancellation is recorded in the result instead of being thrown, so callers
                    // must inspect the returned info rather than rely on exceptions.
                    returned.AddErrorTokenIsCancelled();
                }
                catch (OperationCanceledException)
                {
                    returned.AddErrorTokenIsCancelled();
                }
                catch (Exception ex)
                {
                    // Other failures are logged and added to the result rather than rethrown.
                    WebErrorLog.Instance.StartLog(ex);
                    returned.AddReturnedValue(ex);
                }
                return returned;
            }
        }

        /// <summary>
        /// Maps in both directions. Business to database is a plain field copy. Database to
        /// business goes through the business object's async setters, which take a transaction name
        /// and token.
        /// </summary>
        class mapper : IItemAsyncMapper<DepotReceiptDetailBusiness, DepotReceiptDetail>,
            IItemAsyncMapper<DepotReceiptDetail, DepotReceiptDetailBusiness>
        {
            /// <summary>
            /// A null source returns null. A null destination gets a new entity. ContextGuid and
            /// change status are not carried to the database entity.
            /// </summary>
            public Task<DepotReceiptDetail> MapAsync(string contextGuid, DepotReceiptDetailBusiness source, DepotReceiptDetail destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new DepotReceiptDetail();
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                    destination.MasterGuid = source.MasterGuid;
                    destination.ProductGuid = source.ProductGuid;
                    destination.DepotGuid = source.DepotGuid;
                    destination.Quantity = source.Quantity;
                    destination.V2Guid = source.V2Guid;
                    destination.V2Quantity = source.V2Quantity;
                    destination.Ordinal = source.Ordinal;
                    destination.ReferenceGuid = source.ReferenceGuid;
                    destination.ShippingMarkGuid = source.ShippingMarkGuid;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            /// <summary>
            /// A destination is required, and the resulting ArgumentNullException is thrown outside
            /// the try, so it is not logged. A null source returns null.
            /// </summary>
            public async Task<DepotReceiptDetailBusiness> MapAsync(string contextGuid, DepotReceiptDetail source, DepotReceiptDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                if (destination == null)
                {
                    throw new ArgumentNullException("Please Pass New Destination");
                }
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                    destination.MasterGuid = source.MasterGuid;
                    // Product, depot, V2, quantity and V2 quantity are set through async setters
                    // in this order, each given EnSystem.Acc or the transaction name as its
                    // signature requires.
                    await destination.SetProductGuidAsync(source.ProductGuid, EnSystem.Acc, token, tranName).ConfigureAwait(false);
                    await destination.SetDepotGuidAsync(source.DepotGuid, token, tranName).ConfigureAwait(false);
                    await destination.SetV2GuidAsync(EnSystem.Acc, source.V2Guid, token, tranName).ConfigureAwait(false);
                    await destination.SetQuantityAsync(EnSystem.Acc, source.Quantity, token, tranName).ConfigureAwait(false);
                    await destination.SetV2QtAsync(source.V2Quantity, token, tranName).ConfigureAwait(false);
                    destination.Ordinal = source.Ordinal;
                    destination.ReferenceGuid = source.ReferenceGuid;
                    destination.ShippingMarkGuid = source.ShippingMarkGuid;
                    // Set after all the setters, so a freshly loaded model ends as NotChanged
                    // whatever those setters may have recorded.
                    destination.ChangeStatus = EntityChangeSt.NotChanged;
                    return destination;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Uses the same message-based conversion to OperationCanceledException as the
                    // repository's load method.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            /// <summary>
            /// List mapping delegates to MapperUtilities and passes this mapper, so each element
            /// goes through the single-item MapAsync above.
            /// </summary>
            public Task<List<DepotReceiptDetail>> MapListAsync(string contextGuid, IEnumerable<DepotReceiptDetailBusiness> source, List<DepotReceiptDetail> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<DepotReceiptDetailBusiness, DepotReceiptDetail>(source, contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// The reverse list mapping delegates the same way with the type arguments swapped.
            /// </summary>
            public Task<List<DepotReceiptDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<DepotReceiptDetail> source, List<DepotReceiptDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<DepotReceiptDetail, DepotReceiptDetailBusiness>(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
