/*
 * Common base for POS activities, holding the modem, a cancel flag and the last packet state.
 * Cancel sends one EOT packet in the Belrotor frame version over the modem. IsCanceled and State
 * change only after Send returns, and Disconnect always runs last with its own errors logged.
 * Errors inside the try are logged, not rethrown.
 */
using PacketParser.Entities;
using PacketParser.PosToPc.Belrotor.Interface;
using System;
using System.Net.Sockets;
using System.IO;
using System.Resources;

namespace PacketParser.PosToPc.Belrotor.Classes
{
    internal abstract class PcPosActivity
    {
        internal static readonly ResourceSet ResourceSet;

        internal bool IsCanceled { get; set; }
        internal IModem Modem { get; set; }
        internal EnBelrotorPacketType State { get; set; }

        static PcPosActivity()
        {
        }
        protected PcPosActivity()
        {
        }

        internal virtual void Cancel()
        {
            TransactionMessage tranMsg = new TransactionMessage();
            try
            {
                try
                {
                    // A connect failure is only logged, so Send below still gets its own attempt;
                    // if that fails too, the outer handlers catch it and the flags stay unchanged.
                    Modem.Connect();
                }
                catch (Exception ex)
                {
                    Utility.LogPcPos(ex);
                }

                tranMsg.SetPacketType(EnBelrotorPacketType.Eot);
                tranMsg.SetVersion(EnBelrotorFrameVersion.Belrotor);
                Modem.Send(tranMsg);
                IsCanceled = true;
                State = EnBelrotorPacketType.Eot;
            }
            catch (SocketException ex)
            {
                Utility.LogPcPos(ex);
            }
            catch (IOException ex)
            {
                Utility.LogPcPos(ex);
            }
            catch (Exception ex)
            {
                Utility.LogPcPos(ex);
            }
            finally
            {
                try
                {
                    Modem.Disconnect();
                }
                catch (Exception ex)
                {
                    Utility.LogPcPos(ex);

                }
            }
        }
    }
}
