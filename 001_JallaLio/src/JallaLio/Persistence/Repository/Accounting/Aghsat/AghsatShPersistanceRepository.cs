/*
 * Loads and numbers AghsatSh rows through an Entity Framework context and converts them to and
 * from AghsatShBusiness objects. Each query method gets its context from eot.GetContextAsync using
 * the transaction name it is given. It disposes that context in finally only when the name is null
 * or empty, so contexts of a named transaction stay open for the caller. Rows are turned into
 * business objects by one nested mapper instance, which serves both MapFromDatabase and
 * MapToDatabase. Most failures are logged through ErrorLogInstance and become a fallback return
 * value (0 or null) instead of an exception.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting.Aghsat;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Core.Repository.Accounting.Aghsat;
using PacketParser.Mapping;
using PacketParser;
using PacketParser.Entities.WebErrorLog;
using PacketParser.Entities;
using EntityCache.Business.Core;
using static PacketParser.Entities.WebErrorLog;

namespace JallaLio.Persistence.Repository.Accounting.Aghsat
{
    /// <summary>
    /// Adds ID2 numbering and Description or Status queries on top of the generic sync repository
    /// base.
    /// </summary>
    internal class AghsatShPersistanceRepository : PersistenceSyncRepository<AghsatShBusiness, AghsatSh>, IAghsatShRepository
    {
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Reports true unconditionally; the rows handled here do have a Status (filtered in
        /// GetAllAsync) and a Modified value (copied by the mapper).
        /// </summary>
        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }

        public override bool HasModified
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Idempotent: the flag is set before anything else, so a second call returns at once.
        /// Errors during teardown are logged, not thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                // Once the mapper is cleared, MapFromDatabase and MapToDatabase both return null,
                // so no mapping may run after Dispose.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Both direction properties return the same mapper object, which implements both converter
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<AghsatSh, AghsatShBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemAsyncMapper<AghsatShBusiness, AghsatSh> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemMapper<AghsatSh, AghsatShBusiness> MapFromDatabaseNoneAsync
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// A single instance shared by every call on this repository; it keeps no per-call state.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// The connection string and context holder are only passed on to the base class.
        /// </summary>
        internal AghsatShPersistanceRepository(string connection, ContextHolder db)
            : base(connection, db)
        { }

        /// <summary>
        /// Returns the next free ID2, computed in memory as the current maximum plus one.
        /// </summary>
        public async Task<int> NextId2Async(string tranName)
        {
            var db = (Acc_ModelContext)await eot.GetContextAsync(tranName);
            try
            {
                // Casting to int? makes Max yield null on an empty table instead of throwing.
                var fr = db.AghsatSh?.Max(q => (int?)q.ID2);
                // Example: an empty table gives null, then 0, so 1 is returned; a maximum of 7
                // gives 8. A failure returns 0, which is not a valid next number.
                int id = fr ?? 0;
                return id + 1;
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
                return 0;
            }
            finally
            {
                // An empty transaction name means the context was made just for this call, so it
                // is disposed here.
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Returns null both on cancellation and on errors. An OperationCanceledException is
        /// rethrown to the caller.
        /// </summary>
        public async Task<List<AghsatShBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            var _Db = (Acc_ModelContext)await eot.GetContextAsync(tranName);
            using var jtr = new JaegerMonitor();
            try
            {
                // A null search leaves sr null, which the loop below treats as an empty list, so
                // no Description filter is added.
                List<string> sr = search?.FixString()?.SplitString();
                if (token.IsCancellationRequested)
                    return null;

                var tbl = _Db.AghsatSh.AsQueryable();
                // Each non-empty word adds its own LIKE '%word%' condition on Description. All
                // words must match: the words "rent" and "june" keep only rows whose Description
                // contains both.
                foreach (var word in sr ?? new List<string>())
                {
                    if (!string.IsNullOrEmpty(word))
                        tbl = tbl.Where(p => EF.Functions.Like(p.Description, $"%{word}%"));
                }
                // A null status means rows of any status are returned.
                if (status != null)
                    tbl = tbl.Where(p => p.Status == status.Value);

                if (token.IsCancellationRequested)
                    return null;
                // The query runs at ToList, and the rows are then mapped to business objects
                // carrying this repository's ContextGuid.
                return await MapFromDatabase.MapListAsync(ContextGuid, tbl.ToList());
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
                return null;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await _Db.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Looks up a single row by ID2. A missing row gives null, because the mapper returns null
        /// for a null source; an error also returns null.
        /// </summary>
        public async Task<AghsatShBusiness> GetAsync(int id2, string tranName)
        {
            BaseModelContext _Db = await eot.GetContextAsync(tranName);
            var db = (Acc_ModelContext)_Db;
            try
            {
                var fr = db.AghsatSh?.FirstOrDefault(q => q.ID2 == id2);
                return await Mapper.MapAsync(ContextGuid, fr);
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
                return null;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync();
                }
            }
        }

        private class mapper : IItemAsyncMapper<AghsatShBusiness, AghsatSh>, IItemAsyncMapper<AghsatSh, AghsatShBusiness>
        {
            /// <summary>
            /// Converts a business object into an entity. A null source gives null, and a null
            /// destination is replaced by a new entity.
            /// </summary>
            public async Task<AghsatSh> MapAsync(string contextGuid, AghsatShBusiness source, AghsatSh destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                if (source is null)
                    return null;

                if (destination is null)
                {
                    destination = new AghsatSh();
                }
                try
                {
                    // The same set of fields is copied in both directions, so a field added to one
                    // method must also be added to the other for round trips to keep it.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ID2 = source.ID2;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.Description = source.Description;
                    destination.DateSarResid = source.DateSarResid;
                    destination.DateM = source.DateM;
                    destination.UserGuid = source.UserGuid;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.Price = source.Price;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.Source = source.Source;
                    destination.ChangeStatus = source.ChangeStatus;
                }
                catch (Exception ex)
                {
                    // If a copy throws, the error is logged and the partly filled destination is
                    // still returned.
                    ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// Converts an entity into a business object bound to the given context GUID.
            /// </summary>
            public async Task<AghsatShBusiness> MapAsync(string contextGuid, AghsatSh source, AghsatShBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                if (source is null)
                    return null;

                if (destination is null)
                {
                    destination = new AghsatShBusiness(contextGuid);
                }
                try
                {
                    // This is set even when a destination is passed in, so a reused business
                    // object is rebound to the current context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ID2 = source.ID2;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.Description = source.Description;
                    destination.DateSarResid = source.DateSarResid;
                    destination.DateM = source.DateM;
                    destination.UserGuid = source.UserGuid;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.Price = source.Price;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.Source = source.Source;
                    destination.ChangeStatus = source.ChangeStatus;
                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// List conversions hand each item back to this mapper through the MapListAsync
            /// extension, passing along the destination list and transaction name.
            /// </summary>
            public Task<List<AghsatSh>> MapListAsync(string contextGuid, IEnumerable<AghsatShBusiness> source, List<AghsatSh> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<AghsatShBusiness>> MapListAsync(string contextGuid, IEnumerable<AghsatSh> source, List<AghsatShBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
    }
}
