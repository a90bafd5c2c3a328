/*
 * Static fields shared across the process: a scale count, a client number and an internal flag.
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
