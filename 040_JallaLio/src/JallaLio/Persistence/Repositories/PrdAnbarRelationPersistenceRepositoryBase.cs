/*
 * Reads and writes PrdAnbarRelation rows, each keyed by a product guid and an AnbarGuid, and
 * converts them to and from PrdAnbarRelationBusiness objects through one nested mapper that works
 * in both directions. Reads get a context from the ContextHolder, add optional filters, return
 * null when nothing matches, and dispose the context when no transaction name is given. Writes
 * require a transaction name and insert or update each item in that transaction's context. An
 * updateAmount flag decides whether Amount comes from the item. Derived classes supply the account
 * update, the removal and the order point query.
 */
using JallaLio.Entities;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Models.Accounting.Prd;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;

namespace JallaLio.Persistence.Repositories
{
    internal abstract class PrdAnbarRelationPersistenceRepositoryBase : PersistenceNoGuidRepository<PrdAnbarRelationBusiness, PrdAnbarRelation>, IPrdAnbarRelationRepository
    {
        /// <summary>
        /// The single mapper instance backs both MapFromDatabase and MapToDatabase. Dispose sets it
        /// to null, so both properties return null afterwards.
        /// </summary>
        protected mapper Mapper { get; set; } = new mapper();
        public PrdAnbarRelationPersistenceRepositoryBase(ContextHolder context) : base(context)
        {

        }
        /// <summary>
        /// Removing every row is blocked. The call throws at once, whatever the arguments, instead
        /// of returning a task.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> RemoveAllAsync(short tryCount, CancellationToken token, string tranName)
        {
            throw new ArgumentException("Should Not RemoveAll Data!!!");
        }
        public async Task<List<PrdAnbarRelationBusiness>> GetAnbarRelationsAsync(Guid? prdGuid, Guid? dptGuid, CancellationToken token, string tranName)
        {
            Acc_ModelContext dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000, nameof(GetAnbarRelationsAsync));
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(GetAnbarRelationsAsync)))
            {
                try
                {
                    IQueryable<PrdAnbarRelation> query = dbContext.PrdAnbarRelation.AsQueryable();

                    // Each filter is added only when its guid has a value. With both null, every
                    // row in the table is read.
                    if (prdGuid.HasValue)
                        query = query.Where(x => x.PrdGuid == prdGuid);

                    if (dptGuid.HasValue)
                        query = query.Where(x => x.AnbarGuid == dptGuid);

                    // Any() runs as its own query before the fetch. When no rows match, callers
                    // get null rather than an empty list.
                    if (query is null || !query.Any())
                        return null;

                    return await MapFromDatabase.MapListAsync(ContextGuid, await query.ToListAsync(token), null, tranName, token);
                }
                catch (OperationCanceledException)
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
                    // A context fetched under a transaction name is left open for that
                    // transaction. Only a context fetched without a name is disposed here.
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(nameof(GetAnbarRelationsAsync));
                }
            }
        }
        /// <summary>
        /// This works like GetAnbarRelationsAsync but always uses an empty transaction name, so it
        /// always disposes the context it opened. It also logs cancellations, because it has no
        /// separate catch for them.
        /// </summary>
        public async Task<List<PrdAnbarRelationBusiness>> GetAllAsync(Guid? prdGuid, Guid? dptGuid, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(GetAllAsync));

            string tranName = "";
            Acc_ModelContext dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000, nameof(GetAllAsync));
            try
            {
                IQueryable<PrdAnbarRelation> query = dbContext.PrdAnbarRelation;

                if (prdGuid.HasValue)
                    query = query.Where(q => q.PrdGuid == prdGuid);

                if (dptGuid.HasValue)
                    query = query.Where(q => q.AnbarGuid == dptGuid);

                if (query is null || !query.Any())
                    return null;

                return await MapFromDatabase.MapListAsync(ContextGuid, await query.ToListAsync(token), null, tranName, token);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync(nameof(GetAllAsync));
            }
        }
        /// <summary>
        /// Items are saved one at a time, and the loop stops at the first result that has an error.
        /// Items staged before that stay tracked in the transaction's context. An empty sequence
        /// returns a success result, and exceptions are turned into an error result instead of
        /// being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdAnbarRelationBusiness> items, bool updateAmount, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor(nameof(SaveRangeAsync));

            try
            {
                foreach (PrdAnbarRelationBusiness item in items)
                {
                    ReturnedSaveFuncInfo ret = await SaveAsync(item, updateAmount, tryCount, token, tranName);
                    if (ret.HasError)
                        return ret;
                }
                return new ReturnedSaveFuncInfo();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfo(ex);
            }

        }
        /// <summary>
        /// Both overloads without the flag throw, so every save has to state whether Amount may
        /// change.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdAnbarRelationBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            throw new NotImplementedException("Use Method With UpdateAmount Parameter");
        }
        public override Task<ReturnedSaveFuncInfo> SaveAsync(PrdAnbarRelationBusiness item, short TryCount, CancellationToken token, string tranName)
        {
            throw new NotImplementedException("Use Method With UpdateAmount Parameter");
        }
        /// <summary>
        /// This inserts or updates one row in the transaction's context. It never calls
        /// SaveChanges, so the change is only staged until the transaction's owner saves it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(PrdAnbarRelationBusiness item, bool updateAmount,
            short tryCount, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor(nameof(SaveAsync));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            try
            {
                Acc_ModelContext dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000, nameof(SaveAsync));

                // The item is mapped before the lookup, so newObject always holds the incoming
                // values, whichever branch follows.
                PrdAnbarRelation newObject = await MapToDatabase.MapAsync(this.dbContext.Context.Guid, item, null, tranName, token);

                // The key values are passed in the order PrdGuid then AnbarGuid. This order must
                // match the entity's composite key.
                PrdAnbarRelation obj = await dbContext.FindAsync<PrdAnbarRelation>(new object[] { item.PrdGuid, item.AnbarGuid });

                if (obj == null)
                {
                    obj = newObject;
                    // For a new row without updateAmount, the amount starts at zero. For example,
                    // an item with Amount 5 is stored with Amount 0.
                    if (!updateAmount)
                        obj.Amount = 0;

                    dbContext.Add(newObject);
                }
                else
                {
                    // For an existing row without updateAmount, the stored amount is kept. For
                    // example, with 12 stored and an item Amount of 5, the row stays at 12, while
                    // Min and Modified still come from the item.
                    if (!updateAmount)
                        newObject.Amount = obj.Amount;

                    // SetValues copies every mapped property from newObject onto the tracked
                    // entity, and Update marks the entity as modified.
                    dbContext.Entry(obj).CurrentValues.SetValues(newObject);
                    dbContext.Update(obj);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Dispose runs only once, guarded by IsDisposed. The flag is set before base.Dispose, so a
        /// failure there still leaves the object marked as disposed, and that exception is logged
        /// and swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public override IItemAsyncMapper<PrdAnbarRelation, PrdAnbarRelationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PrdAnbarRelationBusiness, PrdAnbarRelation> MapToDatabase => Mapper;
        /// <summary>
        /// Derived classes provide the account update with a rollback option, bulk removal by
        /// product guids, and the order point query.
        /// </summary>
        public abstract Task<ReturnedSaveFuncInfo> UpdateAccountAsync(ProductsChanges productsChanges, bool rollback, short tryCount, CancellationToken token, string tranName);

        public abstract Task<ReturnedSaveFuncInfo> RemoveAnbarRelationsAsync(IEnumerable<Guid> prdGuids, short tryCount, CancellationToken token, string tranName = null);

        public abstract Task<IEnumerable<ProductOrderPointModel>> GetAllProductOrderpointsAsync(CancellationToken token, string tranName);

        /// <summary>
        /// The mapper keeps no state of its own. It copies the same five fields in both directions.
        /// </summary>
        protected class mapper : IItemAsyncMapper<PrdAnbarRelationBusiness, PrdAnbarRelation>,
            IItemAsyncMapper<PrdAnbarRelation, PrdAnbarRelationBusiness>
        {
            public Task<PrdAnbarRelation> MapAsync(string contextGuid, PrdAnbarRelationBusiness source, PrdAnbarRelation destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    // A null source gives a null result and no new entity is created.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }


                    if (destination is null)
                        destination = new PrdAnbarRelation();

                    // The key fields are copied too, so the mapped entity can be compared with the
                    // row found by PrdGuid and AnbarGuid.
                    destination.PrdGuid = source.PrdGuid;
                    destination.AnbarGuid = source.AnbarGuid;
                    destination.Min = source.Min;
                    destination.Amount = source.Amount;
                    destination.Modified = source.Modified;

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<PrdAnbarRelationBusiness> MapAsync(string contextGuid, PrdAnbarRelation source, PrdAnbarRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // contextGuid is passed to the constructor and is also assigned, so a
                    // destination supplied by the caller is rebound to the caller's context as
                    // well.
                    if (destination is null)
                        destination = new PrdAnbarRelationBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.PrdGuid = source.PrdGuid;
                    destination.AnbarGuid = source.AnbarGuid;
                    destination.Min = source.Min;
                    destination.Amount = source.Amount;
                    destination.Modified = source.Modified;
                }
                catch (Exception ex)
                {
                    // Unlike the entity direction, this direction logs the error and returns the
                    // partly filled destination instead of rethrowing.
                    Log.Error(ex, "");
                }

                return Task.FromResult(destination);
            }
            public Task<List<PrdAnbarRelation>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarRelationBusiness> source, List<PrdAnbarRelation> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Both list overloads hand the work to MapperUtilities, passing this mapper so
                // that each element goes through the matching single-item MapAsync.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<PrdAnbarRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarRelation> source, List<PrdAnbarRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
