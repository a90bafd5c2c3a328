using static PacketParser.PersianNameAttribute;
namespace PacketParser.Entities;

/// <summary>
/// Attendance and payroll licence levels. Free is -1, so it sorts below None and every numbered
/// level.
/// </summary>
public enum Level_Hozor : short
{
    [PersianName("بدون قفل")]
    Free = -1,

    [PersianName("نامشخص")]
    None = 0,

    [PersianName("حضور-غیاب و حقوق - دستمزد سطح 1")]
    Level1 = 1,

    [PersianName("حضور-غیاب و حقوق - دستمزد سطح 2")]
    Level2 = 2,

    [PersianName("حضور-غیاب و حقوق - دستمزد سطح 3")]
    Level3 = 3,

    [PersianName("حضور-غیاب و حقوق - دستمزد سطح 4")]
    Level4 = 4,

    [PersianName("حضور-غیاب و حقوق - دستمزد سطح 5")]
    Level5 = 5,

    // Names the desktop licence checks (028 JALLEDEX) use: the states without a code.
    NotActive = 6,
    Restricted = 7,
    demo = 8,
    // The attendance start (046 FrmStart) stops on this one: the licence check gave no answer.
    [PersianName("قفل شناسایی نشد")]
    NotDetect = 9,
    // The tiers the shift-coding windows (049) keep their advanced options for; no licence answer read here names
    // them, so those options stay off.
    ShomareHozor = 10,
    PersonnelManager = 11,
    // The tier the settings window (049 FrmSetting) keeps its hourly-work options for; no licence answer read here
    // names it, so those options stay off.
    Level_TakhsisSaatkari = 12
}
