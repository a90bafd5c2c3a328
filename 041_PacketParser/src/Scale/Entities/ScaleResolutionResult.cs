namespace PacketParser.Scale.Entities
{
    /// <summary>
    /// Pairs a scale Id with its number on the device.
    /// </summary>
    public struct ScaleResolutionResult
    {
        public int Id { get; set; }
        public int ScaleNumber { get; set; }
    }
}
