namespace PacketParser.Settings.PayOnline
{
    /// <summary>
    /// اطلاعات درگاه پرداخت آنلاین زرین پال
    /// </summary>
    public class Zarinpal
    {
        /// <summary>
        /// حساب بانکی که پرداخت های این درگاه به آن ثبت می شود.
        /// </summary>
        public System.Guid GuidBank { get; set; } = System.Guid.Empty;
    }
}
