namespace PacketParser.Settings.Accounting
{
    /// <summary>
    /// روش حسابداری اسناد: the branch-style (Iranian school) books or the plain accounting books.
    /// </summary>
    public enum CalculationMethod : short
    {
        IranianSchool = 0,
        HesabdariSchool = 1
    }
}
