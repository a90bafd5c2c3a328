namespace PacketParser.Entities.SerializeData
{
    /// <summary>
    /// Default marketer (bazaryab) setting of a tafsil group, kept as JSON in the group's
    /// BazaryabDefaultGuidData column.
    /// </summary>
    public class DefualtBazaryabGuidInTafsilGroup
    {
        // The ledger (Moein) accounts of the group's marketer sales and returns, slots 1 to 4.
        public System.Guid MoeinBazaryabSell1 { get; set; }
        public System.Guid MoeinBazaryabSell2 { get; set; }
        public System.Guid MoeinBazaryabSell3 { get; set; }
        public System.Guid MoeinBazaryabSell4 { get; set; }
        public System.Guid MoeinBazaryabBackSell1 { get; set; }
        public System.Guid MoeinBazaryabBackSell2 { get; set; }
        public System.Guid MoeinBazaryabBackSell3 { get; set; }
        public System.Guid MoeinBazaryabBackSell4 { get; set; }
    }
}
