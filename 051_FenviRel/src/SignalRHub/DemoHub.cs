/*
 * Exposes the demo lock check to SignalR clients: CheckLockAsync forwards to
 * Business.Demo.CheckLockAsync inside a JaegerMonitor scope and converts the outcome into a
 * WebResponseModel carrying the returned value.
 */
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Issabel;
using PacketParser.Utility.Extensions;


namespace FenviRel.SignalRHub;

public class DemoHub:BaseHub<BaseConnectionInfo>
{
    public async Task<WebResponseModel<string?>> CheckLockAsync(string? version, Package package, bool ignoreHttpExceptions, CancellationToken token)
    {
        var res = new WebResponseModel<string?>();
        using JaegerMonitor monitor = new JaegerMonitor();
        try
        {
            var r = await Business.Demo.CheckLockAsync(version, package, ignoreHttpExceptions, token).ConfigureAwait(false);
            res=r.GetWebResponseModel();
            res.Value = r.value;
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            // Cancellation is rethrown. Any other failure is logged and added to the response, so
            // the client always receives a reply it must inspect for errors.
            res.AddReturnedValue(ex);
        }
        return res;
    }
}
