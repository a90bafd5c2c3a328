/*
 * Makes two server hub calls for software serials. One fetches the scale serial for a version and
 * returns it. The other stores an accounting serial and returns only the server's status. Both
 * check the connection first, merge the server's result into the wrapper, and log exceptions into
 * it instead of throwing them.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.ObdaDex.LockHub
{
    // ISoftwareSerialService asks for the scale serial and the plain store of the accounting serial.
    public partial class SoftwareSerialManagerHub
    {
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerial_ScaleAsync(string version, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                // The hub name is a literal without the underscore, so the server must expose
                // GetSoftwareSerialScaleAsync. The token cancels the call locally and is not sent
                // to the server.
                var res1 = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>("GetSoftwareSerialScaleAsync", version, token);
                res.AddReturnedValue(res1);
                if (res.HasError) return res;
                res.value = res1.value;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                res.AddReturnedValue(exp);
            }
            return res;
        }

        public async Task<ReturnedSaveFuncInfo> SetSoftwareSerial_AccountingAsync(string value, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                // There is no value to copy, so the server's result merged here is the whole
                // answer.
                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("SetSoftwareSerialAccountingAsync", value, token));
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                res.AddReturnedValue(exp);
            }
            return res;
        }
    }
}
