/*
 * Runs a pre-connection license handshake for a package, using the IP and port supplied by
 * ILkClientManager. An address that fails validation, or a port that is not positive, defers to
 * GetLkClientSetting. A failed handshake asks GetNotConnect whether to try again. The
 * LkClientBusiness that was used stays in Client, so callers can read its error text and codes.
 */
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;


using System;
using EntityCache.Business.LkService.Interfaces;

namespace EntityCache.Business.LkService
{
    public class LkPreClientConnectBusiness :  IHasContext
    {
        public string ContextGuid { get; private set; }
        public string Ip { get; private set; }
        public short Port { get; private set; }
        public LkClientBusiness Client { get; private set; }

        public LkPreClientConnectBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public async System.Threading.Tasks.Task<bool> ConnectAsync(ILkClientManager instance,
           ILkUiFactory owner, Package package)
        {
            try
            {
                EntityCache.LockService.ObdaDexInstances prmStuff = EntityCache.LockService.ObdaDexInstances.GetInstance(ContextGuid);
                var ipPort = instance.LoadIpPort(package);
                this.Ip = ipPort.Item1;
                this.Port = ipPort.Item2;
                // The non-short-circuit | runs ParsIp even when the port is already invalid.
                if (!ParsIp() | this.Port <= 0)
                {
                    return instance.GetLkClientSetting(package, "");
                }
                this.Client = new LkClientBusiness(prmStuff);

                // A successful echo can still leave IsNotValid set by header parsing, so both are
                // checked.
                if (await Client.ConnectAsync(package, Ip, (short)Port, true))
                {
                    return !Client.IsNotValid;
                }
                if (instance.GetNotConnect(Ip, Port))
                {
                    // The retry's own result is discarded, and this call still returns false.
                    await
                        ConnectAsync(instance, owner, package);
                }

                return false;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return false;
            }
        }

        private bool ParsIp()
        {
            try
            {
                System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex("((([2][5][0-5])|([2][0-4][0-9])|([1][0-9][0-9])|([0-9][0-9])|([0-9]))[.]){3}((([2][5][0-5])|([2][0-4][0-9])|([1][0-9][0-9])|([0-9][0-9])|([0-9])))");
                System.Text.RegularExpressions.Match match = null;
                match = regEx.Match(this.Ip);
                if (match.Success)
                {
                    if (match.Value.ToString().Length == Ip.Length)
                        return true;
                    else
                        return false;
                }
                return false;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return false;
            }
        }

    }
}
