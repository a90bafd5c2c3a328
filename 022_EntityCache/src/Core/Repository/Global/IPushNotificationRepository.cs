/*
 * Declares the push notification repository. It adds a last-modified date query and a listing of
 * active notifications for one ENSource.
 */
using EntityCache.Business.Global;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;


namespace EntityCache.Core.Repository.Global
{
    public interface IPushNotificationRepository : IRepository<PushNotificationBusiness>
    {
        /// <summary>
        /// Returns a DateTime directly, not an entity.
        /// </summary>
        Task<DateTime> GetLastModifiedDate(CancellationToken token, string tranName);

        /// <summary>
        /// The source is given as an ENSource value.
        /// </summary>
        Task<IEnumerable<PushNotificationBusiness>> GetActiveNotifcation(ENSource source, CancellationToken token, string tranName);
    }
}
