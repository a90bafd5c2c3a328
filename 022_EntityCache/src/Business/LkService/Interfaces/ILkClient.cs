using EntityCache.Business.LkService.Interfaces;
using PacketParser.Entities;
using PacketParser.LkService;

namespace EntityCache.Business.LkService.Interfaces
{
    /// <summary>
    /// Connection settings for the license client.
    /// </summary>
    public interface ILkClient
    {
        int Port { get; set; }
        string Ip { get; set; }
        long LkSerial { get; set; }
        bool IsClient { get; set; }
    }

    /// <summary>
    /// Shows demo and activation forms; there is one activation overload for each package class.
    /// </summary>
    public interface ILkClientManager
    {
        bool ShowDemoForm(Package package);
        bool ShowActivationForm(AccountingPackageClass cls, Package package, bool isDemo = false);
        bool ShowActivationForm(AttendancePackageClass cls, Package package, bool isDemo);
        ILkClient LkClient { get; set; }
        /// <summary>
        /// The licence server's address and port saved for the package.
        /// </summary>
        System.Tuple<string, short> LoadIpPort(Package package);
        /// <summary>
        /// Asks the user for the licence server's address; true when new settings were saved.
        /// </summary>
        bool GetLkClientSetting(Package package, string message);
        /// <summary>
        /// Tells the user the server did not answer; true when the user asks to try again.
        /// </summary>
        bool GetNotConnect(string ip, short port);
    }
}
