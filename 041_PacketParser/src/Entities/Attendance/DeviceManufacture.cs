namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// Maker (and protocol family) of an attendance device; it picks how the program talks to
    /// the device. Ebio and EbioDevice name the same maker.
    /// </summary>
    public enum DeviceManufacture : short
    {
        Ebio = 0,
        Sybenix = 1,
        DynamicSybenix = 2,
        LKTeco = 3,
        Cm03_String = 4,
        Lan_VisibleLight_NP761Plus = 5,

        EbioDevice = Ebio
    }
}
