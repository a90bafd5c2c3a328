/*
 * Gets the activation code for one add-on package from the server hub in three steps: connection
 * check, invoke, and merge of the reply. The package is sent first, ahead of the same serials,
 * days, clientNetNumber and expiry used by the accounting tiers.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;

namespace ClientHub.ObdaDex.LockHub
{
    // IActivationCodeService asks for the codes of the add-on packages by package name.
    public partial class LkActivationCodeHub
    {
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetPackageActivationCodeAsync(
            Package package,
            string softwareSerial,
            string lkSerial,
            AccountingPackage accountingPack,
            short days, short clientNetNumber,
            DateTime expiredDate,
            CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                // The token is not passed to the connection check, so it cannot cancel this step.
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // nameof supplies the hub method name, so renaming this method changes which
                // server method is invoked.
                ReturnedSaveFuncInfoWithValue<string> actCode = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>(
                    nameof(GetPackageActivationCodeAsync), package, softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);
                res.AddReturnedValue(actCode);
                if (actCode.HasError)
                    return res;

                // A server reply with errors returns early, leaving value at its default, and the
                // caller sees the server's errors.
                res.value = actCode.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, string.Empty);
                res.AddReturnedValue(exception);
            }

            return res;
        }
    }
}
