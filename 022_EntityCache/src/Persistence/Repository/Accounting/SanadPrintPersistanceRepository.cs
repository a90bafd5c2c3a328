/*
 * Loads and maps the SanadPrint record attached to a given Guid and Document type, reading rows
 * from SQLite through the base repository's async connection. A nested mapper converts between
 * SanadPrint rows and SanadPrintBusiness objects, copying ten fields and, toward the business
 * side, the context Guid. One mapper instance backs both MapFromDatabase and MapToDatabase, and
 * Dispose sets it to null along with the stored connection reference.
 */
using System.Threading;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    class SanadPrintPersistanceRepository : PersistenceRepository<SanadPrintBusiness, SanadPrint>, ISanadPrint
    {
        private SQLiteAsyncConnection connectionAync;

        /// <summary>
        /// Both flags are true because SanadPrint rows carry Status and Modified, which the mapper
        /// copies in both directions.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        private mapper Mapper { get; set; } = new mapper();

        public SanadPrintPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            this.connectionAync = asyncConnection;

        }

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Guarded by IsDisposed, which is set first so repeated calls do nothing; base.Dispose
        /// runs last, and any exception is logged instead of propagating.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                IsDisposed = true;

                connectionAync = null;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }


        /// <summary>
        /// Returns the first SanadPrint that matches both asGuid and asType. A missing row maps to
        /// null, and a failed query or mapping is logged and also returns null, so callers see null
        /// in both cases.
        /// </summary>
        public async Task<SanadPrintBusiness> GetAsync(Guid asGuid, Document asType, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // The monitor is named after the method and is disposed when the using block ends,
            // after the awaited lookup and mapping finish.
            using (JaegerMonitor monitor = new JaegerMonitor($"{nameof(SanadPrintPersistanceRepository.GetAsync)}"))
            {
                try
                {
                    // Both conditions sit in one Where, so a row with the right Guid but a
                    // different Document type is not returned.
                    var items = await AsyncConnection.Table<SanadPrint>()
                        .Where(x => x.AsGuid == asGuid && x.AsType == asType)?.FirstOrDefaultAsync();
                    // The mapper is called even when no row was found, because it returns null
                    // itself for a null source.
                    return await MapFromDatabase.MapAsync(ContextGuid, items);

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }


            }


        }

        /// <summary>
        /// After Dispose sets Mapper to null, these properties return null too.
        /// </summary>
        public override IItemAsyncMapper<SanadPrint, SanadPrintBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<SanadPrintBusiness, SanadPrint> MapToDatabase => Mapper;

        private class mapper : IItemAsyncMapper<SanadPrintBusiness, SanadPrint>, IItemAsyncMapper<SanadPrint, SanadPrintBusiness>
        {
            /// <summary>
            /// Fills the supplied destination or a new SanadPrint, and a null source gives null. An
            /// exception during copying is logged, and the partly filled destination is still
            /// returned.
            /// </summary>
            public async Task<SanadPrint> MapAsync(string contextGuid, SanadPrintBusiness source, SanadPrint destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                    {
                        destination = new SanadPrint();
                    }


                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Tel = source.Tel;
                    destination.Address = source.Address;
                    destination.Mob = source.Mob;
                    destination.DateM = source.DateM;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            /// <summary>
            /// Reverse direction. The contextGuid argument is passed to the constructor for a new
            /// object and assigned again, so a reused destination also carries it.
            /// </summary>
            public async Task<SanadPrintBusiness> MapAsync(string contextGuid, SanadPrint source, SanadPrintBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                    {
                        destination = new SanadPrintBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Tel = source.Tel;
                    destination.Address = source.Address;
                    destination.Mob = source.Mob;
                    destination.DateM = source.DateM;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            /// <summary>
            /// The list forms pass the whole sequence to the MapListAsync extension, using this
            /// mapper for each item.
            /// </summary>
            public Task<List<SanadPrint>> MapListAsync(string contextGuid, IEnumerable<SanadPrintBusiness> source, List<SanadPrint> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync<SanadPrintBusiness, SanadPrint>(contextGuid, this, destination, tranName);
            }

            public Task<List<SanadPrintBusiness>> MapListAsync(string contextGuid, IEnumerable<SanadPrint> source, List<SanadPrintBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync<SanadPrint, SanadPrintBusiness>(contextGuid, this, destination, tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<SanadPrintBusiness> GetAsync(Guid asGuid, Document asType, CancellationToken token, string tranName = null) => GetAsync(asGuid, asType, tranName);

    }
}
