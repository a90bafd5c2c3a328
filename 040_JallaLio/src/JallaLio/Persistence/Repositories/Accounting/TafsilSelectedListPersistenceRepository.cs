/*
 * Stores TafsilSelectedBusiness records as TafsilSelected rows in the ListCustomers set of
 * Acc_ModelContext, and hands their detail lines to a second repository built on the same
 * ContextHolder. Reads map each row to a business object through the nested mapper, then attach
 * the details fetched by the parent Guid. Writes and removes need a transaction name, and they
 * report failures through a ReturnedSaveFuncInfo instead of throwing. A read called without a
 * transaction name disposes the context it obtained in its finally block. A read inside a named
 * transaction leaves that context to the caller.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.IRepository.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.QueryResult.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using JallaLio.Entities.Accounting;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Storage;
using Newtonsoft.Json.Linq;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class TafsilSelectedListPersistenceRepository : PersistenceRepository<TafsilSelectedBusiness, TafsilSelected>, ITafsilSelectedListRepository
{
        /// <summary>
        /// Guards Dispose, so a second call returns at once and nothing is disposed twice.
        /// </summary>
        private bool _isDisposed;// To detect redundant calls
        /// <summary>
        /// Built on the same ContextHolder as this repository, so header and detail calls look up
        /// their context through one holder with the same transaction name.
        /// </summary>
        private TafsilSelectedDetListPersistenceRepository _Customer_DetailsRepo;

        public TafsilSelectedListPersistenceRepository(ContextHolder db)
            : base(db)
        {
            try
            {
                // All context lookups below go through the inherited dbContext field, which holds
                // this holder.
                dbContext = db;
                _Customer_DetailsRepo = new TafsilSelectedDetListPersistenceRepository(db);
            }
            catch (Exception ex)
            {
                // A constructor failure is logged and rethrown, so the caller gets no repository
                // that lacks its detail repository.
                Log.Error(ex, "");
                throw;
            }
        }
        #region Remove

        /// <summary>
        /// Marks the header row for deletion and removes its detail lines by the same Guid. This
        /// method never calls SaveChanges, so nothing is written until the owner of the named
        /// transaction saves.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using var jaegerMonitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // The context is not disposed here, because tranName can never be empty past the check
            // above.
            var baseContext = await dbContext.GetContextAsync(tranName);
            var c = (Acc_ModelContext)baseContext;
            try
            {
                var info = await c.ListCustomers
               .FirstOrDefaultAsync(w => w.Guid == item,
                 token);

                // A Guid with no header row returns an empty success result, and no detail removal
                // is attempted.
                if (info is null)
                    return ret;

                c.ListCustomers.Remove(info);

                // Details are keyed by the header Guid, so the header Guid passed in selects every
                // detail line of that header.
                ret.AddReturnedValue(await _Customer_DetailsRepo.RemoveAsync(item, tryCount, token, tranName));
                if (ret.HasError)
                    return ret;
            }
            catch (Exception ex)
            {
                // Any exception becomes an error result for the caller instead of propagating.
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfo(ex);
            }
            return ret;
        }





        #endregion

        #region Select
        /// <summary>
        /// Returns null when no row has this Guid. Otherwise it returns the mapped header with its
        /// detail list filled. Unlike the write methods, an empty tranName is allowed here.
        /// </summary>
        public override async Task<TafsilSelectedBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using var jaegerMonitor = new JaegerMonitor();

            var baseContext = await dbContext.GetContextAsync(tranName);
            var c = (Acc_ModelContext)baseContext;
            try
            {
                try
                {
                    var info = await c.ListCustomers
                   .FirstOrDefaultAsync(x => x.Guid == guid,
                     token);

                    if (info is null)
                        return null;

                    // The mapper copies the row Guid into ret.Guid, so the detail lookup below
                    // uses the same key as the header row.
                    var ret = await MapFromDatabase.MapAsync(ContextGuid, info, null, tranName, token);
                    if (ret != null)
                    {
                        await ret.AddRangeToDetListAsync(await _Customer_DetailsRepo.GetAllAsync(ret.Guid, token, tranName));
                    }

                    return ret;
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
            finally
            {
                // With no transaction name the context is owned by this call and is disposed here.
                // With a name it is left open for the later calls in that transaction.
                if (string.IsNullOrEmpty(tranName))
                    await (c as BaseModelContext).DisposeAsync();

            }


        }
        /// <summary>
        /// The status filter is ignored: true, false and null all return every row through the
        /// unfiltered overload.
        /// </summary>
        public override Task<IEnumerable<TafsilSelectedBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            return GetAllAsync(token, tranName);

        }

        #endregion
        #region AddOrUpdate
        /// <summary>
        /// Upserts the header and then replaces its details as a whole. For example, if 3 detail
        /// lines are stored and DetList now holds 2, all 3 are removed and the 2 are saved.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(TafsilSelectedBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using var jaegerMonitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // The Guid is assigned before mapping, so the header row, its details and the
                // caller's own item all carry the same new key.
                if (item.Guid == Guid.Empty)
                {
                    item.Guid = Guid.NewGuid();
                }
                // A null Description is stored as an empty string.
                if (string.IsNullOrEmpty(item.Description))
                {
                    item.Description = "";
                }
                var res = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                var c = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));

                ret.AddReturnedValue(await c.AddOrUpdateAsync(res, res.Guid));

                // Removal must come before the save; in the reverse order the freshly saved lines
                // would be deleted.
                ret.AddReturnedValue(await _Customer_DetailsRepo.RemoveAsync(item.Guid, tryCount, token, tranName));
                // A null DetList makes ToList throw, and the catch below turns that into an error
                // result.
                ret.AddReturnedValue(await _Customer_DetailsRepo.SaveAsync(item.DetList.ToList(), item.Guid, tryCount, token, tranName));
                // Errors from the three steps above are only checked here, so a failed header
                // upsert still lets the detail removal and save run.
                if (ret.HasError)
                    return ret;

            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfo(ex);
            }
            return ret;
        }

        #endregion
        #region SaveRange
        /// <summary>
        /// Saves the items one at a time through SaveAsync and stops at the first error result.
        /// Items saved before that point stay in the context. An empty sequence returns an empty
        /// success result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TafsilSelectedBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using var jaegerMonitor = new JaegerMonitor();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null sequence throws when enumerated, and the catch turns that into an error
                // result.
                foreach (var item in items)
                {
                    ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
                    if (ret.HasError)
                        return ret;
                }

            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfo(ex);
            }
            return ret;
        }


        #endregion
        #region GetAll
        /// <summary>
        /// Loads the whole ListCustomers set and maps it, then makes one detail call per header.
        /// For example, 50 headers lead to 50 calls to the detail repository.
        /// </summary>
        public override async Task<IEnumerable<TafsilSelectedBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            using var jaegerMonitor = new JaegerMonitor();
            var baseContext = await dbContext.GetContextAsync(tranName);
            var c = (Acc_ModelContext)baseContext;
            try
            {
                try
                {
                    var db = c.ListCustomers;
                    // If the set is null, m is null and the mapper gets a null source.
                    var m = db?.ToList();
                    var businessList = await MapFromDatabase.MapListAsync(ContextGuid, m, null, tranName, token);
                    if (businessList != null && businessList.Any())
                    {
                        foreach (var cusSelected in businessList)
                        {
                            if (cusSelected != null)
                            {
                                var cusDetails = await _Customer_DetailsRepo.GetAllAsync(cusSelected.Guid, token, tranName);
                                // A header with no detail lines never has AddRangeToDetListAsync
                                // called.
                                if (cusDetails != null && cusDetails.Any())
                                {
                                    await cusSelected.AddRangeToDetListAsync(cusDetails);
                                }
                            }
                        }
                    }
                    return businessList;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
            finally
            {
                // Same ownership rule as in GetAsync: the context is disposed only when no
                // transaction name was given.
                if (string.IsNullOrEmpty(tranName))
                    await (c as BaseModelContext).DisposeAsync();

            }

        }

        #endregion

        /// <summary>
        /// Disposes the detail repository and then the holder, and nulls both. The flag is set
        /// first, so a failure part-way through is logged and swallowed, and it is never retried.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                _Customer_DetailsRepo?.Dispose();
                _Customer_DetailsRepo = null;

                dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region mapper
        /// <summary>
        /// Copies the header fields in both directions, and never touches detail lines, which the
        /// repository handles on its own. Only the business side receives ContextGuid and
        /// ChangeStatus. Every object mapped from a row is marked NotChanged, so freshly loaded
        /// objects count as unmodified.
        /// </summary>
        class mapper :
            IItemAsyncMapper<TafsilSelectedBusiness, TafsilSelected>,
            IItemAsyncMapper<TafsilSelected, TafsilSelectedBusiness>,
            IItemMapper<TafsilSelected, TafsilSelectedBusiness>
        {

            /// <summary>
            /// Synchronous counterpart of the row-to-business MapAsync, with the same field set. A
            /// null source gives null. A supplied destination is overwritten field by field, and
            /// its ContextGuid is replaced too.
            /// </summary>
            public TafsilSelectedBusiness Map(string contextGuid, TafsilSelected source, TafsilSelectedBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        destination = new TafsilSelectedBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Code = source.Code;
                    destination.Title = source.Title;
                    destination.Type = source.Type;
                    destination.UGuid = source.UGuid;
                    destination.Description = source.Description;
                    destination.Modified = source.Modified;
                    destination.ChangeStatus = EntityChangeSt.NotChanged;





                    return destination;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }



            /// <summary>
            /// Business-to-row mapping, returned as an already completed task. ContextGuid and
            /// ChangeStatus have no column and are not copied.
            /// </summary>
            public Task<TafsilSelected> MapAsync(string contextGuid, TafsilSelectedBusiness source, TafsilSelected destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new TafsilSelected();
                    }
                    destination.Guid = source.Guid;
                    destination.Code = source.Code;
                    destination.Title = source.Title;
                    destination.Type = source.Type;
                    destination.UGuid = source.UGuid;
                    destination.Description = source.Description;
                    destination.Modified = source.Modified;





                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
            /// <summary>
            /// Row-to-business mapping used by GetAsync and, through MapListAsync, by GetAllAsync.
            /// </summary>
            public Task<TafsilSelectedBusiness> MapAsync(string contextGuid, TafsilSelected source, TafsilSelectedBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new TafsilSelectedBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Code = source.Code;
                    destination.Title = source.Title;
                    destination.Type = source.Type;
                    destination.UGuid = source.UGuid;
                    destination.Description = source.Description;
                    destination.Modified = source.Modified;
                    destination.ChangeStatus = EntityChangeSt.NotChanged;

                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }

            /// <summary>
            /// List mapping is delegated to the MapListAsync extension with this mapper, and the
            /// token is not passed on.
            /// </summary>
            public Task<List<TafsilSelected>> MapListAsync(string contextGuid, IEnumerable<TafsilSelectedBusiness> source, List<TafsilSelected> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<TafsilSelectedBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilSelected> source, List<TafsilSelectedBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
        #endregion
        #region Override
        /// <summary>
        /// Every access creates a new mapper. The mapper has no fields, so separate instances
        /// behave the same.
        /// </summary>
        public override IItemAsyncMapper<TafsilSelected, TafsilSelectedBusiness> MapFromDatabase => new mapper();
        public override IItemMapper<TafsilSelected, TafsilSelectedBusiness> MapFromDatabaseNoneAsync => new mapper();

        public override IItemAsyncMapper<TafsilSelectedBusiness, TafsilSelected> MapToDatabase => new mapper();

        public override bool HasStatus => true;
        public override bool HasModified => false;


        #endregion

    }
}
