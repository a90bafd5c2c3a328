/*
 * Carries one check's date, amount, DarVajh text, national code and context id, and sends them
 * through a ReportGenerator for the CHECKPRINT report type. SetReportData fetches the generator
 * and makes this object its only data row, and the print, preview and design methods then run it.
 * After a print or preview finishes, the DarVajh text is stored through DAL.AddDarVajhe. Failures
 * are logged rather than thrown, and because the methods are async void, callers get no task to
 * await.
 */
using PrintV6;
using Serilog;
using System.Windows.Forms;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using FormCustom.Cache;

namespace CheckPrint;
public class CLSPrit
{

    public string ContextGuid { get; private set; }

    public DateTime DateM { get; private set; }

    public decimal Price { get; private set; }

    public string DarVajh { get; private set; }

    public string NationalCode { get; private set; }


    public CLSPrit(DateTime dateM, decimal price, string nationalCode, string darVajh, string contextguid)
    {
        DateM = dateM;
        Price = price;
        DarVajh = darVajh;
        NationalCode = nationalCode;
        ContextGuid = contextguid;
    }

    /// <summary>
    /// Uses fixed field values and the current time, so only the context id comes from the caller.
    /// </summary>
    public CLSPrit(string contextguid)
    {
        ContextGuid = contextguid;
        NationalCode = "123456790";
        DarVajh = "حامـــــــل";
        DateM = DateTime.Now;
        Price = 92_500_000M;
    }

    /// <summary>
    /// If the factory throws, the error is logged and null is returned, so the caller's await
    /// throws into the caller's own catch.
    /// </summary>
    private async Task<ReportGenerator> SetReportData()
    {
        ReportGenerator rp = null;
        try
        {
            rp = await ReportGenerator.GetFactoryAsync(ContextGuid, PacketParser.Entities.StiType.CHECKPRINT);
            rp.ListData = new List<object>();
            rp.ListData.Add(this);
        }
        catch (Exception ex)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
        }

        return rp;
    }

    public async void Print2Printer(FormCustom.Cache.CacheBaseForm form)
    {
        try
        {
            await (await SetReportData())
                .PrintAsync(form);
            // Reached only if printing did not throw, so a failed print stores nothing.
            DAL.AddDarVajhe(DarVajh);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public async void PrintPreview(Form form)
    {
        try
        {
            await (await SetReportData())
                .PrintPreviewAsync(form);
            DAL.AddDarVajhe(DarVajh);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public async void Design()
    {
        try
        {
            await (await SetReportData())
                .DesignAsync();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
}
