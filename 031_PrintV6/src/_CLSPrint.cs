/*
 * Fills a Stimulsoft report with a database connection, date, time and document variables and
 * optional business objects, then prints, previews or opens it in the designer. Each public entry
 * point calls PutExtras first and then asks the current cashier's settings whether to open the
 * designer instead. Errors are logged with the report name rather than thrown.
 */
using EntityCache;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrintV6;

internal class _CLSPrint : IHasContext
{
    public string ContextGuid { get; set; }

    /// <summary>
    /// The context GUID picks the cache, the SQL connection string and the current cashier used by
    /// every method.
    /// </summary>
    public _CLSPrint(string contextGuid)
    {
        ContextGuid = contextGuid;
    }


    public async Task<bool> Print2PrinterAsync(StiReport st, Guid sanadGuid, int sanadType, List<object> lstData, int refrenceId, object CompanyInfo)
    {
        try
        {
            PutExtras(st, sanadGuid, sanadType, lstData, refrenceId, CompanyInfo);

            CashierBusiness currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

            // When the cashier setting asks for the designer, it opens instead of printing and the
            // call still returns true.
            // No cashier is logged in where the program has none (the cheque printer): the report is shown or printed.
            if (currentCashier?.Settings.Print.ShowDesign == true)
            {
                st.Design();
            }
            else
            {
                // The false argument sends the report to the printer without showing a print
                // dialog.
                st.Print(false);
            }

            return true;
        }
        catch (Exception e)
        {
            // Failures in the cashier lookup or in printing are logged and reported to the caller
            // as false.
            WebErrorLog.ErrorLogInstance.StartLog(e, $"Report is: {st?.ReportName}");
            return false;
        }
    }

    public async Task<bool> PrintPreviewAsync(StiReport st, Guid sanadGuid, int sanadType, List<object> lstData, int refrenceId, object CompanyInfo)
    {
        try
        {
            PutExtras(st, sanadGuid, sanadType, lstData, refrenceId, CompanyInfo);

            var currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

            // No cashier is logged in where the program has none (the cheque printer): the report is shown or printed.
            if (currentCashier?.Settings.Print.ShowDesign == true)
            {
                st.Design();
            }
            else
            {
                st.Show(true);
            }

            return true;
        }
        catch (Exception e)
        {
            WebErrorLog.ErrorLogInstance.StartLog(e, $"Report is: {st?.ReportName}");
            return false;
        }
    }

    public string Design(StiReport st, Guid sanadGuid, int sanadType, List<object> lstData, int refrenceId, object CompanyInfo)
    {
        try
        {
            PutExtras(st, sanadGuid, sanadType, lstData, refrenceId, CompanyInfo);

            st.Design();

            // Success is signalled by an empty string and failure by null, not by a bool like the
            // other two methods.
            return "";

        }
        catch (Exception e)
        {
            WebErrorLog.ErrorLogInstance.StartLog(e, $"Report is: {st?.ReportName}");

            return null;

        }

    }

    private void PutExtras(StiReport st, Guid sanadGuid, int sanadType, List<object> lstData, int refrenceId, object companyInfo)
    {
        try
        {
            // Clearing first drops any connections saved in the report template, so only the
            // context's own connection below is used.
            st.Dictionary.Databases.Clear();

            // A context with no cache (the cheque printer has no accounting database) gets no connection.
            if (ClsCache.GetCache(ContextGuid) != null)
            {
                StiSqlDatabase sqlDatabase = new StiSqlDatabase("Database", ContextGuid.GetSqlConnectionString());
                st.Dictionary.Databases.Add(sqlDatabase);
            }

            st.Dictionary.Variables.Add("DateM", DateTime.Now);
            st.Dictionary.Variables.Add("DateSH", Calendar.MiladiToShamsi(DateTime.Now));
            st.Dictionary.Variables.Add("SanadGuid", sanadGuid);
            st.Dictionary.Variables.Add("RefrenceId", refrenceId);
            st.Dictionary.Variables.Add("SanadType", sanadType);
            // Time receives minutes since midnight, for example 14:05 gives 14 * 60 + 5 = 845.
            st.Dictionary.Variables.Add("Time", Time.IntToTime(DateTime.Now.Hour * 60 + DateTime.Now.Minute));

            // The data list is registered only when it holds at least one item, so a null or empty
            // list leaves the report without that business object.
            if (lstData != null && lstData?.Count > 0)
            {
                st.RegBusinessObject("مشخصات_داده", lstData);
            }

            if (companyInfo != null)
            {
                st.RegBusinessObject("مشخصات_شرکت", companyInfo);
            }
        }
        catch (Exception e)
        {
            // The exception is swallowed here, so the calling method still goes on to print, show
            // or design the report with whatever was filled in.
            WebErrorLog.ErrorLogInstance.StartLog(e, $"Report is: {st?.ReportName}");
        }
    }

}
