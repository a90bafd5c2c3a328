/*
 * Message sending choices with Persian labels: show the send form 0, send at once 1, disabled 2.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

public enum PayamakSendStatus
{
    [PersianName("نمایش فرم ارسال")]
    ShowSendForm = 0,

    [PersianName("ارسال فوری")]
    ImedSend = 1,

    [PersianName("غیرفعال")]
    Disable = 2
}
