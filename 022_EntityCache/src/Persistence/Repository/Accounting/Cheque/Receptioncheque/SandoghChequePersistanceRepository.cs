/*
 * Stores and loads the link between a cheque and a fund through SQLite, converting between
 * SandoghChequeBusiness objects and SandoghCheque rows. One nested mapper serves both directions
 * and is exposed through the MapFromDatabase and MapToDatabase overrides. Both directions copy the
 * same ten fields, so a round trip keeps them. Loading also stamps the context GUID. Mapping
 * errors in either direction are logged and swallowed, and the caller receives whatever
 * destination was reached. Dispose runs once and drops the mapper before disposing the base.
 */
using System;
using System.Threading.Tasks;
using SQLite;
using EntityCache.Entities.Accounting.Cheque.Receptioncheque;
using EntityCache.Business.Accounting.Cheque.Receptioncheque;
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Core.Repository.Accounting.Cheque.Receptioncheque;

namespace EntityCache.Persistence.Repository.Accounting.Cheque.Receptioncheque
{
    public class SandoghChequePersistanceRepository : PersistenceRepository<SandoghChequeBusiness, SandoghCheque>, ISandoghChequeRepository
    {
        public override bool HasStatus => true;
        public override bool HasModified => true;
        SandoghMapper Mapper { get; set; } = new SandoghMapper();

        public SandoghChequePersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            // IsDisposed starts false and only Dispose sets it, so this check passes for a newly
            // built object unless Dispose ran during base construction.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
        }

        /// <summary>
        /// Unlike the AghsatM repository, this flag does not consult any disposed state of the
        /// base.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public override void Dispose()
        {
            try
            {
                // Repeated calls return at once; the flag is set before base.Dispose runs.
                if (IsDisposed)
                    return;

                IsDisposed = true;

                // After this, both mapper properties return null.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Disposal errors are logged and not rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        public override IItemAsyncMapper<SandoghCheque, SandoghChequeBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<SandoghChequeBusiness, SandoghCheque> MapToDatabase => Mapper;

        #region private class

        private class SandoghMapper : IItemAsyncMapper<SandoghChequeBusiness, SandoghCheque>,
            IItemAsyncMapper<SandoghCheque, SandoghChequeBusiness>
        {
            public async Task<SandoghCheque> MapAsync(string contextGuid, SandoghChequeBusiness source, SandoghCheque destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source produces null whatever destination was supplied.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // A supplied row is updated in place, and only the fields below are
                    // overwritten.
                    if (destination == null)
                        destination = new SandoghCheque();
                    destination.GuidCheque = source.GuidCheque;
                    destination.Id2 = source.Id2;
                    destination.GuidSandogh = source.GuidSandogh;
                    destination.DateM = source.DateM;
                    destination.UserGuid = source.UserGuid;
                    destination.SanadNO = source.SanadNO;
                    destination.SanadSt = source.SanadSt;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateSabt = source.DateSabt;
                }
                catch (Exception ex)
                {
                    // Errors are logged but not rethrown, so a failed mapping can return a partly
                    // filled row.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }
            public async Task<SandoghChequeBusiness> MapAsync(string contextGuid, SandoghCheque source, SandoghChequeBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    // The business object is created with the caller's context and then has
                    // ContextGuid set again below.
                    if (destination == null)
                        destination = new SandoghChequeBusiness(contextGuid);

                    // Assigned even on a supplied destination, so the object always carries the
                    // context it was loaded for.
                    destination.ContextGuid = contextGuid;
                    destination.GuidCheque = source.GuidCheque;
                    destination.Id2 = source.Id2;
                    destination.GuidSandogh = source.GuidSandogh;
                    destination.DateM = source.DateM;
                    destination.UserGuid = source.UserGuid;
                    destination.SanadNO = source.SanadNO;
                    destination.SanadSt = source.SanadSt;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateSabt = source.DateSabt;
                }
                catch (Exception ex)
                {
                    // Logged and swallowed, as in the other direction; callers cannot tell a
                    // failed load from a successful one.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }
            /// <summary>
            /// The list overloads map each item through this mapper via MapperUtilities; the
            /// cancellation token is not forwarded.
            /// </summary>
            public Task<System.Collections.Generic.List<SandoghCheque>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<SandoghChequeBusiness> source, System.Collections.Generic.List<SandoghCheque> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
               => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            public Task<System.Collections.Generic.List<SandoghChequeBusiness>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<SandoghCheque> source, System.Collections.Generic.List<SandoghChequeBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        #endregion
    }
}
