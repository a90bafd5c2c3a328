namespace EntityCache.Core
{
    /// <summary>
    /// Repositories the receipt save and resend paths use.
    /// </summary>
    public partial class AggregateSqlRepository
    {
        public global::EntityCache.Core.Repository.IReceptionReportRepository IReceptionReport { get; set; }
        /// <summary>The buffer of order vouchers, recalculated after a receipt is saved.</summary>
        public global::EntityCache.Core.Repository.IBufCalculatorRepository OrderSanad { get; set; }
        /// <summary>The buffer of transactions waiting to be sent, recalculated after a failed save.</summary>
        public global::EntityCache.Core.Repository.IBufCalculatorRepository WaitTransaction { get; set; }
    }
}
