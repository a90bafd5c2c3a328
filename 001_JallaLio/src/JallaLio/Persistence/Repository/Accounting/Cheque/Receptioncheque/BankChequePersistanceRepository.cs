/*
 * Converts bank cheque records between the stored BankCheque entity and the BankChequeBusiness
 * object, and plugs that conversion into the generic persistence repository. One private mapper
 * instance serves both directions: the base repository reaches it through MapFromDatabase and
 * MapToDatabase, and Dispose drops it. Fields are copied one by one, and the business side also
 * receives the caller's context guid, so objects read here stay tied to that context.
 */
using JallaLio.Entities.Accounting.Cheque.Receptioncheque;
using EntityCache.Business.Accounting.Cheque.Receptioncheque;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repository.Accounting.Cheque.Receptioncheque
{


    internal class BankChequePersistanceRepository : PersistenceRepository<BankChequeBusiness, BankCheque>, EntityCache.Core.Repository.Accounting.Cheque.Receptioncheque.IBankChequeRepository
    {
        /// <summary>
        /// Shared by both mapping properties. Dispose sets it to null, after which both properties
        /// return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        internal BankChequePersistanceRepository(string connection, ContextHolder db) : base(db)
        {

        }

        public bool IsDisposed { get; private set; }

        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// IsDisposed makes a second call return at once, so base.Dispose runs at most once. Any
        /// exception during teardown is logged rather than rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // The flag is set before the teardown steps, so if base.Dispose throws, a later
                // call still returns early instead of retrying.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public override IItemAsyncMapper<BankCheque, BankChequeBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<BankChequeBusiness, BankCheque> MapToDatabase => Mapper;

        /// <summary>
        /// No synchronous read mapper is supplied, so this property yields null.
        /// </summary>
        public override IItemMapper<BankCheque, BankChequeBusiness> MapFromDatabaseNoneAsync => null;

        /// <summary>
        /// Stateless field-by-field copier that implements both directions, so a single object can
        /// act as both reader and writer for the repository.
        /// </summary>
        private class mapper : IItemAsyncMapper<BankChequeBusiness, BankCheque>, IItemAsyncMapper<BankCheque, BankChequeBusiness>
        {
            /// <summary>
            /// Business-to-entity direction. A null source gives null, and a null destination gets
            /// a fresh BankCheque; otherwise the given entity is overwritten in place. If an
            /// assignment throws, the error is logged and the destination is returned with only the
            /// fields copied so far.
            /// </summary>
            public async Task<BankCheque> MapAsync(string contextGuid, BankChequeBusiness source, BankCheque destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor(nameof(MapAsync));
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        destination = new BankCheque();
                    }
                    destination.GuidCheque = source.GuidCheque;
                    destination.GuidBank = source.GuidBank;
                    destination.DateM = source.DateM;
                    destination.UserGuid = source.UserGuid;
                    destination.SanadNO = source.SanadNO;
                    destination.SanadSt = source.SanadSt;
                    destination.Guid = source.Guid;
                    destination.DateSabt = source.DateSabt;
                    destination.Avale2re_Transfer = source.Avale2re_Transfer;
                    destination.Modified = source.Modified;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// Entity-to-business direction, with the same null rules as the other direction.
            /// ContextGuid is assigned even when the caller supplied an existing destination, so a
            /// reused business object moves to the current context.
            /// </summary>
            public async Task<BankChequeBusiness> MapAsync(string contextGuid, BankCheque source, BankChequeBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor(nameof(MapAsync));
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return null;
                    }
                    if (destination == null)
                    {
                        destination = new BankChequeBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.GuidCheque = source.GuidCheque;
                    destination.GuidBank = source.GuidBank;
                    destination.DateM = source.DateM;
                    destination.UserGuid = source.UserGuid;
                    destination.SanadNO = source.SanadNO;
                    destination.SanadSt = source.SanadSt;
                    destination.Guid = source.Guid;
                    destination.DateSabt = source.DateSabt;
                    destination.Avale2re_Transfer = source.Avale2re_Transfer;
                    destination.Modified = source.Modified;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// List forms delegate to MapperUtilities, handing it this mapper together with the
            /// context guid and transaction name.
            /// </summary>
            public Task<List<BankCheque>> MapListAsync(string contextGuid, IEnumerable<BankChequeBusiness> source, List<BankCheque> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            public Task<List<BankChequeBusiness>> MapListAsync(string contextGuid, IEnumerable<BankCheque> source, List<BankChequeBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
