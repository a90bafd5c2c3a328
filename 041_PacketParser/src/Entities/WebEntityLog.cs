using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

/// <summary>
/// The kind of record a cashier log entry is about, where the document type alone does not tell it.
/// Kept in the database as a short.
/// </summary>
public enum WebEntityLog : short
{
    [PersianName("نامشخص")]
    None = 0,

    [PersianName("ویرایش اطلاعات قفل")]
    Lk_Info_Edit = 1
}
