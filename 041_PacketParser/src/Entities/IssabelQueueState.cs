/*
 * State of an Issabel queue: normal 0, warning 1 and error 2, rising with severity.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum IssabelQueueState : short
    {
        [PersianName("عادی")]
        Normal = 0,
        [PersianName("هشدار")]
        Warning = 1,
        [PersianName("خطا")]
        Error = 2,
    }
}
