namespace PacketParser.Scale.Entities.Interfaces.Reports
{
    /// <summary>
    /// Summed sales row of the scale reports, per product and scale.
    /// </summary>
    public interface IReportTajmi
    {
        string PrdCode { get; set; }
        string PrdName { get; set; }
        int ScaleId { get; set; }
        double TotalQt { get; set; }
        decimal TotalSum { get; set; }
    }
}
