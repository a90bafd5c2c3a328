/*
 * Exposes one shared Locks instance through LocksInstance, held in a nested class's static field
 * and built with 60.
 */
using PacketParser.Assistance;


namespace ScaleDal_CSharp
{
    public class Locks : BaseLocks
    {
        private class NestedLocks
        {
            internal static readonly Locks Instance = new Locks();
        }
        public static Locks LocksInstance
        {
            get { return NestedLocks.Instance; }
        }

        public Locks() : base(60)
        {
        }
    }
}
