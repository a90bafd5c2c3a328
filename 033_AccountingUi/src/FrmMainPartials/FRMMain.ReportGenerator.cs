/*
 * Refreshes locally stored report generator records from the web report service. It requests
 * entries with Version "2" and Status false for this context's source, using admin credentials
 * read from local settings. It then saves a freshly mapped copy of each entry whose local Status
 * differs.
 */
using EntityCache.Mapping.BusinessMappers;
using PacketParser.DepartmentApiModel.ReportGenerator;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain
    {
        private async Task GetAllReportGeneratorAsync()
        {
            try
            {
                ReportGeneratorFilter filter = new()
                {
                    Source = EntityCache.ClsCache.GetCache(ContextGuid).Source,
                    Version = "2",
                    Status = false,
                };
                
                string UserName = await EntityCache.Business.LocalSettingBusiness.GetAsync(ContextGuid, "DaldaRoApiAdminUserName", true);
                string PassWord = await EntityCache.Business.LocalSettingBusiness.GetAsync(ContextGuid, "DaldaRoApiAdminPassword", true);

                var reportGenerators = await PacketParser.DepartmentApiModel.ReportGenerator.ReportGeneratorClient.GetAllAsync(filter, UserName, PassWord, default);
                // When the call reports HasError, nothing is updated and nothing is logged.
                if (!reportGenerators.HasError)
                {
                    // A null value is treated as an empty list.
                    foreach (var reportGenerator in reportGenerators?.value ?? new List<WebReportGenerator>())
                    {
                        // Only records already stored locally can be touched; web entries with no
                        // local match are not created here.
                        var existReportGenerator = await EntityCache.Business.Accounting.ReportGeneratorBusiness.GetAsync(ContextGuid, reportGenerator.Guid);
                        // The web record is mapped into a new business object and saved. A failure in any one item is logged
                        // and stops the remaining items.
                        if (existReportGenerator is not null && existReportGenerator.Status != reportGenerator.Status)
                            await (await ReportGeneratorMapper.Instance.MapAsync(ContextGuid, reportGenerator, new EntityCache.Business.Accounting.ReportGeneratorBusiness(ContextGuid))).SaveAsync(default);
                    }
                }

                filter = null;
                UserName = null;
                PassWord = null;
            }
            catch (Exception e)
            {
                // Errors from the settings reads, the web call, mapping or any save all end here
                // as one log entry.
                Log.Error(e, "");
            }
        }
    }
}
