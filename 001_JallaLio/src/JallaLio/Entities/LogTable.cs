/*
 * Maps log entries to the Acc_Log table and adds guarded disposal and JSON decoding on top of the
 * Serializable<ILog> base. Both disposal entry points run through Dispose(bool), which sets a
 * private flag before calling the base Dispose(). FromString turns any JSON text into a requested
 * type and returns a default value instead of throwing.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using JaegerMonitor = PacketParser.Entities.JaegerMonitor;

namespace JallaLio.Entities
{
    [Table("Acc_Log")]
    public class LogTable : Serializable<ILog>, ILog
    {
        private bool _isDisposed = false;

        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Boolean Status { get; set; }
        public DateTime DateM { get; set; }
        [Required]
        public string Message { get; set; }
        [Required]
        public string UserDescription { get; set; }
        public LogPartEnum LogPart { get; set; }
        public string SerializedData { get; set; }





        public override void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Reports disposed when either the base or this class's own flag is set; because it is
        /// declared with new, code holding a base-typed reference reads only the base value.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        public override void Dispose(bool disposing)
        {
            if (_isDisposed) { return; }
            // The flag is set before base.Dispose() runs, so any re-entry into this override
            // returns at once instead of looping.
            _isDisposed = true;
            base.Dispose();
        }




        public T FromString<T>(string data)
        {
            using var d1 = new JaegerMonitor(nameof(FromString));
            try
            {
                // Null or empty input, like a failed parse below, yields default(T), for example
                // null for a class or 0 for int, so a caller cannot tell a failure from missing
                // data.
                if (String.IsNullOrEmpty(data))
                {
                    return default;
                }
                return PacketParser.Json.FromJson<T>(data);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                return default;
            }
        }


    }
}
