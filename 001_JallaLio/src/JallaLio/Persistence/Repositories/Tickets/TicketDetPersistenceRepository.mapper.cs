/*
 * Copies ticket detail data both ways between the database entity and the business object, plus
 * list versions that hand each item to MapperUtilities with this mapper. A null source gives null;
 * a null destination is created, otherwise the given one is filled in place. The directions
 * differ: entity-to-business also copies DateM, stamps the context guid and parses MetaData JSON
 * into TicketMetaData. Business-to-entity serializes MetaData, or stores an empty string when it
 * is null. In both directions the cancel-text exception becomes OperationCanceledException, and
 * other exceptions are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Tickets
{
    internal partial class TicketDetPersistenceRepository : PersistenceRepository<EntityCache.Business.Tickets.TicketDetBusiness, JallaLio.Entities.Tickets.TicketDet>, EntityCache.Core.Repository.Tickets.ITicketDetRepository
    {
        /// <summary>
        /// Implementing both interfaces lets one instance back both repository mapping properties.
        /// </summary>
        private class mapper : PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Tickets.TicketDetBusiness, JallaLio.Entities.Tickets.TicketDet>, PacketParser.Mapping.IItemAsyncMapper<JallaLio.Entities.Tickets.TicketDet, EntityCache.Business.Tickets.TicketDetBusiness>
        {
            /// <summary>Maps the business to the database.</summary>
            /// <param name="contextGuid">The context unique identifier.</param>
            /// <param name="source">The source.</param>
            /// <param name="destination">The destination.</param>
            /// <param name="tranName">Name of the tran.</param>
            /// <returns></returns>
            public async Task<JallaLio.Entities.Tickets.TicketDet> MapAsync(string contextGuid, EntityCache.Business.Tickets.TicketDetBusiness source, JallaLio.Entities.Tickets.TicketDet destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source returns null even when a destination was passed; that
                    // destination object is left unchanged.
                    if (source is null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination is null)
                    {
                        destination = new JallaLio.Entities.Tickets.TicketDet();
                    }

                    // DateM is not written in this direction, so an existing entity keeps its
                    // DateM and a new one keeps the default.
                    destination.Guid = source.Guid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.IsSeen = source.IsSeen;
                    // The enum cast is by numeric value, so value 2 on the business side is stored
                    // as value 2 in the entity type; both enums must keep matching numbers.
                    destination.SourceType = (PacketParser.Entities.EnTargetType)source.SourceType;
                    destination.SourceGuid = source.SourceGuid;
                    destination.Description = source.Description;
                    // Null MetaData is stored as an empty string. The reverse mapping skips empty
                    // strings, so a null survives a round trip.
                    if (source.MetaData != null)
                    {
                        destination.MetaData = PacketParser.Json.ToStringJson(source.MetaData);
                    }

                    else
                    {
                        destination.MetaData = "";
                    }

                    return destination;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    // Logged exceptions are rethrown unchanged, so callers still see the original
                    // failure.
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    {
                        throw;
                    }
                }
            }

            /// <summary>Maps the database to the business.</summary>
            /// <param name="contextGuid">The context unique identifier.</param>
            /// <param name="source">The source.</param>
            /// <param name="destination">The destination.</param>
            /// <param name="tranName">Name of the tran.</param>
            /// <returns></returns>
            public Task<EntityCache.Business.Tickets.TicketDetBusiness> MapAsync(string contextGuid, JallaLio.Entities.Tickets.TicketDet source, EntityCache.Business.Tickets.TicketDetBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                // The monitor spans this single-item mapping and is disposed when the method
                // returns.
                using var monitor = new PacketParser.Entities.JaegerMonitor();
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination is null)
                    {
                        // contextGuid goes to the constructor and is also assigned just below, so
                        // a reused destination also picks up the current context guid.
                        destination = new EntityCache.Business.Tickets.TicketDetBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.IsSeen = source.IsSeen;
                    // This is a numeric cast back into the business enum, the mirror of the
                    // business-to-entity mapping.
                    destination.SourceType = (PacketParser.Entities.TicketTargetEnum)source.SourceType;
                    destination.SourceGuid = source.SourceGuid;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    // With null or empty MetaData, nothing is assigned. A new object keeps its
                    // constructor default, and a reused destination keeps whatever MetaData it
                    // already had.
                    if (!string.IsNullOrEmpty(source.MetaData))
                    {
                        // Malformed JSON makes FromJson throw; the exception is logged and
                        // rethrown by the handler below.
                        destination.MetaData = PacketParser.Json.FromJson<PacketParser.Entities.MetaData.TicketMetaData>(source.MetaData);
                    }
                    // The work is synchronous, so the result is wrapped in an already-completed
                    // task.
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    {
                        throw;
                    }
                }
            }

            /// <summary>Maps the list.</summary>
            /// <param name="contextGuid">The context unique identifier.</param>
            /// <param name="source">The source.</param>
            /// <param name="destination">The destination.</param>
            /// <param name="tranName">Name of the tran.</param>
            /// <param name="token">The token.</param>
            public Task<List<JallaLio.Entities.Tickets.TicketDet>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.Tickets.TicketDetBusiness> source, List<JallaLio.Entities.Tickets.TicketDet> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Each item in the list is mapped through this mapper's single-item MapAsync for
                // business-to-entity.
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            /// <summary>Maps the list.</summary>
            /// <param name="contextGuid">The context unique identifier.</param>
            /// <param name="source">The source.</param>
            /// <param name="destination">The destination.</param>
            /// <param name="tranName">Name of the tran.</param>
            /// <param name="token">The token.</param>
            public Task<List<EntityCache.Business.Tickets.TicketDetBusiness>> MapListAsync(string contextGuid, IEnumerable<JallaLio.Entities.Tickets.TicketDet> source, List<EntityCache.Business.Tickets.TicketDetBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // GetAllAsync in the repository calls this to turn queried rows into business
                // objects.
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
