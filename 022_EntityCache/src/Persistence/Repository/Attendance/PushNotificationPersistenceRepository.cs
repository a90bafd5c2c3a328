/*
 * Reads push notifications from the local SQLite table through the shared async connection and
 * copies them into business objects for the current context. The overload that takes a source and
 * a token keeps rows of that source whose time window covers the current local time. It orders
 * them newest first, logs any failure and returns null in that case.
 */
using System.Linq;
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

        public override IItemAsyncMapper<PushNotification, PushNotificationBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<PushNotificationBusiness, PushNotification> MapToDatabase => throw new NotImplementedException();

        #endregion IPersistenceRepository<PushNotificationBusiness, PushNotification> Members ...

        #region IPushNotificationRepository Members ...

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


        /// <summary>
        /// Notifications of the source that have started and not yet expired, newest first,
        /// copied by hand since this repository has no mapper. Failures are logged and give null.
        /// </summary>
        public async Task<IEnumerable<PushNotificationBusiness>> GetActiveNotifcation(ENSource source, CancellationToken token, string tranName)
        {
            try
            {
                // The clock is read once, so both ends of the window are checked against the same
                // instant; DateTime.Now is local time, so the stored Date and ExpireDate are
                // compared with a local value.
                var now = DateTime.Now;
                // A row counts as active when Date <= now <= ExpireDate, with both ends inclusive;
                // at 10:00, a row dated 09:00 that expires at 10:00 is returned, and one that
                // expires at 09:59 is not. The sqlite-net query applies the filter and the sort,
                // so only matching rows are loaded.
                var rows = await AsyncConnection.Table<PushNotification>()
                    .Where(q => q.Source == source && q.Date <= now && q.ExpireDate >= now)
                    .OrderByDescending(q => q.Date).ToListAsync();
                var ret = new List<PushNotificationBusiness>();
                foreach (var q in rows)
                {
                    // The constructor receives the context's Guid; the initializer then sets the
                    // row's own Guid along with eight other copied fields.
                    ret.Add(new PushNotificationBusiness(Context.Guid)
                    {
                        Guid = q.Guid, Message = q.Message, Title = q.Title, Type = q.Type, DisplayCount = q.DisplayCount,
                        Source = q.Source, Date = q.Date, ExpireDate = q.ExpireDate, ModifiedDate = q.ModifiedDate
                    });
                }
                return ret;
            }
            catch (Exception ex)
            {
                // A query or copy failure is logged and becomes null, while no active rows give an
                // empty list, so callers can tell the two apart.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
    }
}
