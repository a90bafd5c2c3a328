namespace PacketParser.Settings.Accounting.UserSettings
{
    /// <summary>
    /// Three sort or order slots. Each is zero until it is set.
    /// </summary>
    public class UserOrderSettings
    {
        public short First { set; get; }
        public short Sencond { set; get; }
        public short Third { set; get; }

        // The colours ("#RRGGBB") the invoice window takes for each kind of document and for the
        // rows it marks (order point, negative stock, linked production, cash settlement); set in
        // the order settings page. Empty keeps the window's own colour.
        public string OrderSellColor { get; set; } = "";
        public string OrderBuyColor { get; set; } = "";
        public string OrderBackSellColor { get; set; } = "";
        public string OrderBackBuyColor { get; set; } = "";
        public string OrderZayeatColor { get; set; } = "";
        public string PishFactorColor { get; set; } = "";
        public string OrderAmaniVorodColor { get; set; } = "";
        public string OrderAmaniKhorojColor { get; set; } = "";
        public string OrderPointColor { get; set; } = "";
        public string NegativeProductColor { get; set; } = "";
        public string RelatedTolidColor { get; set; } = "";
        public string TasvieNaghdiColor { get; set; } = "";
    }
}
