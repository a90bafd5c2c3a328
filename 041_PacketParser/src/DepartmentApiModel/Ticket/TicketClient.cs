/*
 * Static client for a remote ticket API whose endpoints sit under one base URL. Every method
 * follows the same path: open a JaegerMonitor that is disposed when the method returns, put the
 * admin user name and password into a query-parameter dictionary, call an HttpHelpers GET or POST,
 * and merge the response into a ReturnedSaveFuncInfo result with AddReturnedValue. Query methods
 * copy the response Data into the result's value only when no error was recorded. Exceptions
 * thrown inside the try block are logged and merged into the result instead of propagating, so
 * callers must check HasError rather than catch.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Ticket;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;

namespace PacketParser.DepartmentApiModel.Ticket;

public static class TicketClient
{
    /// <summary>
    /// Read once when the type initialises, so later changes to HttpHelpers.CrmApiUrl are not seen;
    /// the base must end with a separator because the path is appended directly, e.g. a base ending
    /// in a slash yields .../api/Ticket/Save.
    /// </summary>
    private static string Url = $"{HttpHelpers.CrmApiUrl}api/Ticket/";

    public static async Task<ReturnedSaveFuncInfo> SaveAsync(WebTicket ticket)
    {
        using var monitor = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var url = Url + "Save";

            var param = new Dictionary<string, string>();
            // Credentials travel twice: as query parameters here and as the userName and password
            // arguments the admin-token POST uses.
            param.Add("adminUserName", DepAdmin.UserName);
            param.Add("adminPassword", DepAdmin.Password);
            var x =
                (await HttpHelpers.PostToApiByAdminToken<SaveResponse, WebTicket>(
                    model: ticket,
                    url: url,
                    userName: DepAdmin.UserName,
                    password: DepAdmin.Password,
                    parameters: param
                ).ConfigureAwait(false));
            // The SaveResponse is only merged for status; no value is extracted, so callers learn
            // success from the result's error state.
            ret.AddReturnedValue(x);
        }
        catch (Exception e)
        {
            // The logging call's return value is discarded and not awaited; the exception is still
            // merged into ret on the next line.
            _ = WebErrorLog.Instance.StartLog(e);
            ret.AddReturnedValue(e);
        }
        return ret;
    }
    public static async Task<ReturnedSaveFuncInfoWithValue<WebTicket>> GetAsync(Guid guid)
    {
        using var monitor = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfoWithValue<WebTicket>();
        try
        {
            var url = Url + "Get";
            var param = new Dictionary<string, string>();
            param.Add("adminUserName", DepAdmin.UserName);
            param.Add("adminPassword", DepAdmin.Password);
            // The Guid is sent in its default hyphenated text form.
            param.Add("guid", guid.ToString());
            var x = (await HttpHelpers.GetFromApi<WebTicket>(url, timeOut: 15000, parameters: param).ConfigureAwait(false));
            ret.AddReturnedValue(x);
            // On error ret.value is left unassigned, so callers must check HasError before using
            // the ticket.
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
    public static async Task<ReturnedSaveFuncInfoWithValue<WebTicket>> GetByNumberAsync(int number)
    {
        using var monitor = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfoWithValue<WebTicket>();
        try
        {
            var url = Url + "GetByNumber";
            var param = new Dictionary<string, string>();
            param.Add("adminUserName", DepAdmin.UserName);
            param.Add("adminPassword", DepAdmin.Password);
            param.Add("number", number.ToString());
            var x = (await HttpHelpers.GetFromApi<WebTicket>(url, timeOut: 15000, parameters: param).ConfigureAwait(false));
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
    /// <summary>
    /// Fetches the next ticket number from the server; the int arrives in x.value.Data and is
    /// copied only when no error was recorded.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfoWithValue<int>> GetNextNumberAsync()
    {
        using var monitor = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfoWithValue<int>();
        try
        {
            var url = Url + "GetNextNumber";

            var param = new Dictionary<string, string>();
            param.Add("adminUserName", DepAdmin.UserName);
            param.Add("adminPassword", DepAdmin.Password);
            var x = (await HttpHelpers.GetFromApi<int>(url, timeOut: 15000, parameters: param).ConfigureAwait(false));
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
    /// <summary>
    /// Wraps guid and statusId in a TicketChangeStatusModel and posts it with the admin token; like
    /// SaveAsync it returns only status.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(Guid guid, short statusId)
    {
        using var monitor = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var url = Url + "ChangeStatus";

            var param = new Dictionary<string, string>();
            param.Add("adminUserName", DepAdmin.UserName);
            param.Add("adminPassword", DepAdmin.Password);
            var x =
                (await HttpHelpers.PostToApiByAdminToken<SaveResponse, TicketChangeStatusModel>(
                model: new TicketChangeStatusModel() { StatusId = statusId, Guid = guid },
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
    public static async Task<ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>> GetAllAsync(TicketFilter model)
    {
        using var monitor = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>();
        try
        {
            var url = Url + "GetAll";
            var param = new Dictionary<string, string>();
            param.Add("adminUserName", DepAdmin.UserName);
            param.Add("adminPassword", DepAdmin.Password);
            // Unlike the other calls this uses PostToApi with no userName or password arguments
            // and no timeOut, so the credentials reach the server only as query parameters.
            var x = (await HttpHelpers.PostToApi<List<WebTicketReport>, TicketFilter>(
                    model: model,
                    url: url,
                    parameters: param).ConfigureAwait(false));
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
    /// <summary>
    /// Reads the list of suggested ticket titles with the same 15000 timeout as the other GET
    /// calls.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfoWithValue<List<TicketTitleSuggest>>> GetAllSuggestTitelsAsync()
    {
        using var monitor = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfoWithValue<List<TicketTitleSuggest>>();
        try
        {
            var url = Url + "GetSuggestTitels";

            var param = new Dictionary<string, string>();
            param.Add("adminUserName", DepAdmin.UserName);
            param.Add("adminPassword", DepAdmin.Password);
            var x = (await HttpHelpers.GetFromApi<List<TicketTitleSuggest>>(url, timeOut: 15000, parameters: param).ConfigureAwait(false));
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
