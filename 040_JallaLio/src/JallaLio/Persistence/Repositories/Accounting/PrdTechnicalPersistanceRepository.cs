/*
 * Product technical records are stored and read here: business objects are mapped to and from
 * database entities, and lists are read filtered by technical type or by product. One nested
 * mapper object handles both mapping directions and backs both MapFromDatabase and MapToDatabase.
 * Each GetAllAsync gets a context from dbContext, builds a query with an optional status filter,
 * returns null when nothing matches, and otherwise maps the loaded rows. The context is disposed
 * at the end only when no transaction name is given. After Dispose, both mapping properties return
 * null.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class PrdTechnicalPersistanceRepository : PersistenceRepository<PrdTechnicalBusiness, PrdTechnical>, IPrdTechnicalRepository
    {
        #region Fields
        /// <summary>
        /// One mapper instance serves both directions; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        #endregion
        #region Constructors
        public PrdTechnicalPersistanceRepository(ContextHolder db) : base(db)
        {
        }
        #endregion
        #region Operational Methods
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Both flags are true because the entity carries Status and Modified, which the mapper
        /// copies in both directions.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Exceptions here are logged and not rethrown, so Dispose never throws to its caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // The flag is set before cleanup, so a second call returns early even if the first
                // one failed partway.
                IsDisposed = true;
                #region Finilize
                Mapper = null;
                #endregion
                base.Dispose();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }
        #endregion
        #region Mapper
        #region Initializers
        public override IItemAsyncMapper<PrdTechnical, PrdTechnicalBusiness> MapFromDatabase => Mapper;
        #endregion
        #region Mappers
        public override IItemAsyncMapper<PrdTechnicalBusiness, PrdTechnical> MapToDatabase => Mapper;
        #region Internal Classes
        /// <summary>
        /// Each mapping direction is a separate MapAsync overload, chosen by the source and
        /// destination types.
        /// </summary>
        class mapper : IItemAsyncMapper<PrdTechnicalBusiness, PrdTechnical>, IItemAsyncMapper<PrdTechnical, PrdTechnicalBusiness>
        {
            #region To Database Entity
            public Task<PrdTechnical> MapAsync(
                string contextGuid, PrdTechnicalBusiness source, PrdTechnical destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives a null result, whether or not a destination was passed
                    // in.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // An existing entity is updated in place, which keeps a tracked row tracked.
                    destination ??= new PrdTechnical();
                    #region Mapping
                    destination.Code = source.Code;
                    destination.Name = source.Name;
                    destination.TechnicalType = source.TechnicalType;
                    destination.ProductGuid = source.ProductGuid;
                    // The key is copied from the business object, so the entity keeps the identity
                    // that the business side assigned.
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    #endregion
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<PrdTechnical>> MapListAsync(string contextGuid,
                IEnumerable<PrdTechnicalBusiness> source, List<PrdTechnical> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Each item is mapped through the MapAsync overload above, because this mapper is
                // passed as the item mapper.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            #endregion
            #region From Database
            public Task<PrdTechnicalBusiness> MapAsync(
                string contextGuid, PrdTechnical source, PrdTechnicalBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new PrdTechnicalBusiness(contextGuid);
                    #region Mapping
                    // This is set again because a destination passed in by the caller may belong
                    // to another context and is rebound to the current one.
                    destination.ContextGuid = contextGuid;
                    destination.Code = source.Code;
                    destination.Name = source.Name;
                    destination.TechnicalType = source.TechnicalType;
                    destination.ProductGuid = source.ProductGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    #endregion
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<PrdTechnicalBusiness>> MapListAsync(string contextGuid,
                IEnumerable<PrdTechnical> source, List<PrdTechnicalBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            #endregion
        }
        #endregion
        #endregion
        #endregion
        #region Data Access
        public async Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(short technicalType, bool? status, CancellationToken token, string tranName)
        {
            var db = await dbContext.GetContextAsync(tranName, 60000);
            // The cast comes before the try block, so a context of another type throws without
            // being logged.
            var context = (Acc_ModelContext)db;
            // The monitor is declared with using, so it is disposed when the method exits,
            // including on an exception.
            using var monitor = new JaegerMonitor();
            try
            {
                var res = context.PrdTechnicals
                    .Where(q => q.TechnicalType == technicalType);
                // A null status returns rows of every status; for example, status false keeps only
                // rows whose Status is false.
                if (status != null)
                {
                    res = res.Where(p => p.Status == status.Value);
                }
                // The query itself is never null. Any runs a separate query before ToListAsync, so
                // a non-empty result costs two round trips. When nothing matches, callers get
                // null, not an empty list.
                if (res == null || !res.Any())
                {
                    return null;
                }
                // The rows are loaded with the cancellation token and then mapped under the
                // repository's ContextGuid, not the transaction name.
                return await MapFromDatabase.MapListAsync(ContextGuid, await res.ToListAsync(token), null, tranName, token);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without being logged, so only real failures reach the
                // log.
                throw;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
            finally
            {
                // Without a transaction name, the context belongs to this call alone and is
                // disposed here. With a name, it is left open.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }
        /// <summary>
        /// This overload works like the one above but filters by product instead of technical type,
        /// with the same null-on-empty and disposal rules.
        /// </summary>
        public async Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(Guid prdGuid, bool? status, CancellationToken token, string tranName)
        {
            var db = await dbContext.GetContextAsync(tranName, 60000);
            var context = (Acc_ModelContext)db;
            using var monitor = new JaegerMonitor();
            try
            {
                // Only the product filter differs from the other overload; the status filter and
                // Any check follow the same steps.
                var res = context.PrdTechnicals
                    .Where(q => q.ProductGuid == prdGuid);
                if (status != null)
                {
                    res = res.Where(p => p.Status == status.Value);
                }
                if (res == null || !res.Any())
                {
                    return null;
                }
                return await MapFromDatabase.MapListAsync(ContextGuid, await res.ToListAsync(token), null, tranName, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    // Disposing happens in finally, so it also runs after a cancellation or a
                    // logged failure.
                    await context.DisposeAsync();
                }
            }
        }
        #endregion
    }
}
