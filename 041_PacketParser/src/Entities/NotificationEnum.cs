using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

/// <summary>
/// Notification codes. Members in the two regions reuse the same numbers.
/// </summary>
public enum NotificationEnum : short
{
    /// <summary>A notice with no picture of its own (the main window's device checks): the notices' default picture.</summary>
    Default = 0,

    #region آماده سازی متن برای ساخت دکمه های پیامها
    [PersianName("دریافت ترددها")]
    ReceiveTaradodd = 1,

    [PersianName("ارتباط با دستگاه برقرار نیست")]
    NotConnectedToDevice = 2,

    [PersianName("تاریخ و زمان دستگاه نامعتبر است")]
    DateTimeDeviceInvalid = 3,

    [PersianName("عدم قرارداد شخص")]
    PersonHaveNotGharardad = 4,

    [PersianName("کد سخت افزار به شخصی نسبت داده نشده است")]
    HardWareCodeNotAssigned = 5,

    [PersianName("عملیات ثبت اثر انگشت کامل شد")]
    CompleteOperationEndrollData = 6,

    [PersianName("سینک ترددهای سرور با کلاینت")]
    ReceiveTaradodCloudBySync = 7,

    [PersianName("دریافت آنی تردد از سرور")]
    ReceiveTaradodCloudOnTime = 8,
    #endregion

    #region پیام های سیستمی
    [PersianName("بسیار خوب")]
    Ok = 1,

    [PersianName("لغو")]
    Cancel = 2,

    [PersianName("اطلاعات")]
    Information = 3,

    [PersianName("خطا")]
    Error = 4,

    [PersianName("اخطار")]
    Exclamtion = 5,

    /// <summary>A warning (the users' list's notice): the exclamation picture.</summary>
    warning = Exclamtion,

    /// <summary>An information (the person window's notice).</summary>
    INFORMATION = Information,

    [PersianName("سوال")]
    question = 6,

    [PersianName("پایان سینک")]
    EndSync = 7,

    [PersianName("در حال سینک")]
    Syncing = 8,

    [PersianName("شروع سینک")]
    StartSync = 9,

    [PersianName("بافر")]
    Buffer = 10,

    /// <summary>A punch was received and saved (the Ebio client's notice): the punches' button.</summary>
    TaradodShode = ReceiveTaradodd,

    /// <summary>A job ended well (the attendance windows' notices): the ok picture.</summary>
    Success = Ok,

    /// <summary>The attendance windows' notices (049 FrmDevice, FrmWaitGetDeviceInfo): a warning, a failure, an information.</summary>
    Warn = Exclamtion,
    Fail = Error,

    /// <summary>A record was saved (the insurance list's notice): the ok picture.</summary>
    ItemSuccessfullyRegistered = Ok,

    /// <summary>A notice for the user (the leave kinds' window): the information picture.</summary>
    Info = Information,

    /// <summary>A warning (the leave windows' notices): the warning picture.</summary>
    Warning = Exclamtion,

    /// <summary>Nothing to work on (the checkout's notice: the person has no contract on that date): the warning picture.</summary>
    DidNotSelectAnyOne = Exclamtion
    #endregion
}
