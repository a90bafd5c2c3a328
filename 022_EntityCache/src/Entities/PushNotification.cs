/*
 * An internal SQLite row keyed by Guid. It holds notification text and title, a type, a display
 * count, a source, and issue, expiry and modified dates.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;
using SQLite;
using System;

namespace EntityCache.Entities
{
    internal class PushNotification : IPushNotification, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public string Message { get; set; }
        public string Title { get; set; }
        public EnPushNotificationType Type { get; set; }
        public short DisplayCount { get; set; }
        public ENSource Source { get; set; }
        public DateTime Date { get; set; }
        public DateTime ExpireDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        /// <summary>
        /// Expression-bodied with no setter, so Status always reads true and cannot be assigned.
        /// </summary>
        public bool Status => true;
    }
}
