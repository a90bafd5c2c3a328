namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// The sheet number and voucher number in the get/set form the persistence mapping uses.
    /// </summary>
    public partial class PrdAnbarGardaniBusiness
    {
        public int GetNumber() => Number;
        public void SetNumber(int value) => Number = value;
        public void SetSanadNumber(int value) => SanadNo = value;
    }
}
