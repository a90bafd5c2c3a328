/*
 * Holds one timed measurement as event data: start time set at creation, duration, bounds, run
 * count, memory figures and length-capped class and function labels.
 */
using PacketParser.Entities.Interfaces;
using System;


namespace PacketParser.Entities
{
    public class WebPerfMonitor : System.EventArgs, IPerfMonitor, IDisposable
    {
        public DateTime Start { get; set; } = DateTime.Now;
        public int Duration { get; set; }
        public int Min { get; set; } = 0;

        public int Max { get; set; } = int.MaxValue;
        public string UserDescription { get; set; } = "";
        public int ExcuteCount { get; set; } = 1;

        private string className = "";

        public string ClassName
        {
            // The stored value is kept whole; reads cut it to 200 characters, and null returns
            // null because its length counts as 0.
            get { return (className?.Length ?? 0) <= 200 ? className : className.Substring(0, 200); }
            set { className = value; }
        }

        private string funcName = "";

        public string FuncName
        {
            get { return (funcName?.Length ?? 0) <= 200 ? funcName : funcName.Substring(0,200); }
            set { funcName = value; }
        }
        public long MinMemory { get; set; }

        public long MaxMemory { get; set; }

        public long MemoryUsage { get; set; }



        /// <summary>
        /// Empty hook; subclasses can override it to release resources when Dispose() runs.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public virtual void Dispose()
        {
            Dispose(true);
        }
    }
}
