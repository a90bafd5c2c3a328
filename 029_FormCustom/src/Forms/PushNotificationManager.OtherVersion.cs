/*
 * Refreshes push notifications for one context and source. It downloads, from a web API, the
 * notifications changed since the newest locally stored modification date, maps them to business
 * objects and saves each one. It then reloads the active notifications from local storage into
 * NotificationList. Each step catches and logs its own exceptions, so a failed download still lets
 * the reload run. NotificationList stays null until the first reload succeeds.
 */
using EntityCache.Business.Global;
using WeltaTix;
using PacketParser.Entities;
using PacketParser.Entities.Global;
using PacketParser.Entities.Interfaces;
using PacketParser.Global.PushNotification;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Mapping.Global;

namespace FormCustom.Forms
{
    public class PushNotificationManager : IHasContext
    {
        public string ContextGuid { get; private set; }
        public ENSource Source { get; private set; }
        public List<PushNotificationBusiness> NotificationList { get; private set; }
        public PushNotificationManager(string contextGuid, ENSource source)
        {
            ContextGuid = contextGuid;
            Source = source;
        }
        public async Task UpdatePushNotificationAsync(CancellationToken token)
        {
            try
            {
                await SaveNewNotificationToLocalAsync(token);

                // A null result becomes an empty list, so callers can enumerate it after an update
                // without a null check.
                NotificationList = (await PushNotificationBusiness.GetActiveNotificationAsync(ContextGuid, Source))?.ToList() ?? new List<PushNotificationBusiness>();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SaveNewNotificationToLocalAsync(CancellationToken token)
        {
            try
            {
                // The token is checked only here and after mapping. The API call gets no token, so
                // a cancellation during the download is noticed only after it returns, and the
                // mapped items are then dropped without being saved.
                if (token.IsCancellationRequested) return;
                // The innermost await runs first: it reads the last modified date, passes that
                // date and Source to the API, and maps the response's value into business objects
                // for this context.
                var list = await MapperUtilities.MapListAsync<WebPushNotification, PushNotificationBusiness>(
                    (await WebPushNotificationClient.GetFromApi(
                        await PushNotificationBusiness.GetLastModifiedDateAsync(ContextGuid), Source)).value,
                    ContextGuid, PushNotificationMapper.Instance);
                if (token.IsCancellationRequested) return;
                foreach (var no in list)
                {
                    // Items are saved one at a time. An exception partway through leaves the
                    // earlier items saved and is logged by the catch below.
                    await no.SaveAsync();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
