/*
 * Describes one recorded change to an entity: its type, Guid, action, payload, row version and
 * checksum. It can raise OnCreated to async handlers until it is disposed. Dispose sets the
 * disposed flag and drops every handler. After that, RaiseCreatedevent throws
 * ObjectDisposedException instead of calling them. Reading ContextGuid always throws
 * NotSupportedException.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PacketParser.Entities.Synchronization
{
    public class WebSyncEntityChangeHistory : IDisposable, PacketParser.Entities.Interfaces.IHasContext
    {
        private bool _isDisposed;

        public event Func<object, WebSyncEntityChangeHistory, Task> OnCreated;

        [XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed => this._isDisposed;

        public long ChangeId { get; set; }
        public EntityPart EntityType { get; set; }
        public Guid EntityGuid { get; set; }
        public short ActionType { get; set; }
        public string Payload { get; set; }
        public int RowVersion { get; set; }
        public int? LastModifiedByHashId { get; set; }
        public DateTime ChangeDate { get; set; }
        public byte[] Checksum { get; set; }

        public string ContextGuid => throw new NotSupportedException();

        public Task RaiseCreatedevent(object sender, WebSyncEntityChangeHistory e)
        {
            if (!this.IsDisposed)
                return Utilities.RaiseEvent(OnCreated, sender, e);
            throw new ObjectDisposedException("WebSyncEntityChangeHistory is disposed!!");
        }

        public void Dispose()
        {
            try
            {
                // A second Dispose call returns here without doing anything.
                if (this._isDisposed)
                    return;
                this._isDisposed = true;
                // Clearing the event releases this object's references to its subscribers.
                this.OnCreated = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
