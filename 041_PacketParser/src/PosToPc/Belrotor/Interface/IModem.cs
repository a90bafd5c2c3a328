/*
 * Internal transport for PC-POS messages. A caller connects, sends a PcPosBaseMessage, reads raw
 * bytes with the default or a given timeout, and disconnects; a pending receive can be cancelled,
 * and timeout errors show in HasTimeoutError.
 */
using System;
using PacketParser.Entities;
using PacketParser.PosToPc.Belrotor.Classes;

namespace PacketParser.PosToPc.Belrotor.Interface
{
    internal interface IModem
    {
        EnBelrotorDeviceType DeviceType { get; set; }
        bool HasTimeoutError { get; set; }
        EnBelrotorPcPosConnectionType MediaType { get; set; }
        int Timeout { get; }

        void CancelReceive();
        void Connect();
        void Disconnect();
        byte[] Receive();
        byte[] Receive(int timeout);
        void Send(PcPosBaseMessage message);
        void SetTimeout(Nullable<int> timeout);
    }
}
