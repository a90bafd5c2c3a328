/*
 * Decides whether a client identified by clientUniqueId may join a package's client list by
 * comparing the current client count in the lock information with the Net_Accounting limit in the
 * LK info. The injected LkServerClientCache records when each client was last seen. A new id is
 * added to both the cache and the business client list when there is room, and is taken out of
 * both when the list is full. A known id only gets its timestamp refreshed. Errors other than
 * cancellation are logged and returned inside the response instead of being thrown.
 */
using Asp.Versioning;
using Microsoft.AspNetCore.Mvc;
using FenviRel.Business;
using FenviRel.Services;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer.Models.LkService;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.LkService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FenviRel.Controllers;

[ApiController]
[ApiVersion("1.0")]
[Route("api/v{version:apiVersion}/[controller]")]
public class LkServerController : ControllerBase
{
    private readonly LkServerClientCache _cache;

    public LkServerController(LkServerClientCache cache)
    {
        _cache = cache;
    }

    [HttpPost("check-valid-client")]
    public async Task<WebResponseModel<clsLkError>> CheckValidLkClientAsync([FromQuery] string clientUniqueId, [FromQuery] Package package, CancellationToken token)
    {
        WebErrorLog.Instance.Information("CheckValidLkClientAsync called");
        var res = new WebResponseModel<clsLkError>();
        // This default value, built from true and LkClientServerErrors.None, is what the caller
        // receives when no LK info exists or when the client is already cached.
        res.Value = new clsLkError(true, LkClientServerErrors.None);

        try
        {
            var lk = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
            var acc = await EnvironmentBusiness.GetLkInfoAsync().ConfigureAwait(false);
            if (acc is null)
            {
                return res;
            }

            // TryAdd returns false for an id already in the cache, which sends repeat calls to the
            // timestamp refresh instead of the capacity check.
            if (_cache.TryAdd(clientUniqueId, DateTime.UtcNow))
            {
                // The count is read before this client is added. For example, with Net_Accounting
                // 5, a list of 4 clients admits the newcomer, while a list of 5 refuses it.
                if (lk.ListOfClient.Count < acc.Net_Accounting)
                {
                    res.Value.HasError = false;
                    res.Value.Error = LkClientServerErrors.None;
                    await LkServerBusiness.AddClientAsync(clientUniqueId, package, token).ConfigureAwait(false);
                }
                else
                {
                    // Removing the entry undoes the earlier TryAdd, so a later retry with the same
                    // id is treated as new and checked against capacity again.
                    _cache.Remove(clientUniqueId, out _);
                    res.Value.HasError = true;
                    res.Value.Error = LkClientServerErrors.ClientListIsFull;
                    await LkServerBusiness.RemoveClientAsync(clientUniqueId, package, token).ConfigureAwait(false);
                }
            }
            else
            {
                _cache.Update(clientUniqueId, DateTime.UtcNow);
            }
        }
        catch (OperationCanceledException)
        {
            // Cancellation is rethrown so that an aborted request is not turned into an error
            // result.
            throw;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            // Any other failure is recorded in the response through AddReturnedValue, so the
            // caller still receives a WebResponseModel instead of an exception.
            res.AddReturnedValue(ex);
        }

        return res;
    }
}
