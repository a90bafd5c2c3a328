/*
 * Converts AghsatM_Group rows between the SQLite entity and AghsatM_GroupBusiness, and gives the
 * base repository one nested mapper for both directions through MapFromDatabase and MapToDatabase.
 * Each single-item map returns null for a null source, makes a destination when none is passed,
 * and copies a fixed set of fields. Any exception is logged, and whatever destination it holds is
 * returned. List mapping is handed to MapperUtilities with the same mapper. Dispose sets the
 * mapper to null, so both mapping properties return null after it.
 */
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Aghsat;
using EntityCache.Entities.Accounting.Aghsat;
using Nito.AsyncEx;
using PacketParser.Entities;
using PacketParser.Mapping;
using static PacketParser.Utilities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting.Aghsat
{
    /// <summary>
    /// جدول گروه تسویه
    /// </summary>
    public class AghsatM_GroupPersistanceRepository : PersistenceRepository<AghsatM_GroupBusiness, EntityCache.Entities.Accounting.Aghsat.AghsatM_Group>, EntityCache.Core.Repository.Accounting.Aghsat.IAghsatM_GroupRepository
    {
        #region Protected Section

        /// <summary>
        /// Created with the repository and shared by both mapping directions until Dispose sets it
        /// to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion Protected Section

        public AghsatM_GroupPersistanceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
        }

        /// <summary>
        /// Only Dispose sets this, and it is never reset, so every later Dispose call returns at
        /// once.
        /// </summary>
        public bool IsDisposed { get; private set; } = false;
        /// <summary>
        /// Both flags are true, and the mapper copies Status and Modified in each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

       public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                // The flag is set before the base is disposed. If base.Dispose throws, the error
                // is logged, and a second call still returns early without retrying.
                IsDisposed = true;

                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Disposal errors are logged and not rethrown to the caller.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// This is the same object as MapToDatabase.
        /// </summary>
        public override IItemAsyncMapper<EntityCache.Entities.Accounting.Aghsat.AghsatM_Group, EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness, EntityCache.Entities.Accounting.Aghsat.AghsatM_Group> MapToDatabase => Mapper;

        class mapper : IItemAsyncMapper<AghsatM_GroupBusiness, EntityCache.Entities.Accounting.Aghsat.AghsatM_Group>, IItemAsyncMapper<EntityCache.Entities.Accounting.Aghsat.AghsatM_Group, AghsatM_GroupBusiness>
        {
            public async Task<EntityCache.Entities.Accounting.Aghsat.AghsatM_Group> MapAsync(string contextGuid, AghsatM_GroupBusiness source, EntityCache.Entities.Accounting.Aghsat.AghsatM_Group destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        // A destination that was passed in is not cleared: the caller gets null
                        // back, and its own object stays as it was.
                        destination = null;
                        return destination;
                    }
                    // Only Guid, Status, Sum, Count and Modified are copied. Other columns on a reused
                    // destination keep their previous values.
                    if (destination == null)
                        destination = new EntityCache.Entities.Accounting.Aghsat.AghsatM_Group();
                    //---
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Sum = source.Sum;
                    destination.Count = source.Count;
                    destination.Modified = source.Modified;

                }
                catch (Exception ex)
                {
                    // If a setter throws, the error is logged and the destination is still
                    // returned, holding only the fields set before the failure.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            public async Task<AghsatM_GroupBusiness> MapAsync(string contextGuid, EntityCache.Entities.Accounting.Aghsat.AghsatM_Group source, AghsatM_GroupBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // A new business object takes the context id through its constructor, and a
                    // reused one has ContextGuid overwritten, so the result carries the
                    // contextGuid passed here.
                    if (destination == null)
                        destination = new AghsatM_GroupBusiness(contextGuid);
                    else
                        destination.ContextGuid = contextGuid;

                    // These are the same five fields as the entity direction, and nothing else on
                    // a reused business object is changed.
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Sum = source.Sum;
                    destination.Count = source.Count;
                    destination.Modified = source.Modified;

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            public Task<List<EntityCache.Entities.Accounting.Aghsat.AghsatM_Group>> MapListAsync(string contextGuid, IEnumerable<AghsatM_GroupBusiness> source, List<EntityCache.Entities.Accounting.Aghsat.AghsatM_Group> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Hands the sequence, the context id and this mapper to
                // MapperUtilities.MapListAsync. The overload is picked by the element type of
                // source.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<AghsatM_GroupBusiness>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Entities.Accounting.Aghsat.AghsatM_Group> source, List<AghsatM_GroupBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // This is the reverse of the overload above, picked when source holds entities.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
