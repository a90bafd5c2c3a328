/*
 * Reads and deletes RasGiriDet detail rows that belong to a master record through MasterGuid,
 * converting between database entities and RasGiriDetBusiness objects. A private nested mapper
 * handles both directions and is exposed as MapFromDatabase and MapToDatabase; synchronous mapping
 * is not supported. GetAllByMasterGuidAsync loads and maps all details for one master.
 * RemoveAllByMasterGuidAsync works only inside a named transaction and reports failures through a
 * ReturnedSaveFuncInfo instead of throwing. Dispose is idempotent and clears the mapper.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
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

namespace JallaLio.Persistence.Repository
{
    internal class RasGiriDetPersistanceRepository : PersistenceRepository<RasGiriDetBusiness, RasGiriDet>, IRasGiriDetRepository
    {
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// A single mapper instance serves both directions. Dispose sets it to null, after which
        /// MapFromDatabase and MapToDatabase also return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<RasGiriDet, RasGiriDetBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<RasGiriDetBusiness, RasGiriDet> MapToDatabase => Mapper;

        /// <summary>
        /// Reading this property always throws, so only the async mappers are usable.
        /// </summary>
        public override IItemMapper<RasGiriDet, RasGiriDetBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();

        public RasGiriDetPersistanceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Returns the mapped details whose MasterGuid matches. With an empty tranName, the context
        /// is private to this call and is disposed in finally.
        /// </summary>
        public async Task<IEnumerable<RasGiriDetBusiness>> GetAllByMasterGuidAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);

            using var monitor = new JaegerMonitor(nameof(GetAllByMasterGuidAsync));
            try
            {
                var rasGiriDetsDb = await context.RasGiriDet?.Where(x => x.MasterGuid == masterGuid)?.ToListAsync(token);
                // Each entity becomes a RasGiriDetBusiness that carries this repository's
                // ContextGuid.
                return await MapFromDatabase.MapListAsync(ContextGuid, rasGiriDetsDb, tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Requires a transaction name and throws ArgumentNullException when it is null or empty.
        /// RemoveRange only marks the loaded rows as deleted in that transaction's change tracker,
        /// so they leave the database when that context is saved. The context is not disposed here.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAllByMasterGuidAsync(Guid masterGuid, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using var monitor = new JaegerMonitor(nameof(RemoveAllByMasterGuidAsync));
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
                // Matching rows are loaded with ToList before removal; when no rows match, nothing
                // is marked.
                context.RasGiriDet?.RemoveRange(context.RasGiriDet.Where(w => w.MasterGuid == masterGuid).ToList());
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            return ret;
        }

        /// <summary>
        /// Guarded by IsDisposed so a repeated call does nothing. Any exception during disposal is
        /// logged and not rethrown.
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
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// Copies fields one by one in both directions. Each list overload delegates to
        /// MapperUtilities.MapListAsync and passes this mapper for the per-item work.
        /// </summary>
        private class mapper : IItemAsyncMapper<RasGiriDetBusiness, RasGiriDet>, IItemAsyncMapper<RasGiriDet, RasGiriDetBusiness>
        {
            public Task<RasGiriDet> MapAsync(string contextGuid, RasGiriDetBusiness source, RasGiriDet destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor(nameof(MapAsync)))
                {
                    try
                    {
                        // A null source maps to a null result and leaves any supplied destination
                        // untouched.
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        // A supplied destination, such as an entity already tracked by a context,
                        // is overwritten in place rather than replaced.
                        if (destination == null)
                        {
                            destination = new RasGiriDet();
                        }

                        destination.Guid = source.Guid;
                        destination.DateM = source.DateM;
                        destination.Price = source.Price;
                        destination.Enheraf = source.Enheraf;
                        destination.Description = source.Description;
                        destination.Modified = source.Modified;
                        destination.MasterGuid = source.MasterGuid;
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                        throw;
                    }

                    return Task.FromResult(destination);
                }
            }

            /// <summary>
            /// Same copy rules as the business-to-entity direction, except that Enheraf is not read
            /// from the entity here.
            /// </summary>
            public Task<RasGiriDetBusiness> MapAsync(string contextGuid, RasGiriDet source, RasGiriDetBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor(nameof(MapAsync)))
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
                            destination = new RasGiriDetBusiness(contextGuid);
                        }

                        // ContextGuid is assigned even when the caller supplied the destination,
                        // so it always reflects the current call.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.DateM = source.DateM;
                        destination.Price = source.Price;
                        destination.Description = source.Description;
                        destination.Modified = source.Modified;
                        destination.MasterGuid = source.MasterGuid;
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                        throw;
                    }

                    return Task.FromResult(destination);
                }
            }

            public Task<List<RasGiriDet>> MapListAsync(string contextGuid, IEnumerable<RasGiriDetBusiness> source, List<RasGiriDet> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            public Task<List<RasGiriDetBusiness>> MapListAsync(string contextGuid, IEnumerable<RasGiriDet> source, List<RasGiriDetBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
