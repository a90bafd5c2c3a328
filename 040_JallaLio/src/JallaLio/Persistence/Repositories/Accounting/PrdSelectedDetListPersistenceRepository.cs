/*
 * Converts detail rows between the stored Prd_SelectedDetails shape and the
 * PrdSelectedDetListBusiness object. One nested mapper instance serves both directions through the
 * base repository's mapping properties. That mapper is held in a property that is created with the
 * repository and dropped on Dispose. Outgoing mapping reads the product key through GetPrdGuid,
 * while incoming mapping awaits SetPrdGuid, so only the load direction does asynchronous work.
 * List mapping in both directions hands the items back to the same mapper.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using JallaLio.Entities.Accounting;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    class PrdSelectedDetListPersistenceRepository : PersistenceMasterRepository<PrdSelectedDetListBusiness, Prd_SelectedDetails>, IPrdSelectedDetListRepository
    {
        public PrdSelectedDetListPersistenceRepository(ContextHolder db) : base(db)
        { }
        /// <summary>
        /// One mapper object serves both mapping directions; it has no fields, so each call works
        /// only on its arguments.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// The IsDisposed flag makes a second call return at once, and an exception from base
        /// disposal is logged and swallowed rather than thrown to the caller.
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
                Log.Error(ex, "");
            }
        }
        #region mapper
        /// <summary>
        /// Both properties return the same Mapper object viewed through each interface direction,
        /// and they yield null once Dispose has cleared it.
        /// </summary>
        public override IItemAsyncMapper<Prd_SelectedDetails, PrdSelectedDetListBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PrdSelectedDetListBusiness, Prd_SelectedDetails> MapToDatabase => Mapper;
        class mapper : IItemAsyncMapper<PrdSelectedDetListBusiness, Prd_SelectedDetails>,
            IItemAsyncMapper<Prd_SelectedDetails, PrdSelectedDetListBusiness>
        {
            /// <summary>
            /// A null source yields a null result. Otherwise the given destination is filled in
            /// place, or a new row is made, copying the key, timestamp, master link and
            /// description, plus the product key read through GetPrdGuid. Errors are logged and
            /// rethrown.
            /// </summary>
            public Task<Prd_SelectedDetails> MapAsync(string contextGuid, PrdSelectedDetListBusiness source, Prd_SelectedDetails destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor("MapAsync");
                try
                {
                    if (source == null) { destination = null; return Task.FromResult(destination); };
                    destination ??= new Prd_SelectedDetails();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.PrdGuid = source.GetPrdGuid();
                    destination.MasterGuid = source.MasterGuid;
                    destination.Description = source.Description;

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// The new object is built with contextGuid. ContextGuid is assigned again so that a
            /// caller-supplied destination is also bound to the caller's context. The product key
            /// goes through the awaited SetPrdGuid with EnSystem.App rather than a plain
            /// assignment.
            /// </summary>
            public async Task<PrdSelectedDetListBusiness> MapAsync(string contextGuid, Prd_SelectedDetails source, PrdSelectedDetListBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor("MapAsync");
                try
                {
                    if (source == null) { destination = null; return destination; };
                    destination ??= new PrdSelectedDetListBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    await destination.SetPrdGuid(source.PrdGuid, EnSystem.App);
                    destination.MasterGuid = source.MasterGuid;
                    destination.Description = source.Description;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return destination;
         }

            /// <summary>
            /// List conversion is delegated to the MapListAsync extension method, with this mapper
            /// supplied as the per-item converter.
            /// </summary>
            public Task<System.Collections.Generic.List<Prd_SelectedDetails>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<PrdSelectedDetListBusiness> source, System.Collections.Generic.List<Prd_SelectedDetails> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<System.Collections.Generic.List<PrdSelectedDetListBusiness>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<Prd_SelectedDetails> source, System.Collections.Generic.List<PrdSelectedDetListBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
        #endregion
    }
}
