/*
 * Converts sanad status log records both ways between the database entity SanadStatusLog and the
 * cached SanadStatusLogBusiness object, copying the same seven fields in each direction. Each
 * single-item MapAsync does all its work at once and wraps the result with Task.FromResult, so
 * nothing inside is awaited. The list overloads pass the whole sequence to
 * MapperUtilities.MapListAsync with this instance as the item mapper, so element conversion goes
 * through the two MapAsync methods here.
 */
using EntityCache.Business.Accounting.Factor;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Factor;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Factor
{
    /// <summary>
    /// One class implements both directions, so a single instance can be handed to MapperUtilities
    /// for either list overload.
    /// </summary>
    internal class mapper :
         IItemAsyncMapper<SanadStatusLogBusiness, SanadStatusLog>
        , IItemAsyncMapper<SanadStatusLog, SanadStatusLogBusiness>
    {
        public Task<SanadStatusLogBusiness> MapAsync(
          string contextGuid,
           SanadStatusLog source,
          SanadStatusLogBusiness destination = null,
          string tranName = "",
          CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result, even when the caller passed a destination to
                // fill.
                if (source == null)
                {


                    destination = null;
                    return Task.FromResult(destination);
                }

                // A destination the caller passes is updated in place; a new business object is
                // created for the context only when none is given.
                if (destination == null)
                    destination = new SanadStatusLogBusiness(contextGuid);

                // Set again so that a reused destination takes the caller's context; for a freshly
                // created one it repeats the constructor argument.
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
                // The exception is logged and not rethrown, so the caller gets whatever the
                // destination held when it failed, possibly only partly filled.
                Log.Error(ex, "");
            }
            return Task.FromResult(destination);
        }

        public Task<SanadStatusLog> MapAsync(
        string contextGuid,
         SanadStatusLogBusiness source,
        SanadStatusLog destination = null,
        string tranName = "",
        CancellationToken token = new CancellationToken())
        {
            try
            {
                if (source == null)
                {


                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new SanadStatusLog();

                // The entity has no ContextGuid, so only the seven data fields are copied this
                // way.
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
                Log.Error(ex, "");
            }
            return Task.FromResult(destination);
        }

        public Task<List<SanadStatusLogBusiness>> MapListAsync(
           string contextGuid,
           IEnumerable<SanadStatusLog> source,
           List<SanadStatusLogBusiness> destination = null,
           string tranName = "",
           CancellationToken token = new CancellationToken())
        {
            // Each element goes through this instance's SanadStatusLog to SanadStatusLogBusiness
            // MapAsync, and any existing destination list is passed along.
            return MapperUtilities.MapListAsync<SanadStatusLog, SanadStatusLogBusiness>(source, contextGuid, this,
                destination, tranName, (short)20);
        }

        public Task<List<SanadStatusLog>> MapListAsync(
          string contextGuid,
          IEnumerable<SanadStatusLogBusiness> source,
          List<SanadStatusLog> destination = null,
          string tranName = "",
          CancellationToken token = new CancellationToken())
        {
            // The reverse list mapping, built the same way with the business-to-entity MapAsync as
            // the item mapper.
            return MapperUtilities.MapListAsync<SanadStatusLogBusiness, SanadStatusLog>(source, contextGuid, this,
                destination, tranName, (short)20);
        }
    }
}
