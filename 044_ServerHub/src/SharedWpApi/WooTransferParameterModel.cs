using PacketParser.Entities;

namespace SharedWpApi
{
    /// <summary>
    /// What the tracking link of a saved shop order carries (encrypted into its URL by EncriptDecriptUrlData): the
    /// department, the user who saved it and the shop record it points at.
    /// </summary>
    public class WooTransferParameterModel
    {
        public short DepId { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public WooEntityType WooEntityType { get; set; }
        public int WooItemId { get; set; }
    }
}
