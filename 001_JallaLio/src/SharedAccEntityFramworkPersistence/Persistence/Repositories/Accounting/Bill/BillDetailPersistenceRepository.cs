/*
 * Converts bill detail rows between the database entity and the business object, and gives the
 * repository base class one mapper for both directions through MapFromDatabase and MapToDatabase.
 * The repository adds no queries of its own; it only supplies the mapping and a guarded Dispose.
 * Both directions copy the order, master and placement GUIDs, and only the business direction also
 * stamps the caller's context GUID.
 */
using JallaLio;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Bill;
using EntityCache.Core.Repository.Accounting.Bill;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;
using System;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Bill
{
    internal class BillDetailPersistenceRepository : PersistenceMasterRepository<BillDetailBusiness, BillDetail>, IBillDetailRepository
    {
        private bool _isDisposed;
        /// <summary>
        /// A single mapper instance serves both directions; Dispose sets it to null, so both
        /// mapping properties return null afterwards.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<BillDetail, BillDetailBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<BillDetailBusiness, BillDetail> MapToDatabase => Mapper;

        public BillDetailPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// The flag turns repeat calls into no-ops; it is set before base.Dispose runs, so if the
        /// base throws, the error is logged and swallowed and a later call does not retry it.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex) { ex.StartLog(); }
        }

        private class mapper : IItemAsyncMapper<BillDetailBusiness, BillDetail>, IItemAsyncMapper<BillDetail, BillDetailBusiness>
        {
            /// <summary>
            /// A null source yields a null result; a supplied destination is filled in place,
            /// otherwise a new entity is created. Only the three GUID fields are copied, and if a
            /// copy throws, the exception is logged and the partly filled destination is still
            /// returned.
            /// </summary>
            public System.Threading.Tasks.Task<BillDetail> MapAsync(string contextGuid, BillDetailBusiness source, BillDetail destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return System.Threading.Tasks.Task.FromResult(destination);
                    }

                    if (destination is null)
                        destination = new BillDetail();

                    destination.OrderGuid = source.OrderGuid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.PlacementGuid = source.PlacementGuid;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                }

                return System.Threading.Tasks.Task.FromResult(destination);
            }

            public System.Threading.Tasks.Task<BillDetailBusiness> MapAsync(string contextGuid, BillDetail source, BillDetailBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return System.Threading.Tasks.Task.FromResult(destination);
                    }

                    if (destination is null)
                        destination = new BillDetailBusiness(contextGuid);

                    // Written even on a supplied destination, so a reused object carries the
                    // context passed to this call rather than an earlier one.
                    destination.ContextGuid = contextGuid;
                    destination.OrderGuid = source.OrderGuid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.PlacementGuid = source.PlacementGuid;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                }

                return System.Threading.Tasks.Task.FromResult(destination);
            }

            public System.Threading.Tasks.Task<System.Collections.Generic.List<BillDetail>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<BillDetailBusiness> source, System.Collections.Generic.List<BillDetail> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Delegates to MapperUtilities with this instance as the item mapper, together
                // with the target list and transaction name.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public System.Threading.Tasks.Task<System.Collections.Generic.List<BillDetailBusiness>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<BillDetail> source, System.Collections.Generic.List<BillDetailBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
