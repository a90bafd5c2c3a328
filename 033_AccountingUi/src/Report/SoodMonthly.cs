/*
 * Loads the monthly SoodMahane report for a context and opens its print preview, owned by the
 * given form.
 */
using System;
using System.Collections.Generic;
using FormCustom.Cache;
using Serilog;
using PrintV6;
using PacketParser.Entities;
using EntityCache.Business;
using System.Threading.Tasks;

namespace AccountingUi.Report
{
    public class SoodMonthly
    {
        /// <summary>
        /// The settings load, report build and preview all sit in one try block. Any failure is
        /// logged and swallowed, so the caller gets no signal that the preview did not open.
        /// </summary>
        public async static Task Show(string contextGuid, CacheBaseForm owner)
        {
            try
            {
                var localSetting = await LocalSettingBusiness.GetSettingAsync(contextGuid);

                var parameterValue = new Dictionary<string, string>();
                var rptService = await ReportGenerator.GetFactoryAsync(contextGuid, StiType.SoodMahane, parameterValue);

                await rptService.PrintPreviewAsync(owner);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
