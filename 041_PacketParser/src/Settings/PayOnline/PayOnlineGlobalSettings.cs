namespace PacketParser.Settings.PayOnline
{
    /// <summary>
    /// Bank account each online payment gateway of the web shop is booked to.
    /// </summary>
    public class PayOnlineGlobalSettings
    {
        public Meldalix MellatPayOnline { get; set; } = new Meldalix();
        public Zarinpal ZarinpalPayOnline { get; set; } = new Zarinpal();
        public MelliPay MelliPayOnline { get; set; } = new MelliPay();
    }
}
