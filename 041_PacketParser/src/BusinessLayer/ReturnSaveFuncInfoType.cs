namespace PacketParser.BusinessLayer
{
    /// <summary>
    /// Kind of one message that a ReturnedSaveFuncInfo carries.
    /// </summary>
    public enum ReturnSaveFuncInfoType : short
    {
        Error = 0,
        Warning = 1,
        Information = 2
    }
}
