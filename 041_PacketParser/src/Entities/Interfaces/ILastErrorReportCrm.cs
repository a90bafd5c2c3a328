/*
 * Declares a Counter with Version, ClassName, FuncName, LKSerial and a Source typed as short
 * rather than ENSource.
 */
using System;
namespace PacketParser.Entities.Interfaces
{
    public interface ILastErrorReportCrm
    {
        int Counter { get; set; }
        string Version { get; set; }
        string ClassName { get; set; }
        string FuncName { get; set; }
        short Source { get; set; }
        long LKSerial { get; set; }
    }
}
