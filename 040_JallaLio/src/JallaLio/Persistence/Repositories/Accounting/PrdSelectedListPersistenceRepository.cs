/*
 * Stores and loads PrdSelected headers together with their detail rows, using a
 * PrdSelectedDetListPersistenceRepository that it creates on the same ContextHolder and disposes
 * with itself. Loads read headers from ListPrds and map them to PrdSelectedBusiness, then fetch
 * each header's details by its Guid and attach them with AddRangeToDetList. Saves write the header
 * through AddOrUpdateAsync, then remove and re-save details under the header Guid; removal drops
 * the header and then the details. Write and remove calls demand a non-empty transaction name,
 * while reads accept an empty one and then dispose the context they obtained.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Model.Entities;
using EntityCache.Core.Repository.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using PacketParser;

namespace JallaLio.Persistence.Repositories.Accounting
{
    class PrdSelectedListPersistenceRepository : PersistenceRepository<PrdSelectedBusiness, PrdSelected>, IPrdSelectedListRepository
    {
        /// <summary>
        /// Guards Dispose so that repeated calls do nothing.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Owned detail repository, built in the constructor and disposed in Dispose; every detail
        /// read, save and remove goes through it.
        /// </summary>
        private PrdSelectedDetListPersistenceRepository _Prd_DetailsRepo;
        public Task<int> DbCountAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public override bool HasStatus => true;
        public override bool HasModified => true;
        public PrdSelectedListPersistenceRepository(ContextHolder db) : base(db)
        {
            // Shares the same ContextHolder, so a transaction name resolves through one holder for
            // both header and detail work.
            _Prd_DetailsRepo = new PrdSelectedDetListPersistenceRepository(db);
        }
        #region  Remove
        public Task<ReturnedSaveFuncInfo> RemoveAllAsync(short tryCount, CancellationToken token, string tranName = null)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Looks up the header by Guid in the named transaction's context. A missing header returns
        /// an empty result with no error and leaves the details untouched. When the header is
        /// found, it is removed from the set first, then details are removed with the same Guid,
        /// and a detail error result is returned as is. Exceptions are logged and folded into the
        /// returned result instead of being thrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor("RemoveAsync");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var cnt = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                var v = cnt.ListPrds.FirstOrDefault(w => w.Guid == item);
                if (v == null) return ret;
                cnt.ListPrds.Remove(v);
                var x= await _Prd_DetailsRepo.RemoveAsync(item, tryCount, token, tranName);
                if (x.HasError) return x;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public override Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
        public override Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
        #endregion
        #region Get
        /// <summary>
        /// The context is fetched before the try, so the finally runs only once a context exists.
        /// It disposes that context only when no transaction name was given, which leaves a named
        /// transaction's context open for later calls. ThreadAbortException is rethrown without
        /// logging, other exceptions are logged and rethrown, and a missing header returns null.
        /// </summary>
        public override async Task<PrdSelectedBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor("GetAsync");
            var cnt = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var res = await cnt.ListPrds
                     .FirstOrDefaultAsync(x => x.Guid == guid, token)
;
                if (res == null) return null;
                var ret = await MapFromDatabase.MapAsync(ContextGuid, res, null, "", token);
                if (ret!=null)
                {
                    // Details are looked up by the header's Guid and added to the mapped object's
                    // DetList.
                    var lst = await _Prd_DetailsRepo.GetAllAsync(ret.Guid, token, tranName);
                    ret.AddRangeToDetList(lst);
                }
                return ret;
            }
         
            catch(System.Threading.ThreadAbortException)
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
                    await cnt.DisposeAsync();
            }
        }
        /// <summary>
        /// An empty Guid is replaced before mapping so that the header row and its details share
        /// one key. For example, an item with Guid.Empty gets a fresh Guid, and that same Guid is
        /// then used by AddOrUpdateAsync and by both detail calls.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(PrdSelectedBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor("SaveAsync");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if(item.Guid==Guid.Empty) item.Guid= Guid.NewGuid();
                 var res = await MapToDatabase.MapAsync(ContextGuid, item, null,tranName, token);
                var cnt = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                        // AddOrUpdateAsync receives the row and its Guid, and its outcome is
                        // gathered into ret.
                        ret.AddReturnedValue(await cnt.AddOrUpdateAsync(res, res.Guid));

            // Details are removed under the header Guid, then the current DetList is saved under
            // that Guid, passed as a list or as null when DetList is null. The result variable
            // gathers both outcomes and replaces ret as the return value only when it holds an
            // error. Exceptions become a new error result instead of being thrown.
            var result = await _Prd_DetailsRepo.RemoveAsync(item.Guid, tryCount, token, tranName);
            result.AddReturnedValue(await _Prd_DetailsRepo.SaveAsync(item.DetList?.ToList(), item.Guid, tryCount, token, tranName));
            if (result.HasError) return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfo(ex);
            }
                return ret;
        }
        /// <summary>
        /// Saves the items one at a time through SaveAsync in the same transaction and stops at the
        /// first error, returning the accumulated result; items after the failing one are not
        /// attempted.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdSelectedBusiness> items, short tryCount, CancellationToken token, string tranName)

        { 
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor("SaveRangeAsync");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var r in items)
                {
                    ret.AddReturnedValue(await SaveAsync(r, tryCount, token, tranName));
                    if (ret.HasError) return ret;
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
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Each access builds a new mapper, so the two properties never share an instance.
        /// </summary>
        public override IItemAsyncMapper<PrdSelected, PrdSelectedBusiness> MapFromDatabase => new mapper();
        public override IItemAsyncMapper<PrdSelectedBusiness, PrdSelected> MapToDatabase => new mapper();
        public override IItemMapper<PrdSelected, PrdSelectedBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();

        public Task<System.Collections.Generic.List<PrdSelectedBusiness>> GetAllNotSentAsync(CancellationToken token)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A null title disables the title filter; otherwise a header matches when its Title
        /// contains the title. The description is null-coalesced before FixString, and its filter
        /// applies only when the result is not empty. For example, title "ab" combined with an
        /// empty fixed description keeps every header whose Title contains "ab".
        /// </summary>
        public async Task<IEnumerable<PrdSelectedBusiness>> GetAllAsync(string title, string description, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor("GetAllAsync");
            var cnt = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                description = Text.FixString(description ?? "");
                var v = await cnt.ListPrds.Where(e => (title == null || e.Title.Contains(title)) &&
                                    (description == "" || e.Description.Contains(description)))?.ToListAsync(token);
                // Each mapped header then gets its details through a separate query keyed by its
                // Guid, and empty detail results are skipped. As in GetAsync, the context is
                // disposed in the finally only when there is no transaction name.
                var x = await MapFromDatabase.MapListAsync(ContextGuid, v, null, tranName, token);
                if (x != null && x.Any())
                {
                    foreach (var y in x)
                    {
                        var z = await _Prd_DetailsRepo.GetAllAsync(y.Guid, token, tranName);
                        if (z != null && z.Any()) y.AddRangeToDetList(z);
                    }
                }   
                return x;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await cnt.DisposeAsync();
            }
           
        }
        /// <summary>
        /// Disposes the owned detail repository and then dbContext, nulling both. Repeat calls are
        /// ignored, and exceptions are logged rather than thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                _Prd_DetailsRepo?.Dispose();
                _Prd_DetailsRepo = null;
                dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #region private classes

        /// <summary>
        /// These conversions copy fields directly with no awaited calls and wrap each result in a
        /// completed task; a null source yields null.
        /// </summary>
        class mapper : IItemAsyncMapper<PrdSelectedBusiness, PrdSelected>, IItemAsyncMapper<PrdSelected, PrdSelectedBusiness> 
        {
            public Task<PrdSelected> MapAsync(string contextGuid, PrdSelectedBusiness source, PrdSelected destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null) { destination = null; return Task.FromResult(destination); };
                    destination ??= new PrdSelected();
                    destination.Guid = source.Guid;
                    destination.Code = source.Code;
                    destination.Title = source.Title;
                    destination.Type = source.Type;
                    destination.UserGuid = source.UserGuid;
                    destination.Description = source.Description;
                   destination.Modified = source.Modified;

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// A loaded object gets ChangeStatus set to EntityChangeSt.None, so a freshly read
            /// header starts with no pending change. ContextGuid is reassigned so that a supplied
            /// destination is rebound to the caller's context.
            /// </summary>
            public Task<PrdSelectedBusiness> MapAsync(string contextGuid, PrdSelected source, PrdSelectedBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null) { destination = null; return Task.FromResult(destination); };
                    destination ??= new PrdSelectedBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Code = source.Code;
                    destination.Title = source.Title;
                    destination.Type = source.Type;
                    destination.UserGuid = source.UserGuid;
                    destination.Description = source.Description;
                    destination.Modified = source.Modified;
                    destination.ChangeStatus = EntityChangeSt.None;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// List conversion is delegated to the MapListAsync extension method, with this mapper
            /// as the per-item converter.
            /// </summary>
            public Task<List<PrdSelected>> MapListAsync(string contextGuid, IEnumerable<PrdSelectedBusiness> source, List<PrdSelected> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<PrdSelectedBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdSelected> source, List<PrdSelectedBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
        #endregion
    }
}
