namespace PacketParser.Scale.Entities
{
    /// <summary>
    /// Pairs a scale Id with its number on the device.
    /// </summary>
    public struct ScaleResolutionResult
    {
        public int Id { get; set; }
        public int ScaleNumber { get; set; }

        // How the scale sends its weight and the factor its weights are multiplied by, as its settings row says.
        public string ReadWeightRegex { get; set; }
        public string ReadWeightRequest { get; set; }
        public PacketParser.Entities.EnReadWeightType ReadWeightType { get; set; }
        public decimal WeightZarib { get; set; }

        // The address the scale was resolved by; ScaleService's TCP listeners take the result apart in this order.
        public string Ip { get; set; }

        public void Deconstruct(out string ip, out int id, out int scaleNumber, out decimal weightZarib)
        {
            ip = Ip;
            id = Id;
            scaleNumber = ScaleNumber;
            weightZarib = WeightZarib;
        }
    }
}
