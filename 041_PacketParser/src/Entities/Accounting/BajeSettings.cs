namespace PacketParser.Entities.Accounting
{
    /// <summary>
    /// Branch (Baje) settings that come with the user information: the menu level of the branch and
    /// whether it may use barcodes on invoices.
    /// </summary>
    public class BajeSettings
    {
        public BajeLevel BajeLevel { get; set; }
        public bool Barcode { get; set; }
    }
}
