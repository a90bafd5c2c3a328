/*
 * Converts bill master records between the database entity and the business object, and gives the
 * repository base class one mapper for both directions through MapFromDatabase and MapToDatabase.
 * Unlike the detail repository, it derives from PersistenceRepository and returns true from its
 * HasStatus and HasModified overrides. The same nine fields, including Guid, Status, Date, the
 * sanad number and status, and Sum, are copied in each direction, and the business side also
 * receives the context GUID. Dispose is guarded so its cleanup runs once.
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
    internal class BillMasterPersistenceRepository : PersistenceRepository<BillMasterBusiness, BillMaster>, IBillMasterRepository
    {
        private bool _isDisposed;
        /// <summary>
        /// Shared by both mapping properties and cleared on Dispose, after which they return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<BillMaster, BillMasterBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<BillMasterBusiness, BillMaster> MapToDatabase => Mapper;

        public override bool HasStatus => true;
        public override bool HasModified => true;

        public BillMasterPersistenceRepository(ContextHolder db) : base(db)
        {

        }

        /// <summary>
        /// The flag makes a second call a no-op; because it is set before base.Dispose, a failure
        /// in the base is logged rather than thrown and is not retried.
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

        private class mapper : IItemAsyncMapper<BillMasterBusiness, BillMaster>, IItemAsyncMapper<BillMaster, BillMasterBusiness>
        {
            /// <summary>
            /// Copies nine fields onto a supplied or newly created entity, and a null source
            /// returns null. Guid is copied too, so the entity keeps the identity of the business
            /// object it came from.
            /// </summary>
            public System.Threading.Tasks.Task<BillMaster> MapAsync(string contextGuid, BillMasterBusiness source, BillMaster destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return System.Threading.Tasks.Task.FromResult(destination);
                    }

                    if (destination is null)
                        destination = new BillMaster();

                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Status = source.Status;
                    destination.Date = source.Date;
                    destination.ReceptionGuid = source.ReceptionGuid;
                    destination.Guid = source.Guid;
                    destination.SanadNumber = source.SanadNumber;
                    destination.SanadSt = source.SanadSt;
                    destination.Sum = source.Sum;

                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed, so callers receive the destination with
                    // whatever fields were set before the failure.
                    ex.StartLog();
                }

                return System.Threading.Tasks.Task.FromResult(destination);
            }

            /// <summary>
            /// Mirrors the entity mapping: the same nine fields and the same null and reuse rules,
            /// plus the context GUID.
            /// </summary>
            public System.Threading.Tasks.Task<BillMasterBusiness> MapAsync(string contextGuid, BillMaster source, BillMasterBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return System.Threading.Tasks.Task.FromResult(destination);
                    }

                    if (destination is null)
                        destination = new BillMasterBusiness(contextGuid);

                    // Set before the copied fields and on reused objects too, so the result
                    // reflects the context passed to this call.
                    destination.ContextGuid = contextGuid;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Status = source.Status;
                    destination.Date = source.Date;
                    destination.ReceptionGuid = source.ReceptionGuid;
                    destination.Guid = source.Guid;
                    destination.SanadNumber = source.SanadNumber;
                    destination.SanadSt = source.SanadSt;
                    destination.Sum = source.Sum;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                }

                return System.Threading.Tasks.Task.FromResult(destination);
            }

            public System.Threading.Tasks.Task<System.Collections.Generic.List<BillMaster>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<BillMasterBusiness> source, System.Collections.Generic.List<BillMaster> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Delegates to MapperUtilities, passing this instance as the item mapper together
                // with the target list and transaction name.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public System.Threading.Tasks.Task<System.Collections.Generic.List<BillMasterBusiness>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<BillMaster> source, System.Collections.Generic.List<BillMasterBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

    }
}
