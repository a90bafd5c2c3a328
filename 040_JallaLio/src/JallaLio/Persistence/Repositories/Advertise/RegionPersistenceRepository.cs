/*
 * Reads, removes and converts region records for the advertise store. GetAllAsync filters the
 * Regions set by city, advertise type and optional status, then turns the entities into business
 * objects through the nested mapper. RemoveByTypeAsync works only inside a named transaction. It
 * marks matching regions for deletion on that transaction's context and reports errors in its
 * returned result instead of throwing. A context obtained without a transaction name is disposed
 * by the method that obtained it.
 */
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Advertise
{
    internal class RegionPersistenceRepository :
        PersistenceRepository<RegionBusiness, JallaLio.Entities.Advertise.Region>,
        IRegionRepository
    {
        private mapper Mapper { get; set; } = new mapper();
        public RegionPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// Returns regions for one city and one advertise type. A null status returns both status
        /// values, while true or false narrows the result to that value.
        /// </summary>
        public async Task<IEnumerable<RegionBusiness>> GetAllAsync(Guid cityGuid, AdvertiseType type, bool? status, string tranName)
        {
            Adv_ModelContext context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 1000 * 60, "GetAllAsync",
                "SharedAccAdvertiseSqlServerPersistence/Advertise/RegionPersistenceRepository.cs");
            using JaegerMonitor j = new JaegerMonitor(nameof(GetAllAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/RegionPersistenceRepository.cs", (1000 * 60));
            try
            {
                try
                {
                    // The query stays deferred; adding the status filter only extends it, and
                    // nothing runs until the mapper enumerates it.
                    var q = context.Regions
                                ?.Where(q => q.CityGuid == cityGuid && q.Type == type);
                    if (status is not null)
                    {
                        q = q?.Where(q => q.Status == status);
                    }

                    // The mapping is awaited inside the try, so the query has been read before the
                    // finally block may dispose the context.
                    return await MapFromDatabase.MapListAsync(ContextGuid, q);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally
                {
                    // The context is disposed only when no transaction name was given; otherwise
                    // it stays open for the transaction.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync(parentMemberName: "GetAllAsync", sourceFilePath:
                            "SharedAccAdvertiseSqlServerPersistence/Advertise/RegionPersistenceRepository.cs");
                    }
                }
            }catch
            {
                throw;
            }
        }

        /// <summary>
        /// Throws ArgumentNullException when no transaction name is given, before any context is
        /// obtained. The removals are only marked on the transaction's context and nothing is saved
        /// or disposed here, so they take effect when that transaction saves its changes.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveByTypeAsync(AdvertiseType type, short tryCount, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using JaegerMonitor j = new JaegerMonitor(nameof(RemoveByTypeAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/RegionPersistenceRepository.cs", (1000 * 60));

            ReturnedSaveFuncInfo ret = new();
            try
            {
                Adv_ModelContext context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 1000 * 60, "RemoveByTypeAsync",
                                        "SharedAccAdvertiseSqlServerPersistence/Advertise/RegionPersistenceRepository.cs");

                // Matching regions are loaded as entity instances first, because RemoveRange marks
                // instances. When none match, nothing is marked.
                var sh = context.Regions
                    ?.Where(p => p.Type == type)
                    .ToList();
                if (sh.Any())
                {
                    context.Regions.RemoveRange(sh);
                }
            }
            catch (Exception e)
            {
                // Failures are logged and recorded in ret instead of being thrown, so callers must
                // inspect the returned info.
                Log.Error(e, "");
                ret.AddReturnedValue(e, "", "RemoveByTypeAsync",
                    "SharedAccAdvertiseSqlServerPersistence/Advertise/RegionPersistenceRepository.cs");
            }

            return ret;
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The first call clears the dbContext and Mapper references before the base cleanup, and
        /// IsDisposed makes later calls return early.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                dbContext = null;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public override IItemAsyncMapper<JallaLio.Entities.Advertise.Region, RegionBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<RegionBusiness, JallaLio.Entities.Advertise.Region> MapToDatabase => Mapper;
        public override IItemMapper<JallaLio.Entities.Advertise.Region, RegionBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();

        /// <summary>
        /// Copies region fields, including CityGuid and Type, between the entity and the business
        /// object in memory, using completed tasks.
        /// </summary>
        private class mapper : IItemAsyncMapper<RegionBusiness, JallaLio.Entities.Advertise.Region>, IItemAsyncMapper<JallaLio.Entities.Advertise.Region, RegionBusiness>
        {
            public Task<JallaLio.Entities.Advertise.Region> MapAsync(string contextGuid, RegionBusiness source, JallaLio.Entities.Advertise.Region destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {

                    // A null source gives a null result; otherwise a passed destination is updated
                    // in place or a new one is created.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        destination = new JallaLio.Entities.Advertise.Region();
                    }

                    // Status is copied in both directions, since the repository reports
                    // that it has status.
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.CityGuid = source.CityGuid;
                    destination.Name = source.Name;
                    destination.Type = source.Type;

                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);

            }

            public Task<RegionBusiness> MapAsync(
                string contextGuid,
                JallaLio.Entities.Advertise.Region source, RegionBusiness destination = null,
                string tranName = "",
                CancellationToken token = default)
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
                        destination = new RegionBusiness(contextGuid);
                    }
                    // ContextGuid is stamped on every result, including a passed-in destination.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.CityGuid = source.CityGuid;
                    destination.Name = source.Name;
                    destination.Type = source.Type;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<JallaLio.Entities.Advertise.Region>> MapListAsync(
                string contextGuid, IEnumerable<RegionBusiness> source, List<JallaLio.Entities.Advertise.Region> destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                // Both list conversions hand the source to the shared helper, together with this
                // mapper and the optional destination list.
                return MapperUtilities.MapListAsync<RegionBusiness,
                    JallaLio.Entities.Advertise.Region>(source, contextGuid, this, destination,
                    tranName, 20);
            }

            public Task<List<RegionBusiness>> MapListAsync(
                string contextGuid, IEnumerable<JallaLio.Entities.Advertise.Region> source, List<RegionBusiness> destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<JallaLio.Entities.Advertise.Region,
                    RegionBusiness>(source, contextGuid, this, destination, tranName, 20);
            }
        };
    }
}
