/*
 * Exposes ExeVersion as read-only from VersionManagment.AssemblyVersion, since its setter throws.
 * The parameterless constructor leaves both server-sending members and DbMigrator null and creates
 * a TransferDefault with false.
 */
using EntityCache.Interfaces.Sync;
using System;
using System.Threading.Tasks;
using TimeAttendanceDAL.Utility;
using PacketParser;
using PacketParser.DefaultsCoding;

namespace TimeAttendanceDAL
{
#nullable enable
    public partial class UserInterfaceAggregator : IUserInterfaceAggregator
    {
        public string ExeVersion { get => VersionManagment.AssemblyVersion; set => throw new NotSupportedException(); }

        public async Task  AfterCacheInitialized()
        {
        }
        public UserInterfaceAggregator() 
        {
            MasterSendData2Server = null;
            SendData2Server = null;
            DbMigrator = null;
            TransferDefault = new TransferDefault(false);
        }
    }
}
