using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

/// <summary>
/// Actions of the BioWriteMetric packets (biometric data written to a device), numbered like
/// the other entity action enums.
/// </summary>
public enum BioWriteActions
{
    [PersianName("نامشخص")]
    Unknown = 0,

    [PersianName("درخواست ذخیره")]
    SaveRequest = 1,

    [PersianName("پاسخ به درخواست ذخیره")]
    SaveResponse = 2
}
