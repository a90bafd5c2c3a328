/*
 * Shows a print preview of the monthly check report over the given owner form. It loads the local
 * settings for the context, then builds the report from the factory with an empty parameter
 * dictionary. Any exception is logged and swallowed, so callers never see a failure.
 */
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser.Entities;
using PrintV6;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AccountingUi.Report
{
    public class CheckMonthly
    {
        public static async Task Show(string contextGuid, CacheBaseForm owner)
        {
            try
            {
                await LocalSettingBusiness.GetSettingAsync(contextGuid);
                Dictionary<string, string> _param = new Dictionary<string, string>();

                var report = await ReportGenerator.GetFactoryAsync(contextGuid, StiType.CheckMonthly, _param);
                await report.PrintPreviewAsync(owner);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
