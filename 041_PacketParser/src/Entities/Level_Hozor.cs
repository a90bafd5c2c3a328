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

    // Names the desktop licence checks (028 JALLEDEX) use: the five code levels (checked from
    // ultimate down to noAuto), then the states without a code.
    Level_1 = Level1,
    Level_2 = Level2,
    Level_3 = Level3,
    Level_4 = Level4,
    Level_5 = Level5,
    ultimate = Level1,
    Pishrafteh = Level2,
    motavaset = Level3,
    sade = Level4,
    noAuto = Level5,
    NotActive = 6,
    Restricted = 7,
    demo = 8
}
