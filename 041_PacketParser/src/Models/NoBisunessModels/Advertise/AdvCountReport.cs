namespace PacketParser.Models.NoBisunessModels.Advertise
{
    /// <summary>
    /// The number of advertisements sent on one day (DateSh, solar date).
    /// </summary>
    public class AdvCountReport
    {
        public string DateSh { get; set; }
        public int Count { get; set; }
    }
}
