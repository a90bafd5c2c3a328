namespace PacketParser.Entities
{
    /// <summary>
    /// The last second number (Id2) a user saved for each kind of document; the next document of
    /// that kind takes the number after it. Zero means none saved yet.
    /// </summary>
    public class LastSavedNumbers
    {
        public int LastReceptionId2 { get; set; }
        public int LastPardakhtId2 { get; set; }
        public int LastOrderSellId2 { get; set; }
        public int LastOrderBuyId2 { get; set; }
        public int LastOrderBackSellId2 { get; set; }
        public int LastOrderBackBuyId2 { get; set; }
        public int LastPishFactorId2 { get; set; }
        public int LastPreBuyId2 { get; set; }
        public int LastZayeatId2 { get; set; }
        public int LastAmaniVorodId2 { get; set; }
        public int LastAmaniKhorojId2 { get; set; }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
