using PacketParser.DefaultsCoding;

namespace TimeAttendanceDAL
{
    using System.Threading.Tasks;
    using EntityCache.Interfaces.Sync;
    using Utility;

    public partial class UserInterfaceAggregator : IUserInterfaceAggregator
    {
        /// <summary>
        /// Always reports the running assembly version; assigned values are discarded, so the
        /// setter exists only to satisfy the interface.
        /// </summary>
        public string ExeVersion
        {
            get => VersionManagment.AssemblyVersion;
            set { }
        }

#if OTHER_VERSION // repeats UserInterfaceAggregator.cs's constructor and AfterCacheInitialized (which also load the status icons)
        public async Task AfterCacheInitialized()
        {
        }


        /// <summary>
        /// Server sync and database migration stay unset here; TransferDefault is built with false.
        /// </summary>
        public UserInterfaceAggregator()
        {
            MasterSendData2Server = null;
            SendData2Server = null;
            DbMigrator = null;
            TransferDefault = new TransferDefault(false);
        }
#endif
    }
}
