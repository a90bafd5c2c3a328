/*
 * Adds serial-port sending and a connectivity probe to a PcPosBase device. SendToSerialPort
 * reopens the port with fixed 8-N-1 settings, attaches the inherited DataReceivedHandler and
 * writes the prepared finaMsg bytes; replies then arrive through that handler. On any failure it
 * puts a fixed string into Response.RawResponse and passes it to ReturnResponse. TestConnection
 * opens and closes a TCP or serial link depending on ConnectionType and reports only whether that
 * worked.
 */
using Serilog;
using System;
using System.IO.Ports;
using System.Net.Sockets;

namespace PacketParser.PosToPc.PardakhtTelvebex
{
    public class PCPOSPardakhtTelvebex : PcPosBase
    {
        public override void SendToSerialPort()
        {
            try
            {
                // Closing any earlier port first avoids holding a second open handle to the same
                // COM port on a repeated send.
                if (serialPort != null)
                    serialPort.Close();

                serialPort = new SerialPort(ComPort, BaudRate, Parity.None, 8, StopBits.One);
                // The handler is attached before Open, so data arriving right after opening is not
                // missed. It is bound to this new SerialPort instance only.
                serialPort.DataReceived += DataReceivedHandler;
                serialPort.RtsEnable = false;
                serialPort.DtrEnable = false;
                // 2000 * 6 = 12000 ms, applied to synchronous reads from the port.
                serialPort.ReadTimeout = 2000 * 6;
                serialPort.Open();
                // Discarding both buffers right after opening drops stale bytes, so the handler
                // sees only what follows this write.
                serialPort.DiscardInBuffer();
                serialPort.DiscardOutBuffer();

                serialPort.Write(finaMsg, 0, finaMsg.Length);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                Response.RawResponse = "0018RS013RS00281PD0011";
                ReturnResponse(Response.RawResponse);
                // The port is closed on failure so the next call starts from a closed state.
                if (serialPort != null)
                    serialPort.Close();
            }
        }

        public bool TestConnection()
        {
            try
            {
                if (ConnectionType == cnType.NET)
                {
                    TcpClient client = new TcpClient();
                    // Connect throws when the host can't be reached, and the catch turns that into
                    // false.
                    client.Connect(Ip, Port);
                    if (client.Connected)
                    {
                        client.Close();
                        return true;
                    }
                    return false;
                }
                else if (ConnectionType == cnType.SERIAL)
                {
                    // Open throws if the port is missing or busy, which also yields false.
                    SerialPort portt = new SerialPort(ComPort, BaudRate, Parity.None, 8, StopBits.One);
                    portt.Open();
                    if (portt.IsOpen)
                    {
                        portt.Close();
                        return true;
                    }
                    return false;
                }
                // Any other ConnectionType value returns false.
                return false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

    }

    public class PCPOSResponsePardakhtTelvebex : PCPOSResponceBase
    {
    }
}
