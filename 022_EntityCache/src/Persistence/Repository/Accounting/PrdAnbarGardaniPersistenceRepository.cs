/*
 * Maps PrdAnbarGardani rows to and from their business objects and hands that mapper to the
 * PersistenceRepository base, which receives the SQLite connection and context. The class is
 * partial; here the constructor also builds a PrdAnbarGardaniDetPersistenceRepository on the same
 * connection and context. HasStatus and HasModified are reported as true to the base. Both mapper
 * directions copy field by field and pass number and sanad values through the business object's
 * methods. Any error is logged, and whatever has been filled so far is returned.
 */
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Filters;
using EntityCache.Business.Accounting;
using EntityCache.Entities.Accounting;
using SQLite;
using PacketParser.Entities;

namespace EntityCache.Persistence.Repository.Accounting
{
    internal partial class PrdAnbarGardaniPersistenceRepository : PersistenceRepository<PrdAnbarGardaniBusiness, PrdAnbarGardani>, IPrdAnbarGardaniRepository
    {
        /// <summary>
        /// Shares this repository's connection and context.
        /// </summary>
        private PrdAnbarGardaniDetPersistenceRepository prdAnbarGardaniDet;
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }
        /// <summary>
        /// Dispose sets this to null, after which MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private PrdAnbarGardaniPersistenceMapper Mapper { get; set; } = new PrdAnbarGardaniPersistenceMapper();

        public PrdAnbarGardaniPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            prdAnbarGardaniDet = new PrdAnbarGardaniDetPersistenceRepository(asyncConnection, context);

        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// IsDisposed is set before base.Dispose, so repeated calls return at once; exceptions are
        /// logged, not thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Dispose");
            }
        }

        public override IItemAsyncMapper<PrdAnbarGardani, PrdAnbarGardaniBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PrdAnbarGardaniBusiness, PrdAnbarGardani> MapToDatabase => Mapper;
        class PrdAnbarGardaniPersistenceMapper :
            IItemAsyncMapper<PrdAnbarGardaniBusiness, PrdAnbarGardani>
            ,
            IItemAsyncMapper<PrdAnbarGardani, PrdAnbarGardaniBusiness>
        {
            /// <summary>
            /// A null source gives null; otherwise a passed-in destination is overwritten, or a new
            /// row is created.
            /// </summary>
            public async System.Threading.Tasks.Task<PrdAnbarGardani> MapAsync(string contextGuid, PrdAnbarGardaniBusiness source, PrdAnbarGardani destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return null;
                    }
                    if (destination == null)
                        destination = new PrdAnbarGardani();

                    // The Guid is copied, so the row keeps the business object's identity.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    destination.DateSh = source.DateSh;
                    destination.DateSabt = source.DateSabt;

                    // Number and SanadNo are read through methods, and the sanad number is the one
                    // awaited step in this mapping.
                    destination.Number = source.GetNumber();
                    destination.SanadNo = await source.GetSanadNumberAsync();
                    destination.SanadSt = source.SanadSt;

                    destination.KasrDebitTafsilGuid = source.KasrDebitTafsilGuid;
                    destination.KasrDebitMoeinGuid = source.KasrDebitMoeinGuid;
                    destination.KasrCreditTafsilGuid = source.KasrCreditTafsilGuid;
                    destination.KasrCreditMoeinGuid = source.KasrCreditMoeinGuid;
                    destination.EzafeDebitTafsilGuid = source.EzafeDebitTafsilGuid;
                    destination.EzafeCreditTafsilGuid = source.EzafeCreditTafsilGuid;
                    destination.EzafeDebitMoeinGuid = source.EzafeDebitMoeinGuid;
                    destination.EzafeCreditMoeinGuid = source.EzafeCreditMoeinGuid;

                    // KasrSum, EzafeSum and DateSh are written to the row here, but the other
                    // MapAsync does not read them back into the business object.
                    destination.KasrSum = source.KasrSum;
                    destination.EzafeSum = source.EzafeSum;
                    destination.UserGuid = source.UserGuid;
                    destination.Description = source.Description;
                    destination.Type = source.Type;
                    destination.StatusId = source.StatusId;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;


                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "", "MapAsync");
                }
                // If a copy step throws, the destination is returned with only the fields set
                // before the failure.
                return destination;
            }

            /// <summary>
            /// Builds the business object from a row; a null row gives null.
            /// </summary>
            public async System.Threading.Tasks.Task<PrdAnbarGardaniBusiness> MapAsync(string contextGuid, PrdAnbarGardani source, PrdAnbarGardaniBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return null;
                    }
                    if (destination == null)
                        destination = new PrdAnbarGardaniBusiness(contextGuid);
                    // Set even on a passed-in destination, so a reused object takes the caller's
                    // context.
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    destination.DateSabt = source.DateSabt;
                    // SetNumber and SetSanadNumber are the counterparts of GetNumber and
                    // GetSanadNumberAsync used when writing.
                    destination.SetNumber(source.Number);
                    destination.SetSanadNumber(source.SanadNo);
                    destination.SanadSt = source.SanadSt;

                    destination.KasrDebitTafsilGuid = source.KasrDebitTafsilGuid;
                    destination.KasrDebitMoeinGuid = source.KasrDebitMoeinGuid;
                    destination.KasrCreditTafsilGuid = source.KasrCreditTafsilGuid;
                    destination.KasrCreditMoeinGuid = source.KasrCreditMoeinGuid;
                    destination.EzafeDebitTafsilGuid = source.EzafeDebitTafsilGuid;
                    destination.EzafeCreditTafsilGuid = source.EzafeCreditTafsilGuid;
                    destination.EzafeDebitMoeinGuid = source.EzafeDebitMoeinGuid;
                    destination.EzafeCreditMoeinGuid = source.EzafeCreditMoeinGuid;

                    destination.UserGuid = source.UserGuid;
                    destination.Description = source.Description;
                    destination.Type = source.Type;
                    destination.StatusId = source.StatusId;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "", "MapAsync");
                }
                return destination;
            }

            public System.Threading.Tasks.Task<List<PrdAnbarGardani>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarGardaniBusiness> source, List<PrdAnbarGardani> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Both list forms hand each item to the matching single-item MapAsync through
                // MapperUtilities.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
            }

            public System.Threading.Tasks.Task<List<PrdAnbarGardaniBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarGardani> source, List<PrdAnbarGardaniBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
            }
        }
    }
}
