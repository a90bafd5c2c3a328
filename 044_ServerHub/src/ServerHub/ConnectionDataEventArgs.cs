/*
 * Event data for one batch of received raw bytes, carrying the sender's address, connection id and
 * context; the debug builder Sb is marked ignored for Newtonsoft JSON and XML serialization.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;

namespace ServerHub
{
    public class ConnectionDataEventArgs : EventArgs
    {
        /// <summary>
        /// For Debug Only.
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public StringBuilder Sb { get; set; }
        /// <summary>
        /// Raw Received Data.
        /// </summary>
        public byte[] Data { get; set; }
        public string Ip { get; set; }
        /// <summary>
        /// Id of Connection.
        /// </summary>
        public string ConnectionUniqueId { get; set; }
        /// <summary>
        /// Connection Held when Dataflow Started.
        /// </summary>
		public WebContextHolder context { get; set; }

        public override string ToString()
        {
            using (var menter = new JaegerMonitor("ToString"))
            {
                try
                {
                    // The cast to object binds the call to the object extension method.
                    return ((object)this).ToStringJson();
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    // On any exception the error is logged and null is returned, so callers of
                    // ToString must handle null.
                    return null;
                }
            }
        }
    }
}
