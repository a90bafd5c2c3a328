/*
 * Stores and reads DepEnteghal records in a local SQLite database through the base
 * PersistenceRepository. A private two-way mapper converts between stored entities and
 * DepEnteghalBusiness objects. The lookup by number, next-number generation and the filtered
 * report query the DepEnteghal and DepEnteghalDet tables directly through AsyncConnection. The
 * report joins master and detail rows in memory by MasterGuid. One mapper instance serves both
 * MapFromDatabase and MapToDatabase, and Dispose clears it, so every mapping call has to happen
 * before the repository is disposed.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using EntityCache.Filters;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    /// <summary>
    /// Repository for DepEnteghal master rows. It implements IDepEnteghalRepository on top of the
    /// generic base, which receives the connection and context from the constructor.
    /// </summary>
    internal class DepEnteghalPersistenceRepository : PersistenceRepository<DepEnteghalBusiness, EntityCache.Entities.Accounting.DepEnteghal>, IDepEnteghalRepository
    {
        /// <summary>
        /// Returns true because DepEnteghal rows carry a Status value, which the mapper copies in
        /// both directions and the report filter can match on.
        /// </summary>
        public override bool HasStatus => true;

        private PersistenceMasterRepository<DepEnteghalDetBusiness, EntityCache.Entities.Accounting.DepEnteghalDet> depEnteghalDet;

        /// <summary>
        /// Returns true because the rows carry Modified and ModifiedM, which both mapping
        /// directions copy.
        /// </summary>
        public override bool HasModified => true;

        public DepEnteghalPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {

        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// A second call returns at the IsDisposed check, so the base Dispose runs at most once
        /// from here. Any exception is logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;


                IsDisposed = true;


                // Clearing Mapper makes MapFromDatabase and MapToDatabase return null from here
                // on, so the base can no longer map rows after disposal.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        #region IDepEnteghalRepository

        /// <summary>
        /// Takes the first row whose No matches and maps it with this repository's ContextGuid.
        /// When no row matches, it returns null without calling the mapper. The token reaches only
        /// the mapper, not the query.
        /// </summary>
        public async Task<DepEnteghalBusiness> GetAsync(int no, System.Threading.CancellationToken token, string tranName)
        {
            var row = await AsyncConnection.Table<EntityCache.Entities.Accounting.DepEnteghal>().FirstOrDefaultAsync(x => x.No == no);
            return row == null ? null : await Mapper.MapAsync(ContextGuid, row, null, tranName, token);
        }

        /// <summary>
        /// Hands the lookup by Guid to the base GetAsync overload that takes the transaction name.
        /// </summary>
        public Task<DepEnteghalBusiness> GetFromDbAsync(Guid guid, System.Threading.CancellationToken token, string tranName)
            => GetAsync(guid, tranName);

        /// <summary>
        /// The next transfer number: the highest stored one plus 1 (1 when there is none).
        /// </summary>
        public async Task<int> SelectLastIdGAsync(System.Threading.CancellationToken token, string tranName)
        {
            // Sorts by No descending and reads the top row. With stored numbers 3, 7 and 5,
            // last.No is 7 and the result is 8. With an empty table, last is null, so the sum is 0
            // + 1.
            var last = await AsyncConnection.Table<EntityCache.Entities.Accounting.DepEnteghal>().OrderByDescending(x => x.No).FirstOrDefaultAsync();
            return (last?.No ?? 0) + 1;
        }

        /// <summary>
        /// The number of detail rows of the transfer.
        /// </summary>
        public Task<int> CountQtByMasterGuidAsync(Guid masterGuid, System.Threading.CancellationToken token, string tranName)
            => AsyncConnection.Table<EntityCache.Entities.Accounting.DepEnteghalDet>().Where(x => x.MasterGuid == masterGuid).CountAsync();

        /// <summary>
        /// Builds the report rows. Each filter part that is null, or a filter that is null as a
        /// whole, places no limit on that part. Both date bounds are inclusive.
        /// </summary>
        public async Task<IEnumerable<DepEnteghalReportBusiness>> GetAllAsync(PacketParser.Filters.DepEnteghalFilter filter, System.Threading.CancellationToken token, string tranName)
        {
            // Both tables are read in full and then filtered and joined in memory. The detail list
            // is scanned once per kept master, so the cost grows with masters times details.
            var masters = await AsyncConnection.Table<EntityCache.Entities.Accounting.DepEnteghal>().ToListAsync();
            var dets = await AsyncConnection.Table<EntityCache.Entities.Accounting.DepEnteghalDet>().ToListAsync();
            // Sums come from the detail rows whose MasterGuid equals the master's Guid. For
            // details (quantity 2, price 10) and (quantity 3, price 4), SumQuantity is 5 and
            // SumPrice is 2×10 + 3×4 = 32. A master with no details gets 0 for both.
            return masters
                .Where(q => (filter?.Status == null || q.Status == filter.Status.Value)
                            && (filter?.DateFrom == null || q.DateM >= filter.DateFrom.Value)
                            && (filter?.DateTo == null || q.DateM <= filter.DateTo.Value))
                .Select(q => new DepEnteghalReportBusiness
                {
                    Guid = q.Guid,
                    Date = q.DateM,
                    Number = q.No,
                    Description = q.Description,
                    ReceiverName = q.GirandeName,
                    DriverName = q.RanandehName,
                    SumQuantity = (double)dets.Where(d => d.MasterGuid == q.Guid).Sum(d => d.Quantity),
                    SumPrice = dets.Where(d => d.MasterGuid == q.Guid).Sum(d => d.Price * d.Quantity)
                }).ToList();
        }

        #endregion

        public override IItemAsyncMapper<EntityCache.Entities.Accounting.DepEnteghal, DepEnteghalBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<DepEnteghalBusiness, EntityCache.Entities.Accounting.DepEnteghal> MapToDatabase => Mapper;

        /// <summary>
        /// The single mapper instance that both mapping properties return. Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();


        /// <summary>
        /// Maps DepEnteghal fields one by one in each direction. Each single-item call fills a
        /// caller-supplied destination in place, or creates a new one when none is given.
        /// </summary>
        private class mapper : IItemAsyncMapper<DepEnteghalBusiness, EntityCache.Entities.Accounting.DepEnteghal>, IItemAsyncMapper<EntityCache.Entities.Accounting.DepEnteghal, DepEnteghalBusiness>
        {
            /// <summary>
            /// Business to entity: a null source gives null. If copying throws, the error is logged
            /// and the partly filled destination is still returned.
            /// </summary>
            public async Task<EntityCache.Entities.Accounting.DepEnteghal> MapAsync(string contextGuid, DepEnteghalBusiness source, EntityCache.Entities.Accounting.DepEnteghal destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null) destination = new EntityCache.Entities.Accounting.DepEnteghal();

                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.UserGuid = source.UserGuid;
                    destination.No = source.No;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    // DateSh is copied only in this direction. The entity-to-business mapping
                    // below does not set DateSh on the business object.
                    destination.DateSh = source.DateSh;
                    destination.ModifiedM = source.ModifiedM;
                    destination.MashinNo = source.MashinNo;
                    destination.GirandeName = source.GirandeName;
                    destination.RanandehName = source.RanandehName;

                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }

                return destination;
            }

            /// <summary>
            /// Entity to business: the same null rule and error handling as above. A new business
            /// object is built with contextGuid.
            /// </summary>
            public async Task<DepEnteghalBusiness> MapAsync(string contextGuid, EntityCache.Entities.Accounting.DepEnteghal source, DepEnteghalBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null) destination = new DepEnteghalBusiness(contextGuid);
                    // ContextGuid is written even when the caller passed an existing destination,
                    // so a reused object takes on the context of this call.
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.UserGuid = source.UserGuid;
                    destination.No = source.No;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.ModifiedM = source.ModifiedM;
                    destination.MashinNo = source.MashinNo;
                    destination.GirandeName = source.GirandeName;
                    destination.RanandehName = source.RanandehName;

                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }

                return destination;
            }



            /// <summary>
            /// List mapping is delegated to MapperUtilities with this mapper as the per-item
            /// converter. The token parameter is not passed on.
            /// </summary>
            public Task<List<EntityCache.Entities.Accounting.DepEnteghal>> MapListAsync(string contextGuid,
                IEnumerable<DepEnteghalBusiness> source, List<EntityCache.Entities.Accounting.DepEnteghal> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<DepEnteghalBusiness, EntityCache.Entities.Accounting.DepEnteghal>(source, contextGuid, this, destination, tranName);
            }

            public Task<List<DepEnteghalBusiness>> MapListAsync(string contextGuid,
                IEnumerable<EntityCache.Entities.Accounting.DepEnteghal> source, List<DepEnteghalBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<EntityCache.Entities.Accounting.DepEnteghal, DepEnteghalBusiness>(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
