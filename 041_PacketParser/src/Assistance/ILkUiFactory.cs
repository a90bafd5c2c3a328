/*
 * Extends the cache form contract with factory methods, each returning another ILkUiFactory for a
 * context guid: client settings, a connection failure given ip and port, activation, and demo.
 */
using PacketParser.Entities;

namespace PacketParser.Assistance
{
    public interface ILkUiFactory : ICacheBaseForm
    {
        ILkUiFactory NewFrmLkClientSetting(string contextGuid, Package package, string message = "");
        ILkUiFactory NewFrmNotConnect(string contextGuid, string ip, short Port, string errorText);
        ILkUiFactory NewFrmActivation(string contextGuid, Package package);
        ILkUiFactory NewFrmDemo(string contextGuid, Package package);
        /// <summary>
        /// This overload takes an accounting package and an isDemo flag; the attendance overload
        /// below has no such flag.
        /// </summary>
        ILkUiFactory NewFrmActivation(string contextGuid, PacketParser.LkService.AccountingPackageClass cls, Package currentPackage, bool isDemo);
        ILkUiFactory NewFrmActivation(string contextGuid, PacketParser.LkService.AttendancePackageClass cls, Package currentPackage);
    }
}
