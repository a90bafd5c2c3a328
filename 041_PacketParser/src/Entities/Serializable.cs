using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    /// <summary>
    /// Base of the records that travel or are stored as text: ToString(bool) writes the record as
    /// JSON and FromString reads it back. Records drop their event handlers when disposed; a
    /// derived record overrides Dispose(bool) for that and calls the base, which marks it disposed.
    /// </summary>
    public abstract class Serializable<T> : IDisposable
    {
        [XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get; protected set; }

        /// <summary>Reads a record from the JSON that ToString(bool) wrote.</summary>
        public static T FromString(string data)
        {
            return Json.FromJson<T>(data);
        }

        /// <summary>The record as JSON, indented or on one line; "" when it cannot be written.</summary>
        public string ToString(bool indented)
        {
            return Json.ToStringJson(this, indented);
        }

        public virtual void Dispose()
        {
            Dispose(true);
        }

        public virtual void Dispose(bool disposing)
        {
            IsDisposed = true;
        }
    }
}
