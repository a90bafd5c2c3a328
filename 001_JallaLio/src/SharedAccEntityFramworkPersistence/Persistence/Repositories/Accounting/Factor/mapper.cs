/*
 * Converts sanad status log records between the persistence entity and the business object in both
 * directions, copying the same seven fields each way. The single-item MapAsync methods do the
 * copying and complete synchronously. The list overloads hand the sequence and this instance to
 * MapperUtilities.MapListAsync. In both directions a null source yields null, and exceptions are
 * logged rather than thrown.
 */
using EntityCache.Business.Accounting.Factor;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Factor
{
    /// <summary>
    /// One instance implements both mapper interfaces, so the C# overload chosen by the source
    /// argument's type decides the direction.
    /// </summary>
    internal class mapper : IItemAsyncMapper<SanadStatusLogBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Factor.SanadStatusLog>, IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.Factor.SanadStatusLog, SanadStatusLogBusiness>
    {
        public async Task<SanadStatusLogBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Accounting.Factor.SanadStatusLog source, SanadStatusLogBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null even when the caller passed a destination, so that
                // object is not handed back.
                if (source == null)
                {
                    destination = null;
                    return await Task.FromResult(destination);
                }

                // A business object supplied by the caller is filled in place; otherwise a new one
                // is created bound to contextGuid.
                if(destination == null)
                    destination = new SanadStatusLogBusiness(contextGuid);
                // Assigned again because a reused destination may belong to another context.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.AsGuid = source.AsGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.AsType = source.AsType;
                destination.NewStatus = source.NewStatus;
                destination.DateM = source.DateM;
                destination.Ordinal = source.Ordinal;
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the method returns destination
                // filled only up to the field that failed.
                WebErrorLog.Instance.StartLog(ex);
            }
            return await Task.FromResult(destination);
        }

        public async Task<SharedAccEntityFramworkPersistence.Entities.Accounting.Factor.SanadStatusLog> MapAsync(string contextGuid, SanadStatusLogBusiness source, SharedAccEntityFramworkPersistence.Entities.Accounting.Factor.SanadStatusLog destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Same rule as the other direction: a null source gives null, whatever destination
                // was passed.
                if (source == null)
                {
                    destination = null;
                    return await Task.FromResult(destination);
                }

                // The entity has no context, so unlike the business object it is built with the
                // parameterless constructor and no ContextGuid is set.
                if (destination == null)
                    destination = new SharedAccEntityFramworkPersistence.Entities.Accounting.Factor.SanadStatusLog();

                destination.Guid = source.Guid;
                destination.AsGuid = source.AsGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.AsType = source.AsType;
                destination.NewStatus = source.NewStatus;
                destination.DateM = source.DateM;
                destination.Ordinal = source.Ordinal;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return await Task.FromResult(destination);
        }

        /// <summary>
        /// Entity-to-business list mapping, delegated to MapperUtilities with this mapper and the
        /// caller's destination list and tranName.
        /// </summary>
        public async Task<List<SanadStatusLogBusiness>> MapListAsync(string contextGuid, IEnumerable<SharedAccEntityFramworkPersistence.Entities.Accounting.Factor.SanadStatusLog> source, List<SanadStatusLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Business-to-entity list mapping through the same utility.
        /// </summary>
        public async Task<List<SharedAccEntityFramworkPersistence.Entities.Accounting.Factor.SanadStatusLog>> MapListAsync(string contextGuid, IEnumerable<SanadStatusLogBusiness> source, List<SharedAccEntityFramworkPersistence.Entities.Accounting.Factor.SanadStatusLog> destination = null, string tranName = "", CancellationToken token = default)
        {
            return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
