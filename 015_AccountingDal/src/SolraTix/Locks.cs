/*
 * Two process-wide semaphores, each admitting only one holder at a time.
 */
using System.Threading;

namespace SolraTix
{
    internal static class Locks
    {
        public static SemaphoreSlim DbSemaphore { get; private set; } = new SemaphoreSlim(1, 1);
        public static SemaphoreSlim FileSemaphore { get; private set; } = new SemaphoreSlim(1, 1);
    }
}
