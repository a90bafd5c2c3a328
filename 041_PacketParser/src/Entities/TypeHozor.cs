namespace PacketParser.Entities
{
    /// <summary>
    /// Attendance and payroll level of a licence, stored as a short (Hozor_Hoghogh column). The
    /// activation messages give level n the code "حقوق n" for Hozor_Tardod, HoghoghAndDastmozd,
    /// HoghoghOverTime, HoghoghNobatCari and HoghoghAll_New in that order, so each of those names
    /// stands for the level of the same number; none and NONE are the unset value.
    /// </summary>
    public enum TypeHozor : short
    {
        [PersianName("-")] NONE = 0,
        [PersianName("حضور سطح یک")] Level1 = 1,
        [PersianName("حضور سطح دو")] Level2 = 2,
        [PersianName("حضور سطح سه")] Level3 = 3,
        [PersianName("حضور سطح چهار")] Level4 = 4,
        [PersianName("حضور سطح پنج")] Level5 = 5,

        [PersianName("-")] none = NONE,
        [PersianName("حضور سطح یک")] Hozor_Tardod = Level1,
        [PersianName("حضور سطح دو")] HoghoghAndDastmozd = Level2,
        [PersianName("حضور سطح سه")] HoghoghOverTime = Level3,
        [PersianName("حضور سطح چهار")] HoghoghNobatCari = Level4,
        [PersianName("حضور سطح پنج")] HoghoghAll_New = Level5
    }
}
