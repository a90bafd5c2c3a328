/*
 * Starts a TCP instance for each configured server through IssableInstanceHolder. Exceptions are
 * logged and added to the returned result.
 */
using IssabelCore.Business;
using IssabelCore.Dal;
using PacketParser.BusinessLayer;
using Serilog;

namespace IssabelCore.TcpLayer
{
    internal  class IssabelUtilities
    {
        public static async Task< ReturnedSaveFuncInfo> ConnectToIssableServersAsync()
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                List<PacketParser.Issabel.SolvereneCallCenterBase> list = SolvereneServerSetting.GetSettings()?.AsterNetServers ?? new();

                foreach (var item in list)
                {
                    IssableTcpClient issable;
                    // Stops at the first server that already has an instance and returns an error;
                    // servers started before it stay connected and later ones are not attempted.
                    if ((issable = await IssableInstanceHolder.GetInstanceAsync(item.Port, item.Ip)) != null)
                    {
                        return ret.AddError($"There is already exists login {item.Port}:{item.Ip}");
                    }
                    issable = await IssableInstanceHolder.SetInstanceAsync(item);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

    }
}
