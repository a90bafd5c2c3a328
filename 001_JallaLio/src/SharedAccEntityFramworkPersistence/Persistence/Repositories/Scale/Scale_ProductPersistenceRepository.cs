/*
 * Persists scale products through the shared generic PersistenceRepository by supplying the
 * per-type piece it takes: a mapper between the Scale_ProductBusiness model and the Scale_Product
 * entity. A single private nested mapper instance serves both MapFromDatabase and MapToDatabase,
 * and the HasStatus and HasModified overrides report true. The mapper copies the same eleven
 * fields in either direction. Dispose drops the mapper before disposing the base repository.
 */
using EntityCache.Business.Scale;
using EntityCache.Core;
using EntityCache.Core.Repository.Scale;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Scale;
using SharedAccEntityFramworkPersistence.Persistence.Repositories;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
    internal class Scale_ProductPersistenceRepository : JallaLio.Persistence.PersistenceRepository<Scale_ProductBusiness, Scale_Product>, IScale_ProductRepository, IDisposable
    {
        /// <summary>
        /// Both mapping properties return the same Mapper object, which implements both directions;
        /// since Dispose sets Mapper to null, they return null after disposal.
        /// </summary>
        public override IItemAsyncMapper<Scale_Product, Scale_ProductBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<Scale_ProductBusiness, Scale_Product> MapToDatabase => Mapper;
        /// <summary>
        /// Both flags are true, and the mapper carries Status and Modified across in each
        /// direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        private mapper Mapper { get; set; } = new mapper();
        public Scale_ProductPersistenceRepository(JallaLio.ContextHolder db) : base(db)
        { }

        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // IsDisposed is set before any work, so a repeat call returns at once, and a
                // failed first attempt is logged, not thrown, and not retried.
                if (IsDisposed == true)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        /// <summary>
        /// Each call copies fields onto either the given destination or a new object and keeps
        /// nothing between calls, so one instance can serve every call of this repository.
        /// </summary>
        private class mapper : IItemAsyncMapper<Scale_Product, Scale_ProductBusiness>
        , IItemAsyncMapper<Scale_ProductBusiness, Scale_Product>
        {
            #region Product
            public Task<Scale_ProductBusiness> MapAsync(string contextGuid, Scale_Product source, Scale_ProductBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    // A null source gives a null result even when a destination was passed in;
                    // that destination is left untouched.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new Scale_ProductBusiness(contextGuid);
                    // Fields are copied one by one, so a field added to both types must be added
                    // here and in the reverse overload, or it is dropped on that side.
                    destination.Name = source.Name;
                    destination.Code = source.Code;
                    destination.GroupGuid = source.GroupGuid;
                    destination.VahedGuid = source.VahedGuid;
                    destination.IsWeight = source.IsWeight;
                    destination.Price = source.Price;
                    destination.Barcode = source.Barcode;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Description = source.Description;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Errors whose message contains either of these texts are reported as
                    // OperationCanceledException, the same type rethrown above; all other errors
                    // are logged and rethrown unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Reverse direction: copies the same eleven fields into the entity, which is created
            /// without a context Guid.
            /// </summary>
            public Task<Scale_Product> MapAsync(string contextGuid, Scale_ProductBusiness source, Scale_Product destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new Scale_Product();
                    destination.Name = source.Name;
                    destination.Code = source.Code;
                    destination.GroupGuid = source.GroupGuid;
                    destination.VahedGuid = source.VahedGuid;
                    destination.IsWeight = source.IsWeight;
                    destination.Price = source.Price;
                    destination.Barcode = source.Barcode;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Description = source.Description;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Same conversion of the two message texts into OperationCanceledException as
                    // in the other overload.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<Scale_ProductBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_Product> source, List<Scale_ProductBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // List mapping is delegated to MapperUtilities.MapListAsync, handing it this
                // mapper and passing the optional destination list along as given.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<Scale_Product>> MapListAsync(string contextGuid, IEnumerable<Scale_ProductBusiness> source, List<Scale_Product> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Reverse list mapping, delegated the same way.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            #endregion
        }




    }
}
