/*
 * Writes a Gift business object into its persistence entity. A null source gives null; otherwise a
 * supplied entity is filled in place, or a new one is created. Status, Guid, Modified, Title,
 * Discription and Type are copied directly, while DetailList and MetaData are stored as JSON
 * strings. Any error is logged and rethrown.
 */
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Gift;
using EntityCache.Business.Accounting.Result;
using EntityCache.Core.Repository.Accounting.Gift;
using EntityCache.Core.Repository.Accounting.Result;
using EntityCache.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Gift;
using SharedAccEntityFramworkPersistence.Persistence;
using System;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Parsers;
using EntityCache.Core;
using System.Linq.Expressions;
using EntityCache.Core.Repository.Accounting.Coding;
using EntityCache.Core.Repository;
using EntityCache.Business.Accounting.Coding;
using PacketParser.Entities.Interfaces.Accounting;
using System.Threading;
using EntityCache.Entities.Master;
using PacketParser.Entities.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Gift
{
    internal class GiftPersistanceRepository : JallaLio.Persistence.PersistenceSyncRepository<GiftBusiness, Entities.Accounting.Gift.Gift>, IGiftRepository
    {
        #region Mapping
        /// <summary>
        /// Declared as a mapper for both directions. The MapAsync below handles business to entity.
        /// </summary>
        private class mapper : IItemAsyncMapper<Entities.Accounting.Gift.Gift, GiftBusiness>, IItemAsyncMapper<GiftBusiness, Entities.Accounting.Gift.Gift>
        {
            /// <summary>
            /// The work runs synchronously, and the result is returned inside a completed task.
            /// </summary>
            public Task<Entities.Accounting.Gift.Gift> MapAsync(string contextGuid, GiftBusiness source, Entities.Accounting.Gift.Gift destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        // A supplied destination is not touched when the source is null.
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        destination = new Entities.Accounting.Gift.Gift();
                    }
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Title = source.Title;
                    destination.Discription = source.Discription;
                    destination.Type = source.Type;
                    // Serialized to text with the JSON helper's logging switched off, so the
                    // entity holds the string form of the value rather than the value itself.
                    destination.DetailList = Json.ToStringJson(source.DetailList, isLoggingEnable: false);
                    destination.MetaData = Json.ToStringJson(source.MetaData, isLoggingEnable: false);
                    return Task.FromResult(destination);
                }
                catch (Exception exp)
                {
                    // Logged, then rethrown with its original stack trace. There is no special
                    // path for cancellation here.
                    WebErrorLog.Instance.StartLog(exp);
                    throw;
                }

            }
        }

        #endregion

    }
}
