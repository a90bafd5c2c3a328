/*
 * Converts cash reception records between the business object and the database entity for a
 * master-detail repository, and drops that converter when the repository is disposed. The
 * repository gives one private mapper instance to its base class through both MapFromDatabase and
 * MapToDatabase, so reads and writes use the same converter. Each direction copies fields one by
 * one and returns null for a null source. Two known error messages become
 * OperationCanceledException, and other errors are logged and rethrown. List mapping hands the
 * same mapper to MapperUtilities.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Details;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting.Details;
using PacketParser.Entities;
using PacketParser.Mapping;
using static PacketParser.Utilities;

namespace JallaLio.Persistence.Repositories.Accounting.Details
{
    internal class ReceptionNaghdPersistenceRepository : PersistenceMasterRepository<ReceptionNaghdBusiness, ReceptionNaghd>,
        IReceptionNaghdRepository
    {
        /// <summary>
        /// Created once per repository; after Dispose sets it to null, MapFromDatabase and
        /// MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public ReceptionNaghdPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Set at the start of Dispose, so a second call returns before touching the mapper or the
        /// base class again.
        /// </summary>
        public bool IsDisposed { get; private set; }

        #region Mapping

        public override IItemAsyncMapper<ReceptionNaghd, ReceptionNaghdBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<ReceptionNaghdBusiness, ReceptionNaghd> MapToDatabase => Mapper;

        /// <summary>
        /// One class implements both mapping directions, which lets a single instance back both
        /// mapping properties.
        /// </summary>
        private class mapper : IItemAsyncMapper<ReceptionNaghdBusiness, ReceptionNaghd>,
            IItemAsyncMapper<ReceptionNaghd, ReceptionNaghdBusiness>
        {
            /// <summary>
            /// Business object to entity; contextGuid is not read in this direction.
            /// </summary>
            public async Task<ReceptionNaghd> MapAsync(string contextGuid, ReceptionNaghdBusiness source,
                ReceptionNaghd destination = null, string tranName = "",
                CancellationToken token = new CancellationToken())
            {
                try
                {
                    // A null source gives null even when a destination was supplied, and that
                    // destination is not filled.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    // Fills the supplied entity in place when there is one, otherwise creates a
                    // new entity.
                    destination ??= new ReceptionNaghd();



                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    // A null description is stored as an empty string; the reverse direction
                    // copies the stored value unchanged.
                    destination.Description = source.Description ?? "";
                    destination.Price = source.Price;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.MasterGuid = source.MasterGuid;
                    // The only awaited step and the only one that receives the token, so
                    // cancellation here leaves through the first catch.
                    destination.ShortDescription =
                        await source.GetShortDescriptionAsync(EnSystem.Khazaneh, token, tranName)
                            .ConfigureAwait(false);
                    destination.Ordinal = source.Ordinal;
                    // DateUtc is derived from DateM rather than copied, so the result depends on
                    // DateM.Kind: ToUniversalTime treats Local and Unspecified values as local
                    // time, e.g. 12:00 local at UTC+3:30 becomes 08:30 UTC, while a Utc value
                    // stays unchanged.
                    destination.DateUtc = destination.DateM.ToUniversalTime();
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Matching on message text makes these two failures surface as cancellation,
                    // skipping the error log, so callers handle them like a cancelled operation.
                    if (ex.Message.Contains("Operation cancelled by user.")
                        || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Entity to business object; a new object is created with contextGuid, and a supplied
            /// one is rebound to it.
            /// </summary>
            public async Task<ReceptionNaghdBusiness> MapAsync(string contextGuid, ReceptionNaghd source,
                ReceptionNaghdBusiness destination = null, string tranName = "",
                CancellationToken token = new CancellationToken())
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    destination ??= new ReceptionNaghdBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    // Price and ordinal go through setters tagged with the Khazaneh system instead
                    // of direct assignment, passing default as the last argument.
                    destination.SetPrice(EnSystem.Khazaneh, source.Price, default);
                    // The record keeps only the cash box key; the business object resolves
                    // SandoghInfo from TafsilGuid.
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.MasterGuid = source.MasterGuid;
                    // Copied as stored, not recomputed from DateM as in the other direction.
                    destination.DateUtc = source.DateUtc;
                    destination.SetOrdinal(EnSystem.Khazaneh, source.Ordinal, default);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.")
                        || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Passes this mapper to the shared list helper, so each item goes through the same
            /// conversion as the single-item methods.
            /// </summary>
            public Task<List<ReceptionNaghd>> MapListAsync(string contextGuid, IEnumerable<ReceptionNaghdBusiness> source,
                List<ReceptionNaghd> destination = null, string tranName = "",
                CancellationToken token = new CancellationToken()) =>
                MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);

            public Task<List<ReceptionNaghdBusiness>> MapListAsync(string contextGuid,
                IEnumerable<ReceptionNaghd> source, List<ReceptionNaghdBusiness> destination = null,
                string tranName = "", CancellationToken token = new CancellationToken()) =>
                MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
        }

        #endregion

        /// <summary>
        /// Marks the repository disposed first, clears the mapper, then disposes the base; any
        /// exception is logged rather than rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;

                #region Mapping

                Mapper = null;

                #endregion


                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
