/*
 * Log entity mapped to table Acc_Log, keyed by Guid, with Message and UserDescription required.
 * Disposal runs once: a private flag guards the body, and IsDisposed reports either that flag or
 * the base state. FromString<T> parses JSON inside a JaegerMonitor scope and returns default(T) on
 * empty input or on any exception, which it logs first.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities
{
    [Table("Acc_Log")]
    public class Log : Serializable<ILog>, ILog
    {
        private bool _isDisposed;

        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public DateTime DateM { get; set; }

        [Required]
        public string Message { get; set; }

        [Required]
        public string UserDescription { get; set; }
        public LogPartEnum LogPart { get; set; }

        public string SerializedData { get; set; }



        public virtual void Dispose() => Dispose(true);
        /// <summary>
        /// True when either the base type or this class has been disposed.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        public override void Dispose(bool disposing)
        {
            // The flag is set before calling the base, so a second Dispose call returns at once.
            if (_isDisposed) return;
            _isDisposed = true;
            base.Dispose();
        }

        public T FromString<T>(string data)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Null or empty input skips parsing and yields default(T): null for reference
                    // types, zero for numbers.
                    if (string.IsNullOrEmpty(data))
                        return default;
                    return PacketParser.Json.FromJson<T>(data);

                }
                catch (Exception ex)
                {
                    // Any parse failure is logged and swallowed, so callers get default(T) just as
                    // for empty input.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return default;
                }
            }
        }



    }
}
