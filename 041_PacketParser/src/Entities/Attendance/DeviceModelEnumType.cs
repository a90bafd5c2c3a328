namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// Model of an attendance device. Stored as a short (the Model columns are read with
    /// (DeviceModelEnumType)(short)). The device form names its model buttons with a "DI" prefix
    /// (ucDIEC160 shows "EC160", ucNP756P shows "NP756P") while the picture control switches on
    /// the plain names, so each "DI" name and each "P" name stands for the same value as the model
    /// it shows.
    /// </summary>
    public enum DeviceModelEnumType : short
    {
        EC160 = 0,
        ETC132 = 1,
        N1Hozor = 2,
        ETC130 = 3,
        EN130 = 4,
        NP2815 = 5,
        NP302 = 6,
        NP261 = 7,
        NP395 = 8,
        NP587 = 9,
        NP2000_CSL = 10,
        ZKTeco = 11,
        NP620 = 12,
        NP255 = 13,
        NP290 = 14,
        NP550 = 15,
        NP770 = 16,
        NP756 = 17,
        NP245 = 18,
        NP761 = 19,
        DIRETC132 = 20,
        DIRN1 = 21,
        DINP586 = 22,
        LgMonitorLan_761P_VisibleLight = 23,
        // The enrolment control's model (049 UcEnterEnroll opens its scan buttons for it alone).
        Hw_9 = 24,

        DIEC160 = EC160,
        DIETC132 = ETC132,
        DIN1 = N1Hozor,
        DINP2815 = NP2815,
        DINP302 = NP302,
        DINP261 = NP261,
        DINP395 = NP395,
        DINP587 = NP587,
        DIZKT = ZKTeco,
        NP756P = NP756,
        NP761P = NP761
    }
}
