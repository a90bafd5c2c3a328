namespace PacketParser
{
    /// <summary>
    /// Constants that quantity and amount checks compare against. ZeroValue is an int so that it
    /// compares with double quantities (stock counts) and decimal amounts alike.
    /// </summary>
    public static class ConstValue
    {
        public const int ZeroValue = 0;
    }
}
