namespace PacketParser.PosToPc.Belrotor.Classes
{
    /// <summary>
    /// بایت های ثابت قاب پیام: شروع (STX) و پایان (ETX)
    /// </summary>
    internal static class StaticBytes
    {
        public const byte STX = 2;
        public const byte ETX = 3;
    }
}
