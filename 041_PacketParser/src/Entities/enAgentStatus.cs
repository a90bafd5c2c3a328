/*
 * Short-backed agent states: labelled None 0 through Ready 4, then unlabelled RingWaiting 5 and
 * SendEvent 6.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnAgentStatus : short
    {
        [PersianName("نامشخص")]
        None = 0,

        [PersianName("مزاحم نشوید")]
        Dnd = 1,

        [PersianName("زنگ خوردن")]
        Ringing = 2,

        [PersianName("در حال مکالمه")]
        Bussy = 3,

        [PersianName("آزاد")]
        Ready = 4,
        // Members CallingLog (JallaLio) names.
        RingWaiting = 5,
        SendEvent = 6,
    }
}
