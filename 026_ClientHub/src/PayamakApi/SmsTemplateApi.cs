/*
 * Calls a remote HTTP API to list, fetch, save and delete SMS templates, returning every outcome
 * as a ReturnedSaveFuncInfo result instead of throwing. Each method keeps a JaegerMonitor open for
 * the whole call, builds its URL by joining the base address and a relative endpoint, and turns
 * any exception into an error message on the result. The shared reporter hears of success only
 * after a call succeeds. The two read methods parse a JSON wrapper and return its Message as the
 * value.
 */
#nullable enable
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.PayamakApi;

public class SmsTemplateApi : ISmsTemplateService
{
    public SmsTemplateApi(string baseAddress,
        ISuccessReporter reporter)
    {
        this.baseAddress = baseAddress;
        this.reporter = reporter;
    }
    private const string listEndpoint = @"api/v1/template/list";
    private const string singleEndpoint = @"api/v1/template/";
    private readonly ISuccessReporter reporter;
    private readonly string baseAddress = "https://localhost:7596/";
    public async Task<ReturnedSaveFuncInfo> DeleteAsync(int id, CancellationToken token)
    {
        using var monitor = new JaegerMonitor();
        ReturnedSaveFuncInfo ret = new();
        try
        {
            var res = await (baseAddress + singleEndpoint + id.ToString()).DeleteAsync(null, null, token).ConfigureAwait(false);
            // Errors from the HTTP call are merged into the result, so a failed delete reaches the
            // caller without an exception.
            ret.AddReturnedValue(res);
            if (!res.HasError)
                reporter.ReportSuccess();
        }
        catch (Exception e)
        {
            ret.AddError(e.Message);
        }
        return ret;
    }

    public async Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsTemplate>>> GetAllAsync(CancellationToken token)
    {
        using var monitor = new JaegerMonitor();

        ReturnedSaveFuncInfoWithValue<List<BaseSmsTemplate>> ret = new();
        try
        {
            var t = (await (baseAddress + listEndpoint).GetStreamAsync(new HttpClient(), null, token).ConfigureAwait(false));
            // The cast lets the errors of the stream call be merged into the typed result before
            // its value is set.
            ret.AddReturnedValue((ReturnedSaveFuncInfo)t);
            // If the response is missing or has a failing status, no body is parsed and the value
            // keeps its default.
            if (t?.value?.IsSuccessStatusCode == true)
            {
                var errJson = await t.value.Content.ReadAsStringAsync();

                // The body is a wrapper, and only its Message property holds the template list.
                ret.value = errJson.FromJson<ApiWrapperResponseEntity<List<BaseSmsTemplate>>>().Message;
                reporter.ReportSuccess();
            }
        }
        catch (Exception e)
        {
            ret.AddError(e.Message);
        }
        return ret;
    }

    public async Task<ReturnedSaveFuncInfoWithValue<BaseSmsTemplate>> GetAsync(int id, CancellationToken token)
    {
        using var monitor = new JaegerMonitor();

        ReturnedSaveFuncInfoWithValue<BaseSmsTemplate> ret = new();
        try
        {
            // Uses the same per-id URL as DeleteAsync.
            var t = (await (baseAddress + singleEndpoint + $"{id}").GetStreamAsync(new HttpClient(), null, token).ConfigureAwait(false));
            ret.AddReturnedValue((ReturnedSaveFuncInfo)t);
            if (t?.value?.IsSuccessStatusCode == true)
            {
                var errJson = await t.value.Content.ReadAsStringAsync();

                ret.value = errJson.FromJson<ApiWrapperResponseEntity<BaseSmsTemplate>>().Message;
                reporter.ReportSuccess();
            }
        }
        catch (Exception e)
        {
            ret.AddError(e.Message);
        }
        return ret;
    }

    public async Task<ReturnedSaveFuncInfo> SaveAsync(BaseSmsTemplate item, CancellationToken token)
    {
        using var monitor = new JaegerMonitor();
        ReturnedSaveFuncInfo ret = new();
        try
        {
            // Saving posts to the template endpoint with no id appended.
            var sendUrl = baseAddress + singleEndpoint;

            // Success is reported only for a success status code. Other statuses add an error
            // naming the status code.
            var result = await item.PostStreamAsync(sendUrl, new HttpClient(), null, token).ConfigureAwait(false);
            if (result.IsSuccessStatusCode)
                reporter.ReportSuccess();
            else
                ret.AddError($"Save failed with status {result.StatusCode}");
        }
        catch (Exception e)
        {
            ret.AddError(e.Message);
        }
        return ret;

    }


}
