/*
 * Carries a customer role's names, price level, description and server status, and turns that
 * status into one of the shared status images kept as static properties on ImageResourceManager.
 */
using System;
using EntityCache.Utilities;
using PacketParser.Entities;

namespace EntityCache.Models.Accounting
{
    public class CustomerRoleModel
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public string WordPressName { get; set; }

        public string PriceLevelName { get; set; }
        public string Description { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }

        /// <summary>
        /// Delivered and Received share one image. Every status not matched below, including None
        /// and any other enum value, falls back to ServerStatusNone. The bytes come from static
        /// auto-properties, so the result is null until something assigns them.
        /// </summary>
        public byte[] ServerStatusImage
        {
            get
            {
                if (ServerStatus == ServerStatusForClient.Delivered || ServerStatus == ServerStatusForClient.Received)
                {
                    return ImageResourceManager.ServerStatusDelivered;
                }
                if (ServerStatus == ServerStatusForClient.DeliveryFailed)
                {
                    return ImageResourceManager.ServerStatusDeliveryFailed;
                }
                if (ServerStatus == ServerStatusForClient.Sent)
                {
                    return ImageResourceManager.ServerStatusSent;
                }
                if (ServerStatus == ServerStatusForClient.SentError)
                {
                    return ImageResourceManager.ServerStatusSentError;
                }
                return ImageResourceManager.ServerStatusNone;
            }
        }
    }
}
