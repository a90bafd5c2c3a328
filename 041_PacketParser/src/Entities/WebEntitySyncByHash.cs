/*
 * Records the sync state of one entity, keyed by EntityPart and Guid: when sync last ran, whether
 * it succeeded, its message, and how many tries were made.
 */
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    /// <summary>
    /// Sync bookkeeping for one entity.
    /// </summary>
    public class WebEntitySyncByHash : Serializable<WebEntitySyncByHash>
    {
        public EntityPart EntityType { get; set; }

        public Guid EntityGuid { get; set; }

        public DateTime SyncTime { get; set; }

        public string LastSyncResultMessage { get; set; }

        public short SyncTryCount { get; set; }

        public bool LastSyncResult { get; set; }

        [XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get; private set; }
    }
}
