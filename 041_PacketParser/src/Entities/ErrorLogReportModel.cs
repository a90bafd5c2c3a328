/*
 * A report row that summarises errors for one class and function: the total count, first and last
 * occurrence times, a hash, a version and an exception type.
 */
namespace PacketParser.Entities;

using System;

public class ErrorLogReportModel
{
    public string? ClassName { get; set; }
    public string? FuncName { get; set; }
    public int TotalCount { get; set; }
    public DateTime FirstOccurrence { get; set; }
    public DateTime LastOccurrence { get; set; }
    public int HashAll { get; set; }
    public string? Version { get; set; }
    public string? ExceptionType { get; set; }
}
