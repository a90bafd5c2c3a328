using System.Runtime.CompilerServices;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// A trace span around a repository call, named by the calling member and file, as
    /// <c>using (this.TraceMonitor())</c> opens it.
    /// </summary>
    internal static class TraceMonitorExtensions
    {
        public static JaegerMonitor TraceMonitor(this object owner, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "") =>
            new JaegerMonitor(memberName, filePath);
    }
}
