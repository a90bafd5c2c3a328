namespace PacketParser.Settings.Accounting.UserSettings
{
    /// <summary>
    /// Three sort or order slots. Each is zero until it is set.
    /// </summary>
    public class UserOrderSettings
    {
        public short First { set; get; }
        public short Sencond { set; get; }
        public short Third { set; get; }
    }
}
