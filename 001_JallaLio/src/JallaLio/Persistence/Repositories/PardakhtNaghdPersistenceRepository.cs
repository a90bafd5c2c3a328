/*
 * Persists PardakhtNaghd rows of a master record through the generic PersistenceMasterRepository
 * by supplying the conversion between PardakhtNaghdBusiness objects and PardakhtNaghd entities.
 * One nested mapper serves both directions and is handed to the base class through MapToDatabase
 * and MapFromDatabase. Dispose marks the repository disposed once, drops the mapper and then
 * disposes the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JallaLio.Entities.Details;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Details;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories
{
    internal partial class PardakhtNaghdPersistenceRepository : PersistenceMasterRepository<PardakhtNaghdBusiness, PardakhtNaghd>, IPardakhtNaghdRepository
    {
        #region Implementation of IDisposable

        /// <summary>
        /// Set only by Dispose; once true, further Dispose calls return early.
        /// </summary>
        public bool IsDisposed { get; private set; }

        #endregion

        #region Mapping

        /// <summary>
        /// Single shared mapper for both directions; it becomes null after Dispose, and so do the
        /// two mapping properties that return it.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<PardakhtNaghd, PardakhtNaghdBusiness> MapFromDatabase
        {
            get => Mapper;
        }

        public override IItemAsyncMapper<PardakhtNaghdBusiness, PardakhtNaghd> MapToDatabase
        {
            get => Mapper;
        }

        /// <summary>
        /// Mapper with no fields holding both conversions, so one instance can satisfy both
        /// IItemAsyncMapper interfaces.
        /// </summary>
        private class mapper : IItemAsyncMapper<PardakhtNaghdBusiness, PardakhtNaghd>, IItemAsyncMapper<PardakhtNaghd, PardakhtNaghdBusiness>
        {
            #region Implementation of IMapper

            /// <summary>
            /// Fills an existing entity or creates a new one from the business object; a null
            /// source returns null. The short description is the only value fetched asynchronously,
            /// using the token and transaction name.
            /// </summary>
            public async Task<PardakhtNaghd> MapAsync(string contextGuid, PardakhtNaghdBusiness source, PardakhtNaghd destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                using var _monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new PardakhtNaghd();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    // A null RowDesc is stored as empty text; the reverse mapping copies
                    // Description back without conversion.
                    destination.Description = source.RowDesc ?? "";
                    destination.Price = source.Price;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.ShortDescription = await source.GetShortDescriptionAsync(EnSystem.Sherkat, token, tranName).ConfigureAwait(false);
                    destination.Ordinal = source.Ordinal;
                    destination.DateM = source.DateM;
                    // DateUtc is computed from DateM: Local or Unspecified kinds are converted
                    // from local time, while a Utc value stays the same.
                    destination.DateUtc = destination.DateM.ToUniversalTime();

                }
                catch (OperationCanceledException)
                {
                    // Real cancellations are rethrown as they are, without logging.
                    throw;
                }
                catch (Exception _exc)
                {
                    // These two message texts are treated as cancellation and surface as a new
                    // OperationCanceledException with no log entry; any other error is logged and
                    // rethrown.
                    if (_exc.Message.Contains("Operation cancelled by user.") ||
                        _exc.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(_exc);
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Rebuilds the business object and sets ContextGuid even on a supplied destination, so
            /// a reused object moves to the caller's context.
            /// </summary>
            public async Task<PardakhtNaghdBusiness> MapAsync(string contextGuid, PardakhtNaghd source, PardakhtNaghdBusiness destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                using var _monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new PardakhtNaghdBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.RowDesc = source.Description;
                    // Price and Ordinal pass through setter methods tied to EnSystem.Sherkat
                    // rather than direct assignment.
                    destination.SetPrice(EnSystem.Sherkat, source.Price);
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.SetOrdinal(EnSystem.Sherkat, source.Ordinal);
                    destination.DateM = source.DateM;
                    // The stored DateUtc is copied as is, not recomputed from DateM.
                    destination.DateUtc = source.DateUtc;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception _exc)
                {
                    if (_exc.Message.Contains("Operation cancelled by user.") ||
                        _exc.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(_exc);
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// List overloads hand the sequence to the MapListAsync extension together with this
            /// mapper and the transaction name.
            /// </summary>
            public async Task<List<PardakhtNaghd>> MapListAsync(string contextGuid, IEnumerable<PardakhtNaghdBusiness> source,
                List<PardakhtNaghd> destination = null,
                string tranName = "", System.Threading.CancellationToken token = default) => await source.MapListAsync(contextGuid, this, destination, tranName).ConfigureAwait(false);

            public async Task<List<PardakhtNaghdBusiness>> MapListAsync(string contextGuid, IEnumerable<PardakhtNaghd> source, List<PardakhtNaghdBusiness> destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
                => await source.MapListAsync(contextGuid, this, destination, tranName).ConfigureAwait(false);

            #endregion
        }

        #endregion


        #region methods

        public PardakhtNaghdPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        #region Implementation of IDisposable

        /// <summary>
        /// Dispose is idempotent through IsDisposed, and any error while disposing is logged
        /// instead of rethrown.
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
            catch (Exception _exc)
            {
                WebErrorLog.Instance.StartLog(_exc);
            }
        }

        #endregion

        #endregion methods
    }
}
