/*
 * Declares timing and memory figures for a ClassName and FuncName pair, namely Duration,
 * ExcuteCount, int Min and Max, and long memory values. It is internal, so it is visible only
 * within its assembly.
 */
namespace PacketParser.Entities.Interfaces
{
    interface IPerfMonitor
    {
        string ClassName { get; set; }
        string FuncName { get; set; }
        int Duration { get; set; }
        int ExcuteCount { get; set; }
        int Min { get; set; }
        int Max { get; set; }
        long MinMemory { get; set; }
        long MaxMemory { get; set; }
        long MemoryUsage { get; set; }
        string UserDescription { get; set; }
    }

}
