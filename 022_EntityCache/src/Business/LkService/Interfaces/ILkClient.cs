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
    }
}
