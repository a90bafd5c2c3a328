/*
 * Exposes one shared ClsEbio, created by the static constructor.
 */
namespace PacketParser.Attendance
{
    public class ClsEbio
    {
        static ClsEbio()
        {
            Instance = new ClsEbio();
        }
        public static ClsEbio Instance { get; }
    }
}
