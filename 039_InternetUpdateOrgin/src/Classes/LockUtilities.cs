using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Internet_UpdateOrgin.Classes
{
    /// <summary>The running processes that hold a file as their program or as one of their loaded modules.</summary>
    public static class LockUtilities
    {
        public static List<Process> FindLockers(string path)
        {
            var lockers = new List<Process>();
            var fullPath = Path.GetFullPath(path);
            foreach (var process in Process.GetProcesses())
            {
                try
                {
                    if (process.Id == Process.GetCurrentProcess().Id) continue;
                    foreach (ProcessModule module in process.Modules)
                        if (string.Equals(module.FileName, fullPath, StringComparison.OrdinalIgnoreCase))
                        {
                            lockers.Add(process);
                            break;
                        }
                }
                catch (Exception)
                {
                    // a process that ended, or one whose modules this user may not read
                }
            }
            return lockers;
        }
    }
}
