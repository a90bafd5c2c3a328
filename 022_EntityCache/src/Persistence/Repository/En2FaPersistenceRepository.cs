/*
 * Stores and reads En2Fa rows, which pair an LName with an FName, through a SQLite async
 * connection on top of PersistenceRepository. ConvertFa looks up one FName by LName straight from
 * the table, while GetFromDatabaseAsync goes through the inherited GetAsync by Guid. The nested
 * mapper copies LName, FName, Status, Guid and Modified between the table row and the business
 * object, and the base class reaches it through MapFromDatabase and MapToDatabase. Dispose clears
 * that mapper and marks the repository disposed, after which ConvertFa throws
 * ObjectDisposedException.
 */
using System.Threading;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using SQLite;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Entities;

namespace EntityCache.Persistence.Repository
{
    internal partial class En2FaPersistenceRepository : PersistenceRepository<En2FaBusiness, En2Fa>, IEn2FaRepositpry
    {
        /// <summary>
        /// Both report true, matching the Status and Modified values that the mapper below copies
        /// in each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// The Persian name whose LName is en, or "" when no row has it.
        /// </summary>
        public async Task<string> ConvertFa(string en, CancellationToken token, string tranName)
        {
            // A call after Dispose throws here before AsyncConnection is touched.
            if (IsDisposed)
                throw new System.ObjectDisposedException(GetType().Name);
            // When several rows share an LName, FirstOrDefaultAsync returns one of them and the
            // rest are ignored.
            var ent = await AsyncConnection.Table<En2Fa>().FirstOrDefaultAsync(x => x.LName == en);
            // A missing row and a row whose FName is null both come back as an empty string, so
            // callers cannot tell them apart.
            return ent?.FName ?? "";
        }

        public En2FaPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            
        }

        public override void Dispose()
        {
            try
            {
                // A second Dispose returns here, so base.Dispose runs at most once per instance.
                if (IsDisposed) return;
                IsDisposed = true;
                // From here on MapFromDatabase and MapToDatabase return null.
                Mapper = null;
                base.Dispose();
            }
            catch (System.Exception exp)
            {
                // Failures while disposing are logged rather than rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Both directions hand out the same mapper instance, which implements both interfaces.
        /// </summary>
        public override IItemAsyncMapper<En2Fa, En2FaBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<En2FaBusiness, En2Fa> MapToDatabase => Mapper;

        /// <summary>
        /// Hands the lookup to the inherited GetAsync with the same Guid and transaction name.
        /// </summary>
        public Task<En2FaBusiness> GetFromDatabaseAsync(System.Guid guid, string tranName = "")
        {
            return GetAsync(guid, tranName);
        }


        public bool IsDisposed { get; private set; }

        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// One private class implements both mapping directions, so each repository owns a single
        /// mapper that serves reads and writes.
        /// </summary>
        private class mapper : IItemAsyncMapper<En2FaBusiness, En2Fa>, IItemAsyncMapper<En2Fa, En2FaBusiness>
        {
            public async Task<En2Fa> MapAsync(string contextGuid, En2FaBusiness source, En2Fa destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source yields null even when a destination was passed in; that object
                    // is left unchanged.
                    if (source == null) return destination = null;
                    // A supplied destination is updated in place and returned, so callers can
                    // refresh an existing row object.
                    if (destination == null)
                        destination = new En2Fa();

                    destination.LName = source.LName;
                    destination.FName = source.FName;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                }
                catch (System.Exception exp)
                {
                    // On an exception the error is logged and destination is returned as far as it
                    // was filled, possibly with only some fields copied.
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }

                return destination;
            }

            public async Task<En2FaBusiness> MapAsync(string contextGuid, En2Fa source, En2FaBusiness destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null) return destination = null;
                    if (destination == null)
                        destination = new En2FaBusiness(contextGuid);

                    // ContextGuid is set even on a supplied destination, so a reused business
                    // object takes the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.LName = source.LName;
                    destination.FName = source.FName;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                }
                catch (System.Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }

                return destination;
            }

            public Task<List<En2Fa>> MapListAsync(string contextGuid, IEnumerable<En2FaBusiness> source,
                List<En2Fa> destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                // The list forms pass this mapper to MapperUtilities.MapListAsync as the per-item
                // mapper, along with any destination list.
                return
                    MapperUtilities.MapListAsync<En2FaBusiness, En2Fa>(source, contextGuid, this, destination, tranName);
            }

            public Task<List<En2FaBusiness>> MapListAsync(string contextGuid, IEnumerable<En2Fa> source,
                List<En2FaBusiness> destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                return
                    MapperUtilities.MapListAsync<En2Fa, En2FaBusiness>(source, contextGuid, this, destination, tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<En2FaBusiness> GetFromDatabaseAsync(System.Guid guid, CancellationToken token, string tranName = null) => GetFromDatabaseAsync(guid, tranName);

    }
}
