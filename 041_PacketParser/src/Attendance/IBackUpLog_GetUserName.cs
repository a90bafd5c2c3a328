/*
 * Asynchronously returns a user name string for a nullable user guid under a given connection
 * string.
 */
using System;
using System.Threading.Tasks;

namespace PacketParser.Attendance
{
    public interface IBackUpLog_GetUserName
    {
        Task<string> GetUserNameAsync(string contextGuid, Guid? userGuid, string connectionString);
    }
}
