namespace RenneLio.Business;

/// <summary>
/// One lock held or requested by a session of a blocking chain; LoggerBusiness.WriteLog lists
/// each session's locks under it in the incident report.
/// </summary>
public class LockInfoBusiness
{
    public int SessionId { get; set; }
    public string DatabaseName { get; set; } = "";
    public string SchemaName { get; set; } = "";
    public string ObjectName { get; set; } = "";
    public string ResourceType { get; set; } = "";
    public string RequestMode { get; set; } = "";
    public string RequestStatus { get; set; } = "";
}
