/*
 * Holds process-wide locks: GpsCalcing admits one holder at a time, and LocksInstance is one
 * shared Locks created once by the runtime.
 */
using PacketParser.Assistance;
using System.Threading;

namespace BridaDor
{
    internal class Locks : BaseLocks
    {
        public static SemaphoreSlim GpsCalcing { get; private set; } = new SemaphoreSlim(1, 1);

        public Locks() : base(60)
        {
        }
        public static Locks LocksInstance { get => NestedLocks.Instance; }
        private class NestedLocks { internal static readonly Locks Instance = new Locks(); }
    }
}
