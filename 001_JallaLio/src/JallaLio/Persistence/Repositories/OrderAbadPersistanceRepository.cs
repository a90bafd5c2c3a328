/*
 * Loads, saves and removes an OrderAbad header row together with its AbadDet detail rows, using an
 * Entity Framework context taken from the shared ContextHolder by transaction name. Header work
 * goes through the nested mapper, which copies fields between the database entity and the business
 * object. Detail work is handed to a companion AbadDetPersistanceRepository built on the same
 * holder, so both share transaction names. Reads may run without a transaction and then dispose
 * their own context. Saves and removals need a transaction name and leave committing to the
 * caller.
 */
using EntityCache.Business.OrderDepot;
using EntityCache.Core.Repository;
using JallaLio.Entities;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class OrderAbadPersistanceRepository : PersistenceRepository<OrderAbadBusiness, OrderAbad>, IOrderAbadRepository
    {
        /// <summary>
        /// Detail repository sharing this repository's ContextHolder; GetAsync, SaveAsync and
        /// RemoveAsync all pass their transaction name to it.
        /// </summary>
        AbadDetPersistanceRepository _detRepo;
        public override bool HasStatus => true;

        public override bool HasModified => true;

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Both directions return the same nested mapper instance, which implements both
        /// interfaces; after Dispose clears Mapper, both return null.
        /// </summary>
        public override IItemAsyncMapper<OrderAbad, OrderAbadBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }
        public override IItemAsyncMapper<OrderAbadBusiness, OrderAbad> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }
        mapper Mapper { get; set; } = new mapper();

        public OrderAbadPersistanceRepository(ContextHolder db) : base(db)
        {
            _detRepo = new AbadDetPersistanceRepository(db);
        }

        /// <summary>
        /// Finds the header by DetailGuid and OrderType, maps it, then attaches mapped detail rows
        /// whose MasterGuid equals the header's Guid. Returns null when no header matches.
        /// </summary>
        public async Task<OrderAbadBusiness> GetAsync(Guid DetailGuid, Document OrderType, CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                var dbcontext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    // The enum values are compared as ints on both sides, so only their numeric
                    // values need to agree.
                    var obj = await (dbcontext as Acc_ModelContext).OrderAbads.FirstOrDefaultAsync(p => p.DetailGuid == DetailGuid && (int)p.OrderType == (int)OrderType, token).ConfigureAwait(continueOnCapturedContext: false);
                    if (obj == null)
                    {
                        return null;
                    }
                    // The mapper copies only header fields; detail rows are loaded and added
                    // separately below.
                    OrderAbadBusiness mappedItem = await this.MapFromDatabase.MapAsync(this.ContextGuid, obj, null, tranName, token).ConfigureAwait(continueOnCapturedContext: false);
                    var details = (dbcontext as Acc_ModelContext).AbadDets.Where((AbadDet q) => q.MasterGuid == obj.Guid);
                    // On this query, Any() runs its own existence query, and MapListAsync then
                    // reads the rows again. With no detail rows, the business object's detail list
                    // is left untouched.
                    if (details != null && details.Any() && _detRepo != null)
                    {
                        var mappedDetails = await _detRepo.MapFromDatabase.MapListAsync(this.ContextGuid, details, null, tranName, token).ConfigureAwait(continueOnCapturedContext: false);
                        mappedItem.AddRangeToDetList(mappedDetails);
                    }
                    return mappedItem;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception EX)
                {
                    // These two messages are treated as cancellation, so callers see one
                    // OperationCanceledException whether the token fired or the connection closed
                    // underneath the query.
                    if (EX.Message.Contains("Operation cancelled by user.") || EX.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(EX);
                    throw;
                }
                finally
                {
                    // With no transaction name, this method owns the context it obtained and must
                    // dispose it. With a name, the context belongs to the transaction and stays
                    // open for later calls.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await (dbcontext as Acc_ModelContext).DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }
        /// <summary>
        /// Removes the header whose RefrencedGuid matches, which is a different key from the
        /// DetailGuid and OrderType pair used by GetAsync. Its detail rows are removed first.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid OrderGuid, CancellationToken token, string tranName)
        {
            // The removal is only staged in the transaction's context, so a transaction name is
            // required.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var dbcontext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;

                    var obj = await dbcontext.OrderAbads.FirstOrDefaultAsync(w => w.RefrencedGuid == OrderGuid, token).ConfigureAwait(false);
                    if (obj == null)
                    {
                        // With no matching header, the result comes back empty and nothing is
                        // removed.
                        return ret;
                    }
                    ret.AddReturnedValue(await _detRepo.RemoveAsync(obj.Guid, token, tranName).ConfigureAwait(continueOnCapturedContext: false));
                    // Remove only marks the entity as deleted in the context; nothing here saves
                    // changes.
                    dbcontext.OrderAbads.Remove(obj);
                }
                catch (Exception EX)
                {
                    WebErrorLog.Instance.StartLog(EX);
                    ret.AddReturnedValue(EX, "");
                }
                return ret;
            }

        }
        /// <summary>
        /// Maps the business object to an entity, adds or updates it by Guid, then saves its
        /// ListAbad rows under item.Guid as master.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(OrderAbadBusiness item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using (var monitor = new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfo();
                try
                {
                    var dbcontext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;

                    var databaseMapItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);

                    res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(databaseMapItem, databaseMapItem.Guid).ConfigureAwait(continueOnCapturedContext: false));

                    // When the header write reports an error, the method returns before any detail
                    // rows are written.
                    if (res.HasError)
                    {
                        return res;
                    }
                    // A null ListAbad is passed as null.
                    res.AddReturnedValue(await _detRepo.SaveAsync(item.ListAbad?.ToList(), item.Guid, token, tranName).ConfigureAwait(continueOnCapturedContext: false));
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception EX)
                {
                    WebErrorLog.Instance.StartLog(EX);
                    res.AddReturnedValue(EX, "");
                    throw;
                }
                return res;
            }
        }

        /// <summary>
        /// Can be called repeatedly; only the first call clears the mapper and calls the base
        /// Dispose. Failures are logged, not thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception EX)
            {
                WebErrorLog.Instance.StartLog(EX);
            }
        }
        /// <summary>
        /// Maps in both directions with the same six fields: OrderType, DetailGuid, RefrencedGuid,
        /// ShapeInfo, Guid and Modified. Each map finishes synchronously and returns a completed
        /// task.
        /// </summary>
        class mapper : IItemAsyncMapper<OrderAbadBusiness, OrderAbad>, IItemAsyncMapper<OrderAbad, OrderAbadBusiness>
        {
            public Task<OrderAbad> MapAsync(string contextGuid, OrderAbadBusiness source, OrderAbad destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives a null result, even when a destination object was passed
                    // in.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A supplied destination is filled in place; otherwise a new entity is
                    // created.
                    if (destination is null)
                    {
                        destination = new OrderAbad();
                    }
                    destination.OrderType = source.OrderType;
                    destination.DetailGuid = source.DetailGuid;
                    destination.RefrencedGuid = source.RefrencedGuid;
                    destination.ShapeInfo = source.ShapeInfo;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    return Task.FromResult(destination);

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception EX)
                {
                    if (EX.Message.Contains("Operation cancelled by user.") || EX.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(EX);
                    throw;
                }
            }
            public Task<OrderAbadBusiness> MapAsync(string contextGuid, OrderAbad source, OrderAbadBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source is null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination is null)
                        {
                            // The business object also takes the context guid through its
                            // constructor. The next line assigns it again, so a supplied
                            // destination gets it too.
                            destination = new OrderAbadBusiness(contextGuid);
                        }
                        destination.ContextGuid = contextGuid;
                        destination.OrderType = source.OrderType;
                        destination.DetailGuid = source.DetailGuid;
                        destination.RefrencedGuid = source.RefrencedGuid;
                        destination.ShapeInfo = source.ShapeInfo;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        return Task.FromResult(destination);

                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception EX)
                    {
                        if (EX.Message.Contains("Operation cancelled by user.") || EX.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }

                        WebErrorLog.Instance.StartLog(EX);
                        throw;
                    }
                }
            }
            /// <summary>
            /// Hands each element back to this mapper through MapperUtilities; the cancellation
            /// token is not passed along.
            /// </summary>
            public Task<List<OrderAbad>> MapListAsync(string contextGuid, IEnumerable<OrderAbadBusiness> source, List<OrderAbad> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<OrderAbadBusiness, OrderAbad>(source, contextGuid, this, destination, tranName);
            }

            public Task<List<OrderAbadBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderAbad> source, List<OrderAbadBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<OrderAbad, OrderAbadBusiness>(source, contextGuid, this, destination, tranName);
            }
        }

    }

}
