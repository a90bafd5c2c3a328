using PacketParser.Assistance;

namespace ScaleDal_CSharp
{
    /// <summary>
    /// Shares static settings fields across the process.
    /// </summary>
    public class AccessSettings
    {
        public static short _scaleCount;
        internal static bool _TrueDataBase;
        public static short _clientNumber;
        public AccessSettings()
        {
        }
    }

    /// <summary>
    /// A BaseLocks subclass built with the value 60.
    /// </summary>
    public class Locks : BaseLocks
    {

        public Locks() :  base (60){

        }


        /// <summary>
        /// All callers get the same Locks object, held by the nested class below.
        /// </summary>
        public static Locks  LocksInstance => NestedLocks.Instance;

        private class NestedLocks
        {
            /// <summary>
            /// This static initializer creates the single shared Locks.
            /// </summary>
            internal static readonly Locks Instance=new Locks();
        }
    }
}
