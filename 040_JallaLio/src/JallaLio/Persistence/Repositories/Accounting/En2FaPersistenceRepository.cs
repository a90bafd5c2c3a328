/*
 * Converts En2Fa records between the business type and the database entity, and looks up the FName
 * stored for a given LName. One nested mapper instance handles both directions and is returned by
 * both MapFromDatabase and MapToDatabase. ConvertFa gets a context from the holder by transaction
 * name, reads the first matching row, and disposes the context only when no transaction name was
 * given. Dispose runs once: a flag makes later calls return early, and after disposal Mapper is
 * null, so both mapping properties then return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Core.Ef6;
using JallaLio.Entities;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class En2FaPersistenceRepository : PersistenceRepository<En2FaBusiness, Entities.Accounting.En2Fa>, IEn2FaRepositpry
    {
        /// <summary>
        /// Shared by MapFromDatabase and MapToDatabase; Dispose sets it to null, so mapping through
        /// this repository after disposal gets a null mapper.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public En2FaPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Returns true, and the mapper copies Status in both directions.
        /// </summary>
        public override bool HasStatus => true;

        /// <summary>
        /// Returns true, and the mapper copies Modified in both directions.
        /// </summary>
        public override bool HasModified => true;

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Exceptions from disposal are logged and swallowed, so callers never see a failed
        /// Dispose.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                // The flag is set before base.Dispose, so a repeated call returns early even if
                // the base disposal threw the first time.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns the FName of the first row whose LName equals en. It returns an empty string
        /// when no row matches or when the matching FName is null. For example, an unknown en gives
        /// "", not null.
        /// </summary>
        public async Task<string> ConvertFa(string en, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var tempModelContext = await dbContext.GetContextAsync(tranName);
            // A direct cast, so a context of any other type throws InvalidCastException before the
            // query runs.
            var context = (Model.Global_ModelContext)tempModelContext;
            try
            {
                var en2Fa = await context.En2Fa.FirstOrDefaultAsync(x => x.LName == en, token);
                return en2Fa?.FName ?? "";
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // The catch rethrows after logging, so the caller still sees the failure, and the
                // finally block still runs.
                throw;
            }
            finally
            {
                // A context is disposed only when tranName is null or empty. A context fetched
                // under a transaction name stays open for the other work in that transaction.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }



        public override IItemAsyncMapper<Entities.Accounting.En2Fa, En2FaBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<En2FaBusiness, Entities.Accounting.En2Fa> MapToDatabase => Mapper;

        /// <summary>
        /// No synchronous mapper is provided; reading this property throws NotImplementedException.
        /// </summary>
        public override IItemMapper<Entities.Accounting.En2Fa, En2FaBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();

        /// <summary>
        /// Keeps no state of its own, so the single instance can serve every call in both
        /// directions.
        /// </summary>
        private class mapper :
            IItemAsyncMapper<En2FaBusiness, Entities.Accounting.En2Fa>,
            IItemAsyncMapper<Entities.Accounting.En2Fa, En2FaBusiness>
        {
            /// <summary>
            /// Maps a business object to an entity and completes synchronously through
            /// Task.FromResult. A null source yields null even when a destination was passed.
            /// Otherwise it fills the given destination, or a new entity, with Guid, Modified,
            /// LName, FName and Status.
            /// </summary>
            public Task<Entities.Accounting.En2Fa> MapAsync(string contextGuid, En2FaBusiness source, Entities.Accounting.En2Fa destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new Entities.Accounting.En2Fa();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.LName = source.LName;
                        destination.FName = source.FName;
                        destination.Status = source.Status;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Maps an entity to a business object. A new destination receives contextGuid through
            /// its constructor. ContextGuid is also assigned explicitly, so a reused destination is
            /// rebound to the caller's context.
            /// </summary>
            public Task<En2FaBusiness> MapAsync(string contextGuid, Entities.Accounting.En2Fa source, En2FaBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new En2FaBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.LName = source.LName;
                        destination.FName = source.FName;
                        destination.Status = source.Status;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Passes the list to the MapListAsync extension, with this mapper doing the per-item
            /// conversion in the business-to-entity direction.
            /// </summary>
            public Task<List<Entities.Accounting.En2Fa>> MapListAsync(string contextGuid, IEnumerable<En2FaBusiness> source, List<Entities.Accounting.En2Fa> destination = null, string tranName = "",
                CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// The same delegation in the entity-to-business direction.
            /// </summary>
            public Task<List<En2FaBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.En2Fa> source, List<En2FaBusiness> destination = null, string tranName = "",
                CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
    }
}
