/*
 * Carries one received TCP chunk to the receive callback: the decoded text, the raw buffer, the
 * connection's id and context, and an IP and port as passed in by whoever creates it.
 */
using System;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace Modem.TCP
{
    public class TcpEventArgs: IHasContext
    {
        public string ContextGuid { get; set; }
        public string DataString { get; private set; }
        public byte[] Bytes { get; private set; }
        public string Ip { get; private set; }
        public int Port { get; private set; }
        public string ConnectionUniuqueId { get; private set; }
        /// <summary>
        /// When created by the read loop, Bytes is the whole buffer including trailing zeros, so
        /// DataString, not Bytes, reflects how many bytes were read.
        /// </summary>
        public TcpEventArgs(string contextGuid, string connectionUniuqueId, byte[] bytes, string data, string ip, int port)
        {
            try
            {
                ContextGuid = contextGuid;
                ConnectionUniuqueId = connectionUniuqueId;

                DataString = data;
                Bytes = bytes;
                Ip = ip;
                Port = port;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
