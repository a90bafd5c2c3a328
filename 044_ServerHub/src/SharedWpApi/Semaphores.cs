using System;
using System.Threading;
using PacketParser;
using System.Collections.Concurrent;

namespace SharedWpApi
{
    /// <summary>
    /// Per-instance state for serializing product loads.
    /// </summary>
    public class Semaphores
    {
        /// <summary>
        /// store last 
        /// </summary>
        public DateTime productLoadLastCached { get; set; } = DateTime.Now.AddDays(-1);       

        /// <summary>
        /// Capacity 1 lets only one holder in at a time.
        /// </summary>
        public SemaphoreSlim productLoadSemaphore { get; set; } = new SemaphoreSlim(1, 1);

        /// <summary>The shop link's lock (its connection's WordPressSemaphore): one call to the shop at a time.</summary>
        public SemaphoreSlim Wp { get; set; }
    }
}
