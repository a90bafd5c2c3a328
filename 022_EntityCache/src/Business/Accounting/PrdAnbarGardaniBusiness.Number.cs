namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// The sheet number and voucher number in the get/set form the persistence mapping uses, and the
    /// send form the sync interface names.
    /// </summary>
    public partial class PrdAnbarGardaniBusiness
    {
        public int GetNumber() => Number;
        public void SetNumber(int value) => Number = value;
        public void SetSanadNumber(int value) => SanadNo = value;

        /// <summary>The sync form of Send2ServerAsync: sends without waiting on a transaction.</summary>
        public System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> Send2ServerAsync(
            System.Threading.CancellationToken token, PacketParser.Entities.EnSystem system, PacketParser.Entities.Priority priority)
            => Send2ServerAsync(token, system, null, priority);
    }
}
