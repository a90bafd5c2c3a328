/*
 * Provides a single shared Locks, a BaseLocks built with 60. A nested class's static constructor
 * creates it on first use of LocksInstance.
 */
using PacketParser.Assistance;

namespace ScaleDal_CSharp;

public class Locks : BaseLocks
{
    public Locks() : base(60)
    {
    }

    private class NestedLocks
    {
        internal static readonly Locks Instance;

        static NestedLocks()
        {
            Instance = new Locks();
        }

        public NestedLocks()
        {
        }
    }

    public static Locks LocksInstance => NestedLocks.Instance;
}
