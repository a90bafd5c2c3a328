/*
 * Converts scale write-memory message records between the database entity
 * Scale_Message_WriteMemory and the business object Scale_Message_WriteMemoryBusiness, for a
 * repository built on PersistenceRepository. One private mapper instance implements both
 * directions and is handed to the base class through MapFromDatabase and MapToDatabase, so reads
 * and writes share it. Each direction copies the same eighteen properties one by one, and list
 * mapping is delegated to MapperUtilities with that same mapper. Dispose clears the mapper once,
 * and after that both mapper properties return null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Persistence;
using EntityCache.Business.Scale;
using EntityCache.Core.Repository.Scale;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Scale;
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
    internal class Scale_Message_WriteMemoryPersistenceRepository : PersistenceRepository<Scale_Message_WriteMemoryBusiness, Scale_Message_WriteMemory>, IScale_Message_WriteMemoryRepository
    {
        /// <summary>
        /// Both directions return the same object, since the nested mapper implements both
        /// interface pairs.
        /// </summary>
        public override IItemAsyncMapper<Scale_Message_WriteMemory, Scale_Message_WriteMemoryBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<Scale_Message_WriteMemoryBusiness, Scale_Message_WriteMemory> MapToDatabase => Mapper;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Created along with the repository and set to null in Dispose, so any mapping requested
        /// after disposal gets a null mapper.
        /// </summary>
        private mapper Mapper { get; set; } = new();
        public Scale_Message_WriteMemoryPersistenceRepository(ContextHolder db) : base(db)
        {

        }
        public override void Dispose()
        {
            try
            {
                // The flag is set before base.Dispose runs, so a repeated call returns here even
                // if the base disposal threw the first time.
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Any failure during disposal is logged here and not passed on to the caller.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private class mapper : IItemAsyncMapper<Scale_Message_WriteMemory, Scale_Message_WriteMemoryBusiness>,
           IItemAsyncMapper<Scale_Message_WriteMemoryBusiness, Scale_Message_WriteMemory>
        {
            /// <summary>
            /// Maps from the database entity to the business object. With a null destination, a new
            /// business object is built with contextGuid. When a destination is given, its
            /// properties are overwritten in place and the same instance is returned. The copying
            /// is synchronous, and its result is wrapped in a completed task.
            /// </summary>
            public Task<Scale_Message_WriteMemoryBusiness> MapAsync(string contextGuid, Scale_Message_WriteMemory source, Scale_Message_WriteMemoryBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives a null result even when a destination was passed, and
                    // that destination object is left untouched.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new Scale_Message_WriteMemoryBusiness(contextGuid);
                    // Every property is copied as is. A property added to both types must be added
                    // here and in the reverse MapAsync, or it will be dropped in one direction
                    // without any error.
                    destination.Guid = source.Guid;
                    destination.ScaleGuid = source.ScaleGuid;
                    destination.Code = source.Code;
                    destination.Barcode = source.Barcode;
                    destination.Name = source.Name;
                    destination.UnitPrice = source.UnitPrice;
                    destination.DateM = source.DateM;
                    destination.Expiredate = source.Expiredate;
                    destination.ST = source.ST;
                    destination.Vazni = source.Vazni;
                    destination.NextTry = source.NextTry;
                    destination.TryCount = source.TryCount;
                    destination.MaxTryCount = source.MaxTryCount;
                    destination.Parametr1 = source.Parametr1;
                    destination.Parametr2 = source.Parametr2;
                    destination.Parametr3 = source.Parametr3;
                    destination.Parametr4 = source.Parametr4;
                    destination.MemoryNumber = source.MemoryNumber;
                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation passes through unchanged and is not logged, because it is
                    // caught before the general handler below.
                    throw;
                }
                catch (Exception ex)
                {
                    // An error whose message contains either of these texts is replaced by a new
                    // OperationCanceledException without the original as inner exception, so
                    // callers see a cancellation and nothing is logged.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                         (ex.Message.Contains("Invalid operation. The connection is closed.")))
                    {
                        throw new OperationCanceledException();
                    }
                    // Any other error is logged and then rethrown with its original stack.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Maps from the business object to the database entity, mirroring the method above. A
            /// new entity is made with its parameterless constructor, because it takes no
            /// contextGuid.
            /// </summary>
            public Task<Scale_Message_WriteMemory> MapAsync(string contextGuid, Scale_Message_WriteMemoryBusiness source, Scale_Message_WriteMemory destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // When a tracked entity is passed as destination, it is updated in place
                    // rather than replaced.
                    destination ??= new Scale_Message_WriteMemory();
                    destination.Guid = source.Guid;
                    destination.ScaleGuid = source.ScaleGuid;
                    destination.Code = source.Code;
                    destination.Barcode = source.Barcode;
                    destination.Name = source.Name;
                    destination.UnitPrice = source.UnitPrice;
                    destination.DateM = source.DateM;
                    destination.Expiredate = source.Expiredate;
                    destination.ST = source.ST;
                    destination.Vazni = source.Vazni;
                    destination.NextTry = source.NextTry;
                    destination.TryCount = source.TryCount;
                    destination.MaxTryCount = source.MaxTryCount;
                    destination.Parametr1 = source.Parametr1;
                    destination.Parametr2 = source.Parametr2;
                    destination.Parametr3 = source.Parametr3;
                    destination.Parametr4 = source.Parametr4;
                    destination.MemoryNumber = source.MemoryNumber;
                }
                catch (OperationCanceledException ex)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                         (ex.Message.Contains("Invalid operation. The connection is closed.")))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Maps a whole sequence by passing this mapper, which handles each item, and the
            /// optional destination list to MapperUtilities.
            /// </summary>
            public Task<List<Scale_Message_WriteMemoryBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_Message_WriteMemory> source, List<Scale_Message_WriteMemoryBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<Scale_Message_WriteMemory>> MapListAsync(string contextGuid, IEnumerable<Scale_Message_WriteMemoryBusiness> source, List<Scale_Message_WriteMemory> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
