/*
 * Static client for ticket-detail endpoints, built the same way as the ticket client: each call
 * opens a JaegerMonitor, sends the admin credentials as query parameters, and merges the HTTP
 * result or any caught exception into a returned status object instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;

namespace PacketParser.DepartmentApiModel.Ticket;

public static class TicketDetailClient
{
    /// <summary>
    /// Fixed at type initialisation from HttpHelpers.CrmApiUrl, with the endpoint name appended per
    /// call.
    /// </summary>
    private static string Url = $"{HttpHelpers.CrmApiUrl}api/TicketDetail/";

    /// <summary>
    /// Posts one detail record through the admin-token POST; only success or error is returned, not
    /// a saved value.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> SaveAsync(WebTicketDet ticket)
    {
        using var monitor = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var url = Url + "Save";

            var param = new Dictionary<string, string>();
            param.Add("adminUserName", DepAdmin.UserName);
            param.Add("adminPassword", DepAdmin.Password);
            var x =
                (await HttpHelpers.PostToApiByAdminToken<SaveResponse, WebTicketDet>(
                    model: ticket,
                    url: url,
                    userName: DepAdmin.UserName,
                    password: DepAdmin.Password,
                    parameters: param
                    ).ConfigureAwait(false));
            ret.AddReturnedValue(x);
        }
        catch (Exception e)
        {
            _ = WebErrorLog.Instance.StartLog(e);
            ret.AddReturnedValue(e);
        }
        return ret;
    }
    public static async Task<ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>> GetAllAsync(TicketDetFilter model)
    {
        using var monitor = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>();
        try
        {
            var url = Url + "GetAll";

            var param = new Dictionary<string, string>();
            param.Add("adminUserName", DepAdmin.UserName);
            param.Add("adminPassword", DepAdmin.Password);
            // Posted with PostToApi and positional model and url arguments; the list of
            // WebTicketReport is copied to ret.value only when no error was recorded.
            var x = (await HttpHelpers.PostToApi<List<WebTicketReport>, TicketDetFilter>(model, url, parameters: param).ConfigureAwait(false));
            ret.AddReturnedValue(x);
            if (!ret.HasError)
                ret.value = x.value.Data;
        }
        catch (Exception e)
        {
            _ = WebErrorLog.Instance.StartLog(e);
            ret.AddReturnedValue(e);
        }
        return ret;
    }
}
