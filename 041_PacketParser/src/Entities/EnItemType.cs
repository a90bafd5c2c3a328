namespace PacketParser.Entities
{
    /// <summary>
    /// What the product list is opened to pick (the stock receipt line picks products).
    /// </summary>
    public enum EnItemType : short
    {
        Products = 0,
    }
}
