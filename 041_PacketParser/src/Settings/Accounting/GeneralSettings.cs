namespace PacketParser.Settings.Accounting
{
    /// <summary>
    /// General display settings of the sale panel (033 Sell_/UC/UCFactor): the caption shown before
    /// the invoice's party for a sale and for a sales return.
    /// </summary>
    public class GeneralSettings
    {
        public DocumentTitleSetting SellTitle { get; set; } = new DocumentTitleSetting();
        public DocumentTitleSetting BackSellTitle { get; set; } = new DocumentTitleSetting();
    }

    /// <summary>Mode 0 shows the default caption; mode 1 shows Title (when it is not empty).</summary>
    public class DocumentTitleSetting
    {
        public int Mode { get; set; }
        public string Title { get; set; } = "";
    }
}
