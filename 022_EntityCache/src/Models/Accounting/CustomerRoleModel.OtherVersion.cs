/*
 * Holds a customer role's identity, its names, price level name and description, plus its server
 * delivery status, which ServerStatusImage turns into an icon.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using EntityCache.Utilities;
using System;
using EntityCache.Business;
using PacketParser.Assistance.PacketMaker;
using PacketParser.DataBase;
using PacketParser.Entities.Interfaces.Global.Ordinals;
using static EntityCache.Repository.DefultRecords;
using PacketParser.Entities.Synchronization;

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
        /// Picks the icon by status. Sended and AdminedSend both show the delivered image, Failed
        /// shows the failed image, Sending shows the sent image, and SendingWithError shows the
        /// sent-error image. Any other value falls through to the none image.
        /// </summary>
        public byte[] ServerStatusImage
        {
            get
            {
                if (ServerStatus == ServerStatusForClient.Sended || ServerStatus == ServerStatusForClient.AdminedSend)
                    return ImageResourceManager.ServerStatusDelivered;
                else if (ServerStatus == ServerStatusForClient.Failed)
                    return ImageResourceManager.ServerStatusDeliveryFailed;
                else if (ServerStatus == ServerStatusForClient.Sending)
                    return ImageResourceManager.ServerStatusSent;
                else if (ServerStatus == ServerStatusForClient.SendingWithError)
                    return ImageResourceManager.ServerStatusSentError;
                else
                    return ImageResourceManager.ServerStatusNone;
            }
        }
    }
}
