using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

/// <summary>
/// File (WebFileInfo) packet actions: a file is saved whole (SaveRequest), or written in parts
/// (WriteRequest) and then joined (CommitRequest); each request has its response. Numbered like the
/// other action enums: 3 and 4 are skipped.
/// </summary>
public enum WebFileInfoCmd
{
    [PersianName("نامشخص")]
    Unknown = 0,

    [PersianName("درخواست ذخیره")]
    SaveRequest = 1,

    [PersianName("پاسخ به درخواست ذخیره")]
    SendSaveResponse = 2,

    [PersianName("درخواست خواندن")]
    ReadRequest = 5,

    [PersianName("سینک")]
    ReadResponse = 6,

    [PersianName("درخواست حذف")]
    DeleteRequest = 8,

    [PersianName("پاسخ به درخواست حذف")]
    SendDeleteResponse = 9,

    [PersianName("درخواست نوشتن بخش فایل")]
    WriteRequest = 10,

    [PersianName("پاسخ به درخواست نوشتن")]
    SendWriteResponse = 11,

    [PersianName("درخواست تکمیل فایل")]
    CommitRequest = 12,

    [PersianName("پاسخ به درخواست تکمیل")]
    SendCommitResponse = 13
}
