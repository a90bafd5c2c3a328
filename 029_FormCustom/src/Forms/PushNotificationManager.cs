/*
 * Keeps the push notifications of one context guid and source in step with a web service.
 * UpdatePushNotificationAsync first runs SaveNewNotificationToLocalAsync, which fetches only
 * entries newer than the last stored modification date and saves them. It then replaces
 * NotificationList with the active notifications read back from local storage. Because the save
 * step swallows its own errors, the list is refreshed from whatever is already stored even when
 * the service cannot be reached.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global;
using PacketParser.Entities;
using PacketParser.Entities.Global;
using PacketParser.Entities.Interfaces;

namespace FormCustom.Forms
{
    public class PushNotificationManager: IHasContext
    {
        public string ContextGuid { get; private set; }

        public ENSource Source { get; private set; }

        /// <summary>
        /// The list is replaced as a whole on each successful update rather than appended to. It is
        /// null before the first update.
        /// </summary>
        public List<EntityCache.Business.Global.PushNotificationBusiness> NotificationList { get; private set; }
        public PushNotificationManager(string contextGuid, ENSource source)
        {
            this.ContextGuid = contextGuid;
            this.Source = source;
        }

        public async Task UpdatePushNotificationAsync(CancellationToken token)
        {
            try
            {
                // Saving comes first, so newly downloaded notifications are already stored when
                // the active list is read.
                await this.SaveNewNotificationToLocalAsync(token);
                var activeNotificationsList = 
                await EntityCache.Business.Global.PushNotificationBusiness.GetActiveNotificationAsync(this.ContextGuid,this.Source);
                // A null result is turned into an empty list so that readers never see null after
                // a successful reload.
                this.NotificationList = activeNotificationsList == null ? new() : activeNotificationsList.ToList();
            }
            catch (System.Exception exception)
            {
                // When reading the active list fails, NotificationList keeps its previous value.
                Serilog.Log.Error(exception, "");
            }
          
        }
        private async Task SaveNewNotificationToLocalAsync(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // This date is the lower bound of the incremental download. Only notifications
                // modified after it are requested.
                var newNotificationFromApi = await EntityCache.Business.Global.PushNotificationBusiness
                  .GetLastModifiedDateAsync(this.ContextGuid);
                var newApiNotifications = await
                    PacketParser.Global.PushNotification.WebPushNotificationClient.GetFromApi(newNotificationFromApi,
                                                                                                this.Source);
                // The mapping passes ContextGuid so each business object is created for this
                // context before it is saved.
                var webNotifications = await PacketParser.Mapping.MapperUtilities
                  .MapListAsync<WebPushNotification,
                                  EntityCache.Business.Global.PushNotificationBusiness>
                                  (newApiNotifications.value,
                                  this.ContextGuid,
                                  EntityCache.Mapping.Global.PushNotificationMapper.Instance);
                // A cancellation that arrives during the download or the mapping discards the
                // downloaded batch. The next update requests it again, because the stored date has
                // not moved.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                foreach (var newApiNotification in webNotifications)
                {
                    // Each notification is saved in sequence. If a save fails, the rest of the
                    // batch is skipped and the failure is logged.
                    await newApiNotification.SaveAsync();
                }
            }
            catch (System.Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }

        }
    }
}
