/*
 * Holds three static fields, shared process-wide, that any code can read or set.
 */
namespace ScaleDal_CSharp
{
    public class AccessSettings
    {
        public static short _scaleCount;
        internal static bool _TrueDataBase;
        public static short _clientNumber;

    }
}
