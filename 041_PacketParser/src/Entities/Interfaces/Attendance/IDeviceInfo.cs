/*
 * Declares configuration for an attendance device: name, number, serial, MAC, firmware and engine
 * versions, network settings such as IP, subnet, gateway, host, TCP and realtime ports and DHCP,
 * connection, model and manufacturer types, plus sync options and timestamps.
 */
using System;
using PacketParser.Entities.Attendance;

namespace PacketParser.Entities.Interfaces.Attendance
{
    public interface IDeviceInfo : IHasContext, IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        bool AutoRecieve { get; set; }
        bool AutoSetDateTime { get; set; }
        string CommunicationPass { get; set; }
        string DefultGetWay { get; set; }
        string Desc { get; set; }
        string DeviceName { get; set; }
        short DeviceNo { get; set; }
        string DeviceType { get; set; }
        string EngineVersion { get; set; }
        string FwVersion { get; set; }
        bool GetNewTaradodOnly { get; set; }
        string HostIp { get; set; }
        /// <summary>
        /// This Id is a settable short, unlike IAttCompany.Id, which has only a getter.
        /// </summary>
        short Id { get; set; }
        string Ip { get; set; }
        string MacAddress { get; set; }
        int MinCheck { get; set; }
        DeviceModelEnumType Model { get; set; }
        int PortRealtime { get; set; }
        DateTime RdEnrollDataTime { get; set; }
        string SerialNumberStr { get; set; }
        /// <summary>
        /// SourceObj is typed object, so callers must cast it back to whatever the implementer
        /// stored.
        /// </summary>
        object SourceObj { get; set; }
        string SubnetMask { get; set; }
        DateTime SyncTime { get; set; }
        int TcpPort { get; set; }
        TypeConnection TransferMode { get; set; }
        DeviceManufacture TypeDeviceManufacture { get; set; }
        bool UseDhcp { get; set; }
        bool UseRealTime { get; set; }
    }
}
