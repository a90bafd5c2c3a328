/*
 * Converts note groups between the business model NoteGroupBusiness and the stored NoteGroup row,
 * and supplies that conversion to the PersistenceRepository base, which receives the SQLite
 * connection and web context. One private mapper implements both directions and is returned by
 * both MapFromDatabase and MapToDatabase. Each direction copies Guid, Modified, ParentGuid, Name
 * and Status field for field. Dispose runs its teardown once, guarded by IsDisposed, and drops the
 * mapper before disposing the base.
 */
using EntityCache.Business.Accounting.Note;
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
    public partial class NoteGroupPerstenceRepository : PersistenceRepository<NoteGroupBusiness, NoteGroup>, INoteGroupRepository
    {
        private SQLiteAsyncConnection connectionAync;

        /// <summary>
        /// Both this flag and HasModified are fixed to true, matching the Status and Modified
        /// fields the mapper copies in each direction.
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
        /// Set only by Dispose; once it is true, later Dispose calls return at once.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// One instance serves both mapping interfaces; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public NoteGroupPerstenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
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

                // The flag is set before the base teardown, so a later call returns early even if
                // base.Dispose throws.
                IsDisposed = true;

                // From here on, MapFromDatabase and MapToDatabase return null.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors during disposal are logged rather than rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }           
        }

        /// <summary>
        /// Returns the shared mapper typed for the entity-to-business direction; MapToDatabase
        /// returns the same object typed the other way.
        /// </summary>
        public override IItemAsyncMapper<NoteGroup, NoteGroupBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemAsyncMapper<NoteGroupBusiness, NoteGroup> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }


        private class mapper : IItemAsyncMapper<NoteGroupBusiness, NoteGroup>, IItemAsyncMapper<NoteGroup, NoteGroupBusiness>
        {
            public async Task<NoteGroup> MapAsync(string contextGuid, NoteGroupBusiness source, NoteGroup destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source yields null even when a destination was supplied, and the
                    // supplied object is left as it was.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    // A supplied destination is updated in place and returned, so an existing row
                    // object can be refreshed.
                    if (destination is null)
                        destination = new NoteGroup();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Name = source.Name;
                    destination.Status = source.Status;

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            public async Task<NoteGroupBusiness> MapAsync(string contextGuid, NoteGroup source, NoteGroupBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination is null)
                        destination = new NoteGroupBusiness(contextGuid);

                    // This is assigned even when a destination was passed in, so a reused business
                    // object takes on the caller's context rather than the one it was built with.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Name = source.Name;
                    destination.Status = source.Status;

                }
                catch (Exception ex)
                {
                    // After logging, the destination is returned as far as it was filled.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            /// <summary>
            /// Both list overloads pass this mapper, the context and the transaction name to
            /// MapperUtilities.MapListAsync.
            /// </summary>
            public Task<List<NoteGroup>> MapListAsync(string contextGuid, IEnumerable<NoteGroupBusiness> source, List<NoteGroup> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<NoteGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<NoteGroup> source, List<NoteGroupBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
