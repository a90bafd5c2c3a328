using System.Threading;
namespace EntityCache.Persistence.Repository.Attendance
{
    #region using ...

    using EntityCache.Business.Global;
    using EntityCache.Core.Repository.Global;
    using EntityCache.Entities;
    using PacketParser.Entities;
    using PacketParser.Mapping;
    using SQLite;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    #endregion using ...

    /// <summary>
    /// Notification store with neither status nor modified-date tracking. Every data member throws,
    /// so only construction and the two flags are usable.
    /// </summary>
    internal class PushNotificationPersistenceRepository : PersistenceRepository<PushNotificationBusiness, PushNotification>, IPushNotificationRepository
    {
        #region Constructor ...

        public PushNotificationPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
        }

        #endregion Constructor ...

        #region IPersistenceRepository<PushNotificationBusiness, PushNotification> Members ...

        public override bool HasStatus => false;

        public override bool HasModified => false;

        /// <summary>
        /// The mappers throw when accessed, so any base-class path that maps rows fails on this
        /// repository.
        /// </summary>
        public override IItemAsyncMapper<PushNotification, PushNotificationBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<PushNotificationBusiness, PushNotification> MapToDatabase => throw new NotImplementedException();

        #endregion IPersistenceRepository<PushNotificationBusiness, PushNotification> Members ...

        #region IPushNotificationRepository Members ...

        /// <summary>
        /// Not implemented; every call throws NotImplementedException.
        /// </summary>
        public Task<IEnumerable<PushNotificationBusiness>> GetActiveNotifcation(string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<DateTime> GetLastModifiedDate(string tranName)
        {
            throw new NotImplementedException();
        }

        #endregion IPushNotificationRepository Members ...
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<DateTime> GetLastModifiedDate(CancellationToken token, string tranName = null) => GetLastModifiedDate(tranName);

    }
}
