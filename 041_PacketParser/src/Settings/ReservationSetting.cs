/*
 * Reservation settings carrying a single status id, which is zero by default.
 */
namespace PacketParser.Settings
{
    namespace Accounting
    {
        public class ReservationSetting
        {
            public int StatusId { get; set; }
        }
    }
}
