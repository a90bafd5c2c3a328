/*
 * Converts notes between NoteBusiness and the stored Note entity, and supplies that conversion to
 * the PersistenceSyncRepository base, which receives the SQLite connection and web context. A
 * single private mapper implements both directions and is returned by MapFromDatabase and
 * MapToDatabase. Toward the database, nullable business values are replaced with fixed defaults,
 * and PirorityName and StatusName are copied as well. Coming back, those defaults arrive as real
 * values and the two name fields are not copied. Dispose runs its teardown once, guarded by
 * IsDisposed, and drops the mapper before disposing the base.
 */
using EntityCache.Business.Accounting.Note;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Note;
using EntityCache.Entities.Accounting.Note;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting.Note
{
    public partial class NotePersistenceRepository : PersistenceSyncRepository<NoteBusiness, Entities.Accounting.Note.Note>, INoteRepository
    {
        private SQLiteAsyncConnection connectionAync;

        /// <summary>
        /// Both this flag and HasModified are true; the mapper carries Status and Modified in each
        /// direction.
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
        /// Becomes true on the first Dispose call and is never reset.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The same mapper object backs both mapping properties until Dispose clears it.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public NotePersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
          : base(asyncConnection, context)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            connectionAync = asyncConnection;
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                // The flag is set first, so a repeated call returns early even if the teardown
                // below fails.
                IsDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Failures while disposing are logged, not rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }        
        }

        public override IItemAsyncMapper<Entities.Accounting.Note.Note, NoteBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemAsyncMapper<NoteBusiness, Entities.Accounting.Note.Note> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        private class mapper : IItemAsyncMapper<NoteBusiness, Entities.Accounting.Note.Note>, IItemAsyncMapper<Entities.Accounting.Note.Note, NoteBusiness>
        {
            public async Task<Entities.Accounting.Note.Note> MapAsync(string contextGuid, NoteBusiness source, Entities.Accounting.Note.Note destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source returns null; any destination passed in stays unchanged.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    // A destination passed in is filled in place, otherwise a new entity is
                    // created.
                    if (destination is null)
                        destination = new Entities.Accounting.Note.Note();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Title = source.Title;
                    destination.Text = source.Text;
                    destination.DateM = source.DateM;
                    // A null DateSarResidM is stored as default(DateTime); the reverse mapping
                    // reads that back as a non-null value, so null does not survive a round trip.
                    destination.DateSarResidM = source.DateSarResidM ?? default(DateTime);
                    destination.Pirority = source.Pirority;
                    destination.Status = source.Status;
                    destination.CashierGuid = source.CashierGuid;
                    destination.GroupGuid = source.GroupGuid;
                    destination.DisplayState = source.DisplayState;
                    // A null EntityGuid is stored as Guid.Empty, which comes back to the business
                    // object as Guid.Empty rather than null.
                    destination.EntityGuid = source.EntityGuid ?? Guid.Empty;
                    // A null EntityType becomes 0 before the short and EntityPart casts. For
                    // example, null is stored as EntityPart 0, while a set value keeps its numeric
                    // code.
                    destination.EntityType = (EntityPart)(short)(source.EntityType ?? 0);

                    // These two names are written only in this direction; mapping from the entity
                    // leaves them as the business object already has them.
                    destination.PirorityName = source.PirorityName;
                    destination.StatusName = source.StatusName;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            public async Task<NoteBusiness> MapAsync(string contextGuid, Entities.Accounting.Note.Note source, NoteBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return null;
                    }

                    if (destination is null)
                        destination = new NoteBusiness(contextGuid);

                    // This is set even on a reused destination, so the caller's context replaces
                    // the one the object was constructed with.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Title = source.Title;
                    destination.Text = source.Text;
                    destination.DateM = source.DateM;
                    destination.DateSarResidM = source.DateSarResidM;
                    destination.Pirority = source.Pirority;
                    destination.Status = source.Status;
                    destination.CashierGuid = source.CashierGuid;
                    destination.GroupGuid = source.GroupGuid;
                    destination.DisplayState = source.DisplayState;
                    destination.EntityGuid = source.EntityGuid;
                    // The stored EntityPart passes through short into the nullable Document type,
                    // so the result always has a value with the same number. For example, a stored
                    // 0 gives Document 0, not null.
                    destination.EntityType = (Document?)(short)source.EntityType;
                }
                catch (Exception ex)
                {
                    // On an exception, the destination is returned as far as it was filled, after
                    // logging.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            /// <summary>
            /// Both list overloads delegate to MapperUtilities.MapListAsync with this mapper, the
            /// context and the transaction name.
            /// </summary>
            public Task<List<Entities.Accounting.Note.Note>> MapListAsync(string contextGuid, IEnumerable<NoteBusiness> source, List<Entities.Accounting.Note.Note> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<NoteBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.Note.Note> source, List<NoteBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
