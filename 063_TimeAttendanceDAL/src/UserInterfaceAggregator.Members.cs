using EntityCache.Interfaces.Sync;
using PacketParser.DefaultsCoding;
using EntityCache.Entities;
using EntityCache.Interfaces.Notification;
using PacketParser;

namespace TimeAttendanceDAL
{
    /// <summary>
    /// The settable members of IUserInterfaceAggregator that the pieces assign (the send and migration hooks, the
    /// transfer defaults) and the three the interface adds, which no piece declares.
    /// </summary>
    public partial class UserInterfaceAggregator
    {
        public MasterSendData2ServerAggregator MasterSendData2Server { get; set; }
        public SendData2ServerAggregator SendData2Server { get; set; }
        public IDbMigrator DbMigrator { get; set; }
        public NotificationAggregator Notification { get; set; }
        public TransferDefault TransferDefault { get; set; }
        public IImageResizer ImageResizer { get; set; }
        public string AppPathFolder { get; set; } = System.Windows.Forms.Application.StartupPath;
    }
}
