namespace PacketParser.Scale.Entities.Interfaces.Reports
{
    /// <summary>
    /// Summed sales row of the scale reports, per product and day.
    /// </summary>
    public interface IReportTajmi_Daily
    {
        string DateSh { get; set; }
        string PrdCode { get; set; }
        string PrdName { get; set; }
        decimal Price_Sum { get; set; }
        double Qt_Sum { get; set; }
    }
}
