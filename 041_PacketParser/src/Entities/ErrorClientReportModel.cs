/*
 * A report row that pairs a named, identified record with its error count.
 */
namespace PacketParser.Entities;

using System;

public class ErrorClientReportModel
{
    public string? TafsilName { get; set; }
    public Guid TafsilGuid { get; set; }
    public int ErrorCount { get; set; }
}
