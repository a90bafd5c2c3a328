/*
 * Persists SanadStatusReportUpdates rows through the inherited PersistenceSyncRepository, which
 * receives the transaction context from the constructor. This class adds only three things: a
 * two-way mapper, true values for HasStatus and HasModified, and a Dispose that runs once. The
 * mapper copies the same sixteen fields in each direction, and only the business side also
 * receives ContextGuid. After Dispose the mapping properties return null, because the mapper
 * reference is cleared.
 */
using JallaLio;
using JallaLio.Persistence;
using JallaLio.Model;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core.Repository.Accounting;
using Microsoft.Data.SqlClient;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using System.Linq;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting
{
    internal class SanadStatusReportUpdatesPersistenceRepository : PersistenceSyncRepository<SanadStatusReportUpdatesBusiness, SanadStatusReportUpdates>, ISanadStatusReportUpdatesRepository
    {
        #region Constructor 

        /// <summary>
        /// Makes the Dispose body run only on the first call.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Both properties hand out the same mapper instance, which handles both directions.
        /// </summary>
        public override IItemAsyncMapper<SanadStatusReportUpdates, SanadStatusReportUpdatesBusiness> MapFromDatabase { get { return this.Mapper; } }
        public override IItemAsyncMapper<SanadStatusReportUpdatesBusiness, SanadStatusReportUpdates> MapToDatabase { get { return this.Mapper; } }
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// Both flags are reported true for this entity, which does carry Status and Modified
        /// fields that the mapper copies.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        public SanadStatusReportUpdatesPersistenceRepository(ContextHolder db) : base(db)
        {

        }
        #endregion

        #region Methods

        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                // Clearing the mapper leaves both mapping properties null for any use after
                // disposal.
                this.Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Disposal errors are logged and not rethrown.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region Mapping

        /// <summary>
        /// Stateless and shared. A new column has to be added to both MapAsync methods, or it will
        /// round-trip in one direction only.
        /// </summary>
        private class mapper : IItemAsyncMapper<SanadStatusReportUpdatesBusiness, SanadStatusReportUpdates>,
                                       IItemAsyncMapper<SanadStatusReportUpdates, SanadStatusReportUpdatesBusiness>
        {
            public Task<SanadStatusReportUpdates> MapAsync(string contextGuid, SanadStatusReportUpdatesBusiness source, SanadStatusReportUpdates destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source maps to null.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new SanadStatusReportUpdates();

                    // Guid is copied as-is, so the entity keeps the business object's identity and
                    // no new key is made here.
                    destination.Guid = source.Guid;
                    destination.AsGuid = source.AsGuid;
                    destination.Modified = source.Modified;
                    destination.AsType = source.AsType;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                    destination.StatusId = source.StatusId;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Ordinal = source.Ordinal;
                    destination.DateM = source.DateM;
                    destination.ServerStatus = source.ServerStatus;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Two exact message texts are turned into OperationCanceledException. All
                    // other errors are logged and rethrown.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            public Task<SanadStatusReportUpdatesBusiness> MapAsync(string contextGuid, SanadStatusReportUpdates source, SanadStatusReportUpdatesBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new SanadStatusReportUpdatesBusiness(contextGuid);

                    // Overwrites any ContextGuid the caller's destination already held.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.AsGuid = source.AsGuid;
                    destination.Modified = source.Modified;
                    destination.AsType = source.AsType;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                    destination.StatusId = source.StatusId;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Ordinal = source.Ordinal;
                    destination.DateM = source.DateM;
                    destination.ServerStatus = source.ServerStatus;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Same handling as the other direction: two message texts become
                    // OperationCanceledException, and everything else is logged and rethrown.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            public Task<List<SanadStatusReportUpdates>> MapListAsync(string contextGuid, IEnumerable<SanadStatusReportUpdatesBusiness> source, List<SanadStatusReportUpdates> destination = null, string tranName = "", CancellationToken token = default)
            {
                // List mapping reuses this mapper through the extension method. The token is not
                // passed on.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<SanadStatusReportUpdatesBusiness>> MapListAsync(string contextGuid, IEnumerable<SanadStatusReportUpdates> source, List<SanadStatusReportUpdatesBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
        #endregion



    }
}
