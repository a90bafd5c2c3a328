/*
 * Holds process-wide locks: a shared Locks instance, exposed through LocksInstance and held in
 * NestedLocks, plus static semaphores for areas such as database reads and writes, full-text words
 * and order saving.
 */
using System.Threading;
using PacketParser.Assistance;

namespace EntityCache
{
    public class Locks : BaseLocks
    {
        public static Locks LocksInstance { get { return NestedLocks.Instance; } }

        public Locks() : base(60)
        {
        }

        /// <summary>
        /// Each semaphore starts with one free slot and allows at most one, so only one holder
        /// enters at a time, and every wait must be matched by a release.
        /// </summary>
        public static SemaphoreSlim FullTextWordSemaphore { get; private set; } = new SemaphoreSlim(1, 1);

        public static SemaphoreSlim DbSemaphore { get; private set; } = new SemaphoreSlim(1, 1);

        public static SemaphoreSlim DbReadSemaphore { get; private set; } = new SemaphoreSlim(1, 1);

        public static SemaphoreSlim DbReadUserInfoSemaphore { get; private set; } = new SemaphoreSlim(1, 1);

        public static SemaphoreSlim TicketSemaphore { get; private set; } = new SemaphoreSlim(1, 1);

        /// <summary>
        /// این سامورفور برای ذخیره سازی سفارش می باشد
        /// </summary>
        public static SemaphoreSlim OrderSaveSemaphore { get; private set; } = new SemaphoreSlim(1, 1);

        private class NestedLocks
        {
            internal static readonly Locks Instance = new Locks();
        }
    }
}
