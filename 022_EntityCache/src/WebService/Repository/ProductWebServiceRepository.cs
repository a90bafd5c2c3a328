/*
 * Keeps the local product cache in step with a remote web service and maintains the product
 * full-text search index. The constructor subscribes handlers to the context's WebProduct events,
 * and Dispose unsubscribes them. Read responses, sync packets and pushed save requests save
 * product batches through ProductBusiness.SaveRangeAsync and may raise CountChanged. After the
 * last sync part is acknowledged, the batch's full-text index is rebuilt.
 * UpdateFullTextSearchIndex runs one context's indexing at a time behind a static per-context
 * semaphore, and on failure retries by splitting the batch in half.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.EventArguments;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    /// <summary>
    /// Web-service repository for ProductBusiness items that turns incoming connection events into
    /// cache saves, acknowledgements and index updates.
    /// </summary>
    public class ProductWebServiceRepository : WebServiceDetailRepository<ProductBusiness>
    {
        #region Fields

        /// <summary>
        /// Set once by Dispose so that a second call returns at once and does not unsubscribe or
        /// dispose the base again.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// One single-slot semaphore per context Guid, shared by every instance and by the static
        /// indexing method, so index rebuilds for the same context run one after another while
        /// different contexts can run in parallel.
        /// </summary>
        private static Dictionary<string, SemaphoreSlim> _semaphoreDic = new Dictionary<string, SemaphoreSlim>();

        #endregion Fields

        #region Properties

        /// <summary>
        /// True when either this class or the base repository has been disposed.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Handlers are attached to the context's WebProduct events here, so they fire for as long
        /// as the instance is alive and not disposed.
        /// </summary>
        public ProductWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IProduct, cache)
        {
            // A failure while subscribing is logged and swallowed, so the object is still
            // constructed, possibly with only some handlers attached.
            try
            {
                Cache.Context.WebProduct.OnReadResponse += ProductInstance_OnReadResponse;
                Cache.Context.WebProduct.OnSync += ProductInstance_OnSync;
                Cache.Context.WebProduct.OnSaveResponse += ProductInstance_OnSaveResponse;
                Cache.Context.WebProduct.OnDeletedRequest += ProductInstance_OnDeletedRequest;
                // Pushed save requests are handled only for the WELVIVIKWebService source; other
                // sources never receive WebProduct_OnSaveRequest calls.
                if (cache.Source == ENSource.WELVIVIKWebService)
                    Cache.Context.WebProduct.OnSaveRequest += WebProduct_OnSaveRequest;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Raised with the product count read from the database after a batch saves without error;
        /// it is invoked on a thread-pool task, so subscribers must not rely on running on the
        /// handler's thread.
        /// </summary>
        public event EventHandler<CountChangedEventArgs> CountChanged;

        #endregion Events

        #region Methods

        /// <summary>
        /// Detaches every handler the constructor may have added, clears CountChanged subscribers,
        /// then disposes the base; errors are logged rather than thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
                Cache.Context.WebProduct.OnReadResponse -= ProductInstance_OnReadResponse;
                Cache.Context.WebProduct.OnSync -= ProductInstance_OnSync;
                Cache.Context.WebProduct.OnSaveResponse -= ProductInstance_OnSaveResponse;
                Cache.Context.WebProduct.OnDeletedRequest -= ProductInstance_OnDeletedRequest;
                Cache.Context.WebProduct.OnSaveRequest -= WebProduct_OnSaveRequest;

                // Setting the event to null drops every subscriber, so no count notification
                // queued later reaches an old listener.
                CountChanged = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Saves products pushed by the remote service and answers with both a save response and a
        /// delivery report for each product. Only the WELVIVIKWebService source subscribes to this
        /// event, and the check below repeats that rule.
        /// </summary>
        private async Task WebProduct_OnSaveRequest(object sender, ConnectionEventArgs<WebProduct> e)
        {
            try
            {
                if (Cache.Source != ENSource.WELVIVIKWebService)
                    return;

                // waitForIndexing evaluates to false here because the guard above lets only the
                // WELVIVIKWebService source through; up to 10 tries are passed to the save.
                ReturnedSaveFuncInfoWithValue<List<SaveResponse>> result = await ProductBusiness.SaveRangeAsync(contextGuid: ContextGuid,
                                                                                                                tryCount: 10,
                                                                                                                listObject: e.ConnectionData,
                                                                                                                cancellationToken: e.Connection.cancellationToken,
                                                                                                                waitForIndexing: Cache.Source != ENSource.WELVIVIKWebService,
                                                                                                                timeetInMilisecond: 0,
                                                                                                                enSystem: EnSystem.Welvivik);

                // After a cancelled connection no response is sent, even though the save may
                // already have run.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;

                // The save response is sent first, then a delivery read response built from the
                // same result list.
                await this.Cache.SendData(WebProduct.GenerateSaveResponse(result.value), Priority.High);
                // Each save result becomes one delivery record for EntityPart.Product carrying its
                // Guid, status and messages, stamped with the current local time and delivery id
                // 0.
                await this.Cache.SendData(WebDelivery.GenerateReadResponse(result.value.Select(p => new WebDelivery()
                {
                    DeliveryDate = DateTime.Now,
                    DeliveryId = 0,
                    DeliveryStatus = p.SaveResultStatus,
                    Guid = p.Guid,
                    Message = p.Message,
                    ShortMessage = p.Shortmessage,
                    Status = true,
                    Modified = DateTime.Now,
                    Part = EntityPart.Product
                }), Guid.NewGuid(), false), Priority.High);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handles one part of a delete request for products; the handler itself only validates the
        /// packet and sends the delete acknowledgement when PacketManager accepts the part.
        /// </summary>
        private async Task ProductInstance_OnDeletedRequest(object sender, ConnectionEventArgs<Guid> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // The count, part number and total parts are logged before validation, so null or
                // empty packets still leave a trace.
                LogBusiness.CreateLog(Cache.ContextGuid, $"ProductInstance_OnDelete with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.Product);

                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("ProductInstance Ondelete received but data is null!");
                    return;
                }

                // Because null was rejected just above, this condition is true only for an empty
                // collection.
                if (!e.ConnectionData?.Any() == true)
                {
                    WebErrorLog.Instance.Warning("ProductInstance Ondelete received but data is empty!");
                    return;
                }

                // PacketManager is given the part, the total and the packet reference id; the
                // delete response for this partition is sent only when it returns true.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                {
                    var sendResponse = Sync.GenerateDeleteResponse(EntityPart.Product, e.PartitionId);
                    await Cache.SendData(sendResponse, Priority.High);
                    LogBusiness.CreateLog(Cache.ContextGuid, $"ProductInstance_Ondelete Send SyncDone ", "", LogPartEnum.Product);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Applies save results the server returns for products this side sent earlier.
        /// </summary>
        private async Task ProductInstance_OnSaveResponse(object sende, SaveResponseEventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"ProductInstance_OnSaveResponse with Count {e.SaveResponses?.Count} ", "", LogPartEnum.Product);

                // A null event, null list or empty list skips the loop entirely.
                if (e?.SaveResponses?.Count > 0)
                {
                    foreach (var resopnse in e.SaveResponses)
                    {
                        if (resopnse == null)
                            continue;

                        // Each response is matched to a cached product by Guid; responses whose
                        // product is not found are ignored, and null responses are skipped.
                        var biz = await ProductBusiness.GetAsync(Cache.ContextGuid, resopnse.Guid, default, "");
                        if (biz != null)
                            await biz.SetSaveResultAsync(resopnse, e.Connection.cancellationToken, tryCount: 10, tranName: "");
                    }
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // Cancellation is swallowed silently above; any other failure stops the loop and
                // is logged, so later responses in the list are not applied.
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handles one part of a sync: saves the batch, notifies count listeners, and when
        /// PacketManager accepts the part sends SyncDone and rebuilds the full-text index for that
        /// batch.
        /// </summary>
        private async Task ProductInstance_OnSync(object sender, ConnectionEventArgs<WebProduct> e)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            // Tracks the last step reached so the error log shows where an exception happened.
            int line = 0;

            try
            {
                var token = e.Connection.cancellationToken;

                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return;
                }

                LogBusiness.CreateLog(Cache.ContextGuid, $"ProductInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.Product);
                line = 1;
                // Null args, null or empty data, or a cancelled token end the handler without
                // saving anything.
                if (e?.ConnectionData == null || e.ConnectionData.Count <= 0 || token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return;
                }

                line = 2;

                line = 3;

                // The batch is saved under the connection's context Guid with up to 10 tries;
                // waiting for indexing is skipped only for the WELVIVIKWebService source.
                ret.AddReturnedValue((await ProductBusiness.SaveRangeAsync(contextGuid: e.Connection.Context.Guid,
                                                                          tryCount: 10,
                                                                          listObject: e.ConnectionData,
                                                                          cancellationToken: token,
                                                                          waitForIndexing: e.Connection.Source != ENSource.WELVIVIKWebService,
                                                                          timeetInMilisecond: 0,
                                                                          enSystem: EnSystem.Welvivik)));
                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return;
                }

                // The count is read before the background task starts, so listeners get the value
                // as of this save; with no subscribers the database count is not queried.
                if (!ret.HasError && CountChanged != null)
                {
                    var count = await CacheRepository.DbCountAsync(true, token);
                    _ = Task.Run(() =>
                    {
                        CountChanged?.Invoke(this, new CountChangedEventArgs(count));
                    });
                }

                line = 8;

                // SyncDone goes out only when the save had no error and PacketManager returns true
                // for this part, total and reference id.
                if (!ret.HasError && InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                {
                    line = 12;
                    var sendResponse = Sync.GenerateSyncDone(EntityPart.Product, e.PartitionId);
                    line = 13;
                    await Cache.SendData(sendResponse, Priority.High);
                    LogBusiness.CreateLog(Cache.ContextGuid, $"ProductInstance_OnSync Send SyncDone :{e.ConnectionData?.Count}", "", LogPartEnum.Product);

                    line = 14;
                    // The incoming WebProduct items are mapped to ProductBusiness objects so the
                    // index rebuild works from the same data that was just saved.
                    var lst = await ProductMapper.Instance.MapListAsync(ContextGuid, e.ConnectionData);
                    // An empty transaction name makes the indexer open and finish its own
                    // transaction, and the default token leaves only its internal timeout to
                    // cancel it.
                    await UpdateFullTextSearchIndex(ContextGuid, lst, 0, "", default, true);
                }
                else
                    ret.AddError("sync done packet not sent!!!!!!!!");
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, $"Line:{line}");
            }
        }

        /// <summary>
        /// Rebuilds full-text index rows for a product list and returns the combined result of
        /// every step. Word ids are fetched or created once for all words in the batch, each
        /// product is mapped to one set of word ids per field, and the per-field maps are saved in
        /// parallel. On any error with more than one product the method calls itself on each half
        /// of the list, so a failing product ends up isolated in a batch of one.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateFullTextSearchIndex(string contextGuid, List<ProductBusiness> lst, short tryCount, string tranName, CancellationToken tokenInput, bool waitForIndexing, int timeOut = 60000)
        {
            using var monitor = new JaegerMonitor();
            int line = 0;
            // When no transaction name is given, a new Guid names one and the finally block below
            // settles it through ClsCache.TransactionDestiny with the final error state.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            // A null or empty list returns an empty result without touching the semaphore or any
            // transaction.
            if (lst == null || lst?.Count == 0)
                return ret;

            SemaphoreSlim semaphore = null;
            bool semaphoreHasBeenTaken = false;
            try
            {
                // The shared dictionary is read and written under a lock, so two first calls for
                // the same context at once get the same semaphore.
                lock (_semaphoreDic)
                {
                    if (!_semaphoreDic.TryGetValue(contextGuid, out semaphore))
                    {
                        semaphore = new SemaphoreSlim(1);
                        _semaphoreDic.Add(contextGuid, semaphore);
                    }
                }
                var cache = ClsCache.GetCache(contextGuid);
                // The wait has no token or timeout, so a rebuild for this context blocks until the
                // previous rebuild for the same context releases the semaphore.
                await semaphore.WaitAsync();
                // The linked token cancels when either the caller's token cancels or timeOut
                // milliseconds pass (60000 by default); it is created after the semaphore is
                // taken, so time spent waiting does not count.
                var token = CancellationTokenSource.CreateLinkedTokenSource(tokenInput, new CancellationTokenSource(timeOut).Token).Token;
                // Set only once the semaphore is held, so the outer finally never releases a slot
                // this call did not take.
                semaphoreHasBeenTaken = true;
                // Each map is keyed by product Guid and holds the word ids found in one field; a
                // product with no words in a field gets a null set.
                Dictionary<Guid, HashSet<int>> NameAndCodeFieldItems = new Dictionary<Guid, HashSet<int>>();
                Dictionary<Guid, HashSet<int>> AllFieldItems = new Dictionary<Guid, HashSet<int>>();
                Dictionary<Guid, HashSet<int>> NameFieldItems = new Dictionary<Guid, HashSet<int>>();
                Dictionary<Guid, HashSet<int>> CodeFieldItems = new Dictionary<Guid, HashSet<int>>();
                Dictionary<Guid, HashSet<int>> DescFieldItems = new Dictionary<Guid, HashSet<int>>();
                Dictionary<Guid, HashSet<int>> T1FieldItems = new Dictionary<Guid, HashSet<int>>();
                Dictionary<Guid, HashSet<int>> T2FieldItems = new Dictionary<Guid, HashSet<int>>();
                Dictionary<Guid, HashSet<int>> T3FieldItems = new Dictionary<Guid, HashSet<int>>();
                Dictionary<Guid, HashSet<int>> T4FieldItems = new Dictionary<Guid, HashSet<int>>();
                Dictionary<Guid, HashSet<int>> T5FieldItems = new Dictionary<Guid, HashSet<int>>();
                Dictionary<Guid, HashSet<int>> T6FieldItems = new Dictionary<Guid, HashSet<int>>();
                Dictionary<Guid, HashSet<int>> T7FieldItems = new Dictionary<Guid, HashSet<int>>();
                Dictionary<Guid, HashSet<int>> T8FieldItems = new Dictionary<Guid, HashSet<int>>();

                try
                {
                    line = 2;
                    if (autoTran)
                        ret.AddReturnedValue(await cache.AccDatabaseManager.BeginTransactionAsync(tranName, timeOut));

                    line = 5;

                    ret.AddReturnedValue(await cache.AccDatabaseManager.CommitTransactionAsync(tranName, false, "webRepo", "updateFulText...", 1, ""));

                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    line = 6;
                    // Words from all fields of every product are deduplicated, so each distinct
                    // word is looked up or stored once per batch.
                    var clist = lst.SelectMany(p => p.FullTextIndexOnAllFields()).Distinct()?.ToList();
                    var indexedWords = await cache.CacheRepository.IFullTextWordRepository.GetOrSaveAsync(clist, token, tranName);

                    foreach (var prd in lst)
                    {
                        // SingleOrDefault throws if a product has two technical entries of the
                        // same type, which ends the loop through the outer catch and leads to the
                        // half-split retry below.
                        var technicals = await prd.GetPrdTechnicalListAsync(EnSystem.WebService, token);
                        var t1 = technicals?.SingleOrDefault(q => q.TechnicalType == 1)?.Name ?? "";
                        var t2 = technicals?.SingleOrDefault(q => q.TechnicalType == 2)?.Name ?? "";
                        var t3 = technicals?.SingleOrDefault(q => q.TechnicalType == 3)?.Name ?? "";
                        var t4 = technicals?.SingleOrDefault(q => q.TechnicalType == 4)?.Name ?? "";
                        var t5 = technicals?.SingleOrDefault(q => q.TechnicalType == 5)?.Name ?? "";
                        var t6 = technicals?.SingleOrDefault(q => q.TechnicalType == 6)?.Name ?? "";
                        var t7 = technicals?.SingleOrDefault(q => q.TechnicalType == 7)?.Name ?? "";
                        var t8 = technicals?.SingleOrDefault(q => q.TechnicalType == 8)?.Name ?? "";


                        // Every product is added to every map, so a Guid appearing twice in the
                        // list triggers a duplicate-key failure inside FillIndexs, which is logged
                        // there and leaves the first entry in place.
                        FillIndexs(NameAndCodeFieldItems, prd.Guid, indexedWords, prd.FullTextIndexOnName_CodeFields());
                        FillIndexs(AllFieldItems, prd.Guid, indexedWords, prd.FullTextIndexOnAllFields());
                        FillIndexs(NameFieldItems, prd.Guid, indexedWords, Text.PrepareForIndexing(prd.Name));
                        FillIndexs(CodeFieldItems, prd.Guid, indexedWords, prd.IdProduct != null ? Text.PrepareForIndexing(prd.IdProduct) : null);
                        FillIndexs(DescFieldItems, prd.Guid, indexedWords, prd.Description != null ? Text.PrepareForIndexing(prd.Description) : null);
                        FillIndexs(T1FieldItems, prd.Guid, indexedWords, t1 != null ? Text.PrepareForIndexing(t1) : null);
                        FillIndexs(T2FieldItems, prd.Guid, indexedWords, t2 != null ? Text.PrepareForIndexing(t2) : null);
                        FillIndexs(T3FieldItems, prd.Guid, indexedWords, t3 != null ? Text.PrepareForIndexing(t3) : null);
                        FillIndexs(T4FieldItems, prd.Guid, indexedWords, t4 != null ? Text.PrepareForIndexing(t4) : null);
                        FillIndexs(T5FieldItems, prd.Guid, indexedWords, t5 != null ? Text.PrepareForIndexing(t5) : null);
                        FillIndexs(T6FieldItems, prd.Guid, indexedWords, t6 != null ? Text.PrepareForIndexing(t6) : null);
                        FillIndexs(T7FieldItems, prd.Guid, indexedWords, t7 != null ? Text.PrepareForIndexing(t7) : null);
                        FillIndexs(T8FieldItems, prd.Guid, indexedWords, t8 != null ? Text.PrepareForIndexing(t8) : null);
                    }
                }
                finally
                {
                    ret.AddReturnedValue(await cache.AccDatabaseManager.CommitTransactionAsync(tranName, false, "webRepo", "updateFulText...", 1, ""));
                }

                List<Task<ReturnedSaveFuncInfo>> tasks = null;
                // A SharedSaveService cache runs a single save, passing the all-fields map to the
                // name-and-code repository; every other source saves all thirteen field maps.
                if (cache.Source == ENSource.SharedSaveService)
                {
                    tasks = new List<Task<ReturnedSaveFuncInfo>>()
                    {
                        cache.CacheRepository.IIxProductNameAndCodeFieldRepository.SaveListAsync(AllFieldItems, tranName, token)
                    };
                }
                else
                {
                    tasks = new List<Task<ReturnedSaveFuncInfo>>()
                    {
                        cache.CacheRepository.IIxProductNameAndCodeFieldRepository.SaveListAsync(NameAndCodeFieldItems, tranName, token),
                        cache.CacheRepository.IIxProductAllFiels.SaveListAsync(AllFieldItems, tranName, token),
                        cache?.CacheRepository.IIxProductNameFieldRepository.SaveListAsync(NameFieldItems, tranName, token),
                        cache.CacheRepository.IIxProductCodeFieldRepository.SaveListAsync(CodeFieldItems, tranName, token),
                        cache.CacheRepository.IIxProductDescFieldRepository.SaveListAsync(DescFieldItems, tranName, token),
                        cache.CacheRepository.IIxProductT1FieldRepository.SaveListAsync(T1FieldItems, tranName, token),
                        cache.CacheRepository.IIxProductT2FieldRepository.SaveListAsync(T2FieldItems, tranName, token),
                        cache.CacheRepository.IIxProductT3FieldRepository.SaveListAsync(T3FieldItems, tranName, token),
                        cache.CacheRepository.IIxProductT4FieldRepository.SaveListAsync(T4FieldItems, tranName, token),
                        cache.CacheRepository.IIxProductT5FieldRepository.SaveListAsync(T5FieldItems, tranName, token),
                        cache.CacheRepository.IIxProductT6FieldRepository.SaveListAsync(T6FieldItems, tranName, token),
                        cache.CacheRepository.IIxProductT7FieldRepository.SaveListAsync(T7FieldItems, tranName, token),
                        cache.CacheRepository.IIxProductT8FieldRepository.SaveListAsync(T8FieldItems, tranName, token),
                    };
                }

                // All saves run concurrently on the same transaction name and token, and every
                // result is merged into ret.
                var returned = await Task.WhenAll(tasks);
                ret.AddReturnedValue(returned);
            }
            catch (OperationCanceledException ex)
            {
                // A cancellation, including the internal timeout, is recorded as an error in the
                // result rather than rethrown.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, $"Line:{line}\r\n CacheIs Null or Disposed:{ClsCache.GetCache(contextGuid)?.IsDisposed ?? true}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The semaphore is released before the automatic transaction is settled, so
                // another rebuild for the same context can start while this one finishes.
                if (semaphoreHasBeenTaken)
                    semaphore?.Release();

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }

            // Example: five products with an error give Take(5 / 2) = two products and Except the
            // remaining three; each half retries with its own transaction and a fresh 60-second
            // timeout, and a half of one product that fails is not split further.
            if (ret.HasError && lst.Count() > 1)
            {
                // The failed result is discarded, so the return value reflects only the retries.
                ret = new ReturnedSaveFuncInfo();
                List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>()
                {
                    UpdateFullTextSearchIndex(contextGuid,lst.Take((int)(lst.Count() / 2)).ToList(),tryCount,"",default,waitForIndexing,60000),
                    UpdateFullTextSearchIndex(contextGuid,lst.Except(lst.Take((int)(lst.Count() / 2)).ToList())?.ToList(),tryCount,"",default,waitForIndexing,60000)
                };
                var returned = await Task.WhenAll(tasks);
                ret.AddReturnedValue(returned);
            }
            return ret;
        }

        /// <summary>
        /// Turns one field's word list into word ids from the batch lookup and adds a single entry
        /// for the product Guid. A null or empty list adds a null entry, so the product still
        /// appears in that field's map. If any word is missing from the lookup, the thrown
        /// exception is caught and logged here and no entry is added for that product. Add throws
        /// on a Guid that is already present, which is also only logged.
        /// </summary>
        private static void FillIndexs(Dictionary<Guid, HashSet<int>> indexingItems, Guid guid, Dictionary<string, int> existsOnDbWords, List<string> wordForIndexing)
        {
            try
            {
                if (wordForIndexing != null && wordForIndexing.Any())
                {
                    HashSet<int> prepareItems = new HashSet<int>();
                    foreach (var word in wordForIndexing)
                    {
                        if (existsOnDbWords.TryGetValue(word, out int wordId))
                            prepareItems.Add(wordId);
                        else
                            throw new InvalidOperationException();
                    }

                    indexingItems.Add(guid, prepareItems);
                }
                else
                    indexingItems.Add(guid, null);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handles a read response: saves the received products and, when nothing failed, reports
        /// the new product count; unlike the sync handler it sends no acknowledgement and does not
        /// rebuild the search index.
        /// </summary>
        private async Task ProductInstance_OnReadResponse(object sender, ConnectionEventArgs<WebProduct> e)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                var token = e.Connection.cancellationToken;

                LogBusiness.CreateLog(Cache.ContextGuid, $"ProductInstance_OnReadResponse with Count {e.ConnectionData?.Count}   ", "", LogPartEnum.Product);

                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("Product received but data is null!");
                    return;
                }

                // Null was rejected just above, so this catches an empty collection.
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("Product received but data is empty!");
                    return;
                }

                // A cancelled connection skips the save without logging a warning.
                if (token.IsCancellationRequested)
                    return;

                // Saved under the connection's context Guid with up to 10 tries; only the
                // WELVIVIKWebService source skips waiting for indexing.
                ret.AddReturnedValue((await ProductBusiness.SaveRangeAsync(contextGuid: e.Connection.Context.Guid,
                                                                          tryCount: 10,
                                                                          listObject: e.ConnectionData,
                                                                          cancellationToken: e.Connection.cancellationToken,
                                                                          waitForIndexing: e.Connection.Source != ENSource.WELVIVIKWebService,
                                                                          timeetInMilisecond: 0,
                                                                          enSystem: EnSystem.Welvivik)));

                // The count is read only when someone listens, and the event is raised on a
                // thread-pool task so this handler does not wait for subscribers.
                if (!ret.HasError && CountChanged != null)
                {
                    var count = await CacheRepository.DbCountAsync(true, token);
                    _ = Task.Run(() =>
                    {
                        CountChanged?.Invoke(this, new CountChangedEventArgs(count));
                    });
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        #endregion Methods
    }
}
