using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.LkService;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.ObdaDex.LockHub
{
    // ISoftwareSerialService asks for the attendance activation as well as the accounting one.
    public partial class SoftwareSerialManagerHub
    {
        /// <summary>
        /// The package data is taken only from a reply without errors; a refusal comes back as
        /// the server's errors with no value.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<AttendancePackageClass>> SetAttendanceSoftwareSerialAsync(string softwareSerial, string activationCode, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<AttendancePackageClass>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                var res1 = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<AttendancePackageClass>>("SetAttendanceSoftwareSerialAsync", softwareSerial,
                    activationCode, token);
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
    }
}
