/*
 * Stores and reads product technical records through an Entity Framework Core context, using a
 * private mapper that converts between the business object and the database entity in both
 * directions. Each public method gets a context from the holder by transaction name. The read and
 * remove methods treat a null or empty name as owning that context and dispose it when they
 * finish; with a name, the context belongs to the caller's transaction. Reads look up by the key
 * of guid and technical type, or filter by type or by product, optionally also by status. Saving
 * upserts on product guid and technical type, and read-path errors whose message signals user
 * cancellation or a closed connection become OperationCanceledException.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using static PacketParser.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
namespace JallaLio.Persistence.Repositories.Accounting
{
    public class PrdTechnicalPersistanceRepository:
        PersistenceRepository<PrdTechnicalBusiness, PrdTechnical>,
        IPrdTechnicalRepository
    {

        /// <summary>
        /// Set by Dispose before anything else is released, so a second call returns at once.
        /// </summary>
        public bool IsDisposed { get; private set; } 
        /// <summary>
        /// One instance serves both mapping directions because the class implements both mapper
        /// interfaces; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// Both flags report true, and the mapper copies the Status and Modified fields that they
        /// refer to.
        /// </summary>
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }
        /// <summary>
        /// Returns the same mapper object as MapToDatabase, seen through the entity-to-business
        /// interface; after Dispose this is null.
        /// </summary>
        public override IItemAsyncMapper<PrdTechnical, PrdTechnicalBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }
        public override IItemAsyncMapper<PrdTechnicalBusiness, PrdTechnical> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }
        public PrdTechnicalPersistanceRepository(ContextHolder db) : base(db) 
        { 
        }
        /// <summary>
        /// Failures while disposing are logged and swallowed, so Dispose does not throw.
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
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }
        /// <summary>
        /// A transaction name is required, so a save always runs inside the caller's transaction
        /// and this method never disposes or saves the context itself.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(PrdTechnicalBusiness item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // The item is mapped before its Guid is checked, so an empty Guid still fails
                    // after mapping and before any database call.
                    var enitem = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);
                    if (item.Guid == Guid.Empty)
                        throw new Exception($"Guid is empty. item type:{item.GetType()}");
                    // Inserts or updates the row matched by product guid and technical type, and
                    // records the outcome in the returned info.
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(enitem, enitem.ProductGuid, enitem.TechnicalType).ConfigureAwait(false));
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    ret.AddReturnedValue(e);
                    // The exception is logged and added to the result, and then rethrown, so the
                    // caller gets the exception instead of the result.
                    throw;
                }
                return ret;
            }
        }
        /// <summary>
        /// Returns null when no row matches the key. When tranName is empty, the context is created
        /// here and disposed in finally.
        /// </summary>
        public async Task<PrdTechnicalBusiness> GetAsync(Guid guid, short technicalType, CancellationToken token, string tranName)
        {
            var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)dbcontext;
            try
            {
                // FindAsync takes key values in the order of the entity's composite key, guid then
                // technical type, and checks tracked entities before it queries the database.
                var dbitem = await context.PrdTechnicals.FindAsync(guid, technicalType).ConfigureAwait(false);
                if (dbitem == null)
                    return null;
                return await MapFromDatabase.MapAsync(ContextGuid, dbitem, tranName: tranName, token: token).ConfigureAwait(false);
            }
            catch (ThreadAbortException) { throw; }
            catch (OperationCanceledException) { throw; }
            catch (Exception e)
            {
                // Driver errors are recognised only by message text, so a cancelled command or a
                // closed connection reaches callers as an ordinary cancellation.
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                // Disposes the context only when this call owns it; a context shared by a
                // transaction stays open for the caller.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Returns null, not an empty list, when no row matches, so callers must check for null.
        /// </summary>
        public async Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(short technicalType, bool? status, CancellationToken token, string tranName)
        {
            var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)dbcontext;
            using (var monitor=new JaegerMonitor())
            {
                try
                {
                    // Status is filtered only when a value is given, so a null status returns both
                    // active and inactive rows.
                    IQueryable<PrdTechnical> tmp = context.PrdTechnicals.Where(q =>  q.TechnicalType == technicalType);
                    if (status.HasValue)
                        tmp = tmp.Where(p => p.Status == status.Value);
                    // Any() runs its own query before the rows are loaded.
                    if (tmp == null || !tmp.Any())
                        return null;
                    // The rows are loaded into memory and grouped by Name, keeping the first row
                    // of each group. For example, rows named A, A and B give two results. With no
                    // ordering, which duplicate survives depends on the order the database
                    // returns.
                    var dbitems = tmp
                        ?.ToList()
                        ?.GroupBy(q => q.Name)
                        ?.Select(s => s.First());
                    return await MapFromDatabase.MapListAsync(ContextGuid, dbitems, tranName: tranName, token: token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                         e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Unlike the overload by type, rows with the same name are not collapsed, and the load
        /// honours the cancellation token.
        /// </summary>
        public async Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(Guid prdGuid, bool? status, CancellationToken token, string tranName)
        {
            var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)dbcontext;
            using (var monitor=new JaegerMonitor())
            {
                try
                {
                    IQueryable<PrdTechnical> tmp = context.PrdTechnicals.Where(q => q.ProductGuid == prdGuid);
                    if (status.HasValue)
                        tmp = tmp.Where(p => p.Status == status.Value);
                    // Returns null when the product has no matching rows.
                    if (tmp == null || !tmp.Any())
                        return null;
                    var dbitems = await tmp.ToListAsync(token).ConfigureAwait(false);
                    return await MapFromDatabase.MapListAsync(ContextGuid, dbitems, tranName: tranName, token: token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                         e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Errors are not thrown here: even the empty-guid check below ends up in the catch block
        /// and is returned inside the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveByProductGuidAsync(Guid prdGuid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            // Declared outside try so that finally can tell whether a context was ever obtained.
            Acc_ModelContext context = null;
            try
            {
                if (prdGuid == Guid.Empty)
                    throw new ArgumentException("ProductGuid is Empty");
                var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                context = (Acc_ModelContext)dbcontext;
                var dbitems = await context.PrdTechnicals.Where(q => q.ProductGuid==prdGuid).ToListAsync(token).ConfigureAwait(false);
                // Returns the empty result when there is nothing to remove.
                if (dbitems == null || !dbitems.Any())
                    return res;
                // Marks the entities as deleted on the context; with a transaction name the rows
                // stay until the owner of the transaction saves, otherwise they are saved here. Errors
                // are logged and returned in the result rather than thrown, unlike SaveAsync.
                context.PrdTechnicals.RemoveRange(dbitems);
                if (string.IsNullOrEmpty(tranName))
                    await context.SaveChangesAsync(token).ConfigureAwait(false);
            }catch(Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                // The null check covers a failure before the context was obtained, such as an
                // empty product guid.
                if (string.IsNullOrEmpty(tranName) && context != null)
                    await context.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }
        /// <summary>
        /// Stateless two-way copier of the seven persisted fields; both directions copy the same
        /// fields in the same order.
        /// </summary>
        private class mapper : IItemAsyncMapper<PrdTechnicalBusiness, PrdTechnical>,
            IItemAsyncMapper<PrdTechnical, PrdTechnicalBusiness>
        {
            /// <summary>
            /// Status is copied in both directions along with the other fields.
            /// </summary>
            public Task<PrdTechnical> MapAsync(string contextGuid, PrdTechnicalBusiness source, PrdTechnical destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives a null result instead of an empty entity.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A supplied destination is reused and overwritten field by field, which lets
                    // a caller update an existing tracked entity.
                    if (destination == null)
                        destination = new PrdTechnical();
                    destination.Code = source.Code;
                    destination.Status = source.Status;
                    destination.Name = source.Name;
                    destination.TechnicalType = source.TechnicalType;
                    destination.ProductGuid = source.ProductGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }
            public Task<PrdTechnicalBusiness> MapAsync(string contextGuid, PrdTechnical source, PrdTechnicalBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // Same null handling as the other direction.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new PrdTechnicalBusiness(contextGuid);
                    destination.Code = source.Code;
                    destination.Status = source.Status;
                    destination.Name = source.Name;
                    destination.TechnicalType = source.TechnicalType;
                    destination.ProductGuid = source.ProductGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }
            public Task<List<PrdTechnical>> MapListAsync(string contextGuid, IEnumerable<PrdTechnicalBusiness> source, List<PrdTechnical> destination = null, string tranName = "", CancellationToken token = default)
            {
                // List mapping is delegated to MapperUtilities, which is given this mapper so each
                // element goes through the single-item MapAsync above.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<PrdTechnicalBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdTechnical> source, List<PrdTechnicalBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Same delegation for the entity-to-business direction, used by both GetAllAsync
                // overloads.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
