/*
 * Persists SanadArchives records through the synchronizing base repository and converts them to
 * and from SanadArchivesBusiness objects with one nested mapper that implements both directions.
 * The base repository reads MapFromDatabase and MapToDatabase, which both point at the same mapper
 * instance until Dispose clears it. Each map call copies the same fourteen fields one by one and
 * reuses a destination the caller supplies. Errors are logged through WebErrorLog, while failures
 * whose message looks like a cancellation are turned into OperationCanceledException.
 */
using JallaLio;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting.Sanad;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Sanad
{
    internal class SanadArchivesPersistenceRepository : PersistenceSyncRepository<SanadArchivesBusiness, SanadArchives>, ISanadArchivesRepository
    {
        /// <summary>
        /// Set by the first Dispose call and never cleared; it is read-only from outside.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Both directions return the one nested mapper, so they turn null together after Dispose.
        /// </summary>
        public override IItemAsyncMapper<SanadArchives, SanadArchivesBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<SanadArchivesBusiness, SanadArchives> MapToDatabase => Mapper;
        /// <summary>
        /// Both flags are true here; the base repository reads them, and their effect is defined
        /// there.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        private mapper Mapper { get; set; } = new mapper();

        public SanadArchivesPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        public override void Dispose()
        {
            try
            {
                // Repeat calls return early. The flag is set before base.Dispose, so a base that
                // throws is not retried, and the exception is logged, not rethrown.
                if (IsDisposed)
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

        #region Map
        /// <summary>
        /// Stateless two-way mapper; each MapAsync copies the same fourteen fields and completes
        /// synchronously through Task.FromResult.
        /// </summary>
        private class mapper : IItemAsyncMapper<SanadArchivesBusiness, SanadArchives>, IItemAsyncMapper<SanadArchives, SanadArchivesBusiness>
        {
            public Task<SanadArchives> MapAsync(string contextGuid, SanadArchivesBusiness source, SanadArchives destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source maps to a null result even when a destination was passed in;
                    // that destination object is left as it was.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is updated in place and returned, so the caller gets
                    // back its own object.
                    if (destination == null)
                        destination = new SanadArchives();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.AsType = source.AsType;
                    destination.AsGuid = source.AsGuid;
                    destination.Price = source.Price;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    destination.Data = source.Data;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // A failure whose message contains either text becomes a bare
                    // OperationCanceledException, which drops the original exception and skips the
                    // log; any other failure is logged and rethrown.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<SanadArchivesBusiness> MapAsync(string contextGuid, SanadArchives source, SanadArchivesBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // Business objects are created with the contextGuid passed to the mapper,
                    // which the database direction does not use.
                    if (destination == null)
                        destination = new SanadArchivesBusiness(contextGuid);

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.AsType = source.AsType;
                    destination.AsGuid = source.AsGuid;
                    destination.Price = source.Price;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    destination.Data = source.Data;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// The list overloads defer to MapperUtilities.MapListAsync, passing this mapper for
            /// each item's conversion along with contextGuid, the optional destination list and
            /// tranName.
            /// </summary>
            public Task<List<SanadArchives>> MapListAsync(string contextGuid, IEnumerable<SanadArchivesBusiness> source, List<SanadArchives> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<SanadArchivesBusiness>> MapListAsync(string contextGuid, IEnumerable<SanadArchives> source, List<SanadArchivesBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion
    }
}
