namespace PacketParser.Definitions
{
    /// <summary>The waiters' time-outs (milliseconds) that the main server's data classes (044 ServerHub.Dal) name.</summary>
    public static class ConstNumbers
    {
        public const int PacketWaiterTimeOut10Second = 10000;
        public const int PacketWaiterTimeOut5Minute = 300000;
    }
}
