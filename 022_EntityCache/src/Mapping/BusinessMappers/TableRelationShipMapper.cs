/*
 * Copies relationship records between the cache's business entity and the web transport entity in
 * three directions: business to web, business to business, and web to business. Each single-item
 * MapAsync fills a destination the caller supplies, or creates one, by copying Guid, SanadGuid,
 * SanadType and Price. The directions that produce a business entity also stamp it with the
 * calling context's identifier. Each MapListAsync hands the whole sequence to MapperUtilities
 * together with this instance viewed through the matching interface, so list mapping reuses the
 * single-item overload for that direction.
 */
using PacketParser.Mapping;
using EntityCache.Business;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers
{
    public class TableRelationShipMapper : IItemAsyncMapper<TableRelationShipBusiness, WebTableRelationShip>, IItemAsyncMapper<TableRelationShipBusiness, TableRelationShipBusiness>, IItemAsyncMapper<WebTableRelationShip, TableRelationShipBusiness>
    {
        /// <summary>
        /// Shared instance for callers. The private setter stops outside code from replacing it,
        /// although the implicit public constructor still lets other instances be created.
        /// </summary>
        public static TableRelationShipMapper Instance { get; private set; } = new TableRelationShipMapper();

        #region Business To Transport

        /// <summary>
        /// The method is not async, so results are wrapped with Task.FromResult. Any exception
        /// therefore leaves the catch synchronously to the caller rather than inside a returned
        /// task.
        /// </summary>
        public Task<WebTableRelationShip> MapAsync(string contextGuid, TableRelationShipBusiness source, WebTableRelationShip destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    // A null source yields a null result even when the caller passed a
                    // destination, and that destination object is left unchanged.
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Passing an existing destination updates it in place, so the returned object is
                // the same reference the caller gave.
                if (destination == null)
                {
                    destination = new WebTableRelationShip();
                }
                destination.Guid = source.Guid;
                destination.SanadGuid = source.SanadGuid;
                destination.SanadType = source.SanadType;
                destination.Price = source.Price;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The bare throw rethrows with the original stack trace after Serilog has recorded
                // the exception.
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<WebTableRelationShip>> MapListAsync(string contextGuid, IEnumerable<TableRelationShipBusiness> source, List<WebTableRelationShip> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {

            // The cast selects which of the three implemented interfaces the helper sees, so it
            // calls the business-to-web MapAsync above for each item.
            return MapperUtilities.MapListAsync<TableRelationShipBusiness, WebTableRelationShip>(source, contextGuid, this as IItemAsyncMapper<TableRelationShipBusiness, WebTableRelationShip>, destination, tranName, 20);

        }

        #endregion

        #region Business To Business

        public Task<TableRelationShipBusiness> MapAsync(string contextGuid, TableRelationShipBusiness source, TableRelationShipBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    // The new business object receives contextGuid in its constructor. The
                    // assignment below repeats it so that a reused destination is also moved to
                    // this call's context.
                    destination = new TableRelationShipBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.SanadGuid = source.SanadGuid;
                destination.SanadType = source.SanadType;
                destination.Price = source.Price;
                destination.ContextGuid = contextGuid;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<TableRelationShipBusiness>> MapListAsync(string contextGuid, IEnumerable<TableRelationShipBusiness> source, List<TableRelationShipBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {

            return MapperUtilities.MapListAsync<TableRelationShipBusiness, TableRelationShipBusiness>(source, contextGuid, this as IItemAsyncMapper<TableRelationShipBusiness, TableRelationShipBusiness>, destination, tranName, 20);

        }

        #endregion

        #region  Transport To Business

        public Task<TableRelationShipBusiness> MapAsync(string contextGuid, WebTableRelationShip source, TableRelationShipBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new TableRelationShipBusiness(contextGuid);
                }

                // These are the same four fields as in the other directions. The web object
                // carries no context, so ContextGuid comes only from the argument.
                destination.Guid = source.Guid;
                destination.SanadGuid = source.SanadGuid;
                destination.SanadType = source.SanadType;
                destination.Price = source.Price;
                destination.ContextGuid = contextGuid;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<TableRelationShipBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTableRelationShip> source, List<TableRelationShipBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {

            return MapperUtilities.MapListAsync<WebTableRelationShip, TableRelationShipBusiness>(source, contextGuid, this as IItemAsyncMapper<WebTableRelationShip, TableRelationShipBusiness>, destination, tranName, 20);

        }


        #endregion
    }
}
