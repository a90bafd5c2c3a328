/*
 * Saves a log message with optional group, date and retry count; the caller's member, file and
 * line are filled in automatically.
 */
using System;
using System.Runtime.CompilerServices;
using PacketParser.Entities;

namespace PacketParser
{
    public interface ILogger
    {
        void SaveLog(string message, EnGroup group = EnGroup.None, DateTime? date = null, short trycount = 10,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0);
    }
}
