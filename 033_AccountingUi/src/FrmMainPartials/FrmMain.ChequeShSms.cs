/*
 * Two background routines run on the main form, and both log any exception to WebErrorLog instead
 * of rethrowing it. The first runs only when the Payamak SendCheckSH setting is on. It loads
 * cheques in one status and keeps those due today or within three days that have no SMS log dated
 * today. It sends their SMS, appends the returned logs to the cheque metadata and saves each
 * cheque. The second pulls report generator records from the server and saves only those whose
 * Status differs from the existing local copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel.ReportGenerator;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Entities.Sms;
using PacketParser.Settings.Accounting;

namespace AccountingUi.FrmMainPartials
{
    public partial class FrmMain : AccountingBaseForm, IMasterBaseForm
    {
        public override async Task SendSmsChqueShAsync(AccGlobalSettings setting, CancellationToken token)
        {
            try
            {
                if (setting.Payamak.SendCheckSH)
                {
                    List<ViewCheckShBusiness> list =
                        await ViewCheckShBusiness.GetAllAsync(ContextGuid, null, default, ENCheckSHStatus.RegTarikhSadereShodeVaSyncShode);
                    if (list != null && list.Any())
                    {
                        // Each cheque is handled in turn: it is reloaded by Guid, filtered, sent,
                        // and saved before the next one starts.
                        foreach (ViewCheckShBusiness viewCheckSh in list)
                        {
                            PardakhtCheckShBusiness pardakhtCheckSh =
                                await PardakhtCheckShBusiness.GetAsync(ContextGuid, viewCheckSh.Guid);
                            ReturnedSaveFuncInfo returned = new ReturnedSaveFuncInfo();

                            // A cheque is kept only when today is 0 to 3 days before its due date.
                            // With DateSaresid on the 10th and today the 7th, AddDays(-3) gives
                            // the 7th, so it is kept. On the 6th, or on the 11th after the due
                            // date, all four checks differ and it is skipped.
                            if (pardakhtCheckSh.DateSaresid.Date!=DateTime.Now.Date&&
                                pardakhtCheckSh.DateSaresid.AddDays(-1).Date!=DateTime.Now.Date&&
                                pardakhtCheckSh.DateSaresid.AddDays(-2).Date!=DateTime.Now.Date&&
                                pardakhtCheckSh.DateSaresid.AddDays(-3).Date!=DateTime.Now.Date)
                            {
                                continue;
                            }
                            // A log dated today means a send already ran for this cheque, so
                            // repeated runs send at most once per day.
                            if(pardakhtCheckSh?.MetaData?.SmsLogs?.Where(p=>p.SendDate.Date==DateTime.Now.Date)?.Any()==true)
                            {
                                continue;
                            }
                            // Metadata and SmsLogs are created when missing so the AddRange below
                            // has a list to add to.
                            if (pardakhtCheckSh.MetaData == null)
                                pardakhtCheckSh.MetaData = new PardakhtChequeShMetaData();
                            if (pardakhtCheckSh.MetaData.SmsLogs == null)
                                pardakhtCheckSh.MetaData.SmsLogs = new List<SentSmsLog>();

                            var value =
                                await SendmsForSingleChequeShAsync(setting,pardakhtCheckSh, token);
                          
                            // Merging the send result here lets throwExceptionIfError also report
                            // send failures, not only save failures.
                            returned.AddReturnedValue(value);
                            pardakhtCheckSh.MetaData.SmsLogs.AddRange(value.value);

                            var res = await pardakhtCheckSh.SaveAsync();
                            returned.AddReturnedValue(res);
                            // An error here jumps to the outer catch, so cheques later in the list
                            // are not processed in this run.
                            returned.throwExceptionIfError();
                        }

                    }
                }
            }
            catch (Exception ex)
            {

                WebErrorLog.Instance.StartLog(ex);
            }
        }




        public async Task UpdateReportGenerateFromServerAsync()
        {
            try
            {
                var cache=ClsCache.GetCache(ContextGuid);
                var filter = new ReportGeneratorFilter()
                {
                    Source = cache.Source,
                    Version = "2",
                    Status = true,
                    ApplicationVersion = cache.ApplicationVersion,
                };
                // The API credentials are read from local settings under fixed keys and passed
                // with the filter.
                var adminUserName= await LocalSettingBusiness.GetAsync(ContextGuid, "DaldaRoApiAdminUserName").ConfigureAwait(false);
                var adminPassword = await LocalSettingBusiness.GetAsync(ContextGuid, "DaldaRoApiAdminPassword").ConfigureAwait(false);

                var list =await ReportGeneratorClient.GetAllAsync(filter, adminUserName, adminPassword).ConfigureAwait(false);

                // The loop runs only when a result came back without HasError.
                if (list is { HasError: false })
                {
                    foreach (var webReportGenerator in list?.value??new List<WebReportGenerator>())
                    {
                        var localReport=await ReportGeneratorBusiness.GetAsync(ContextGuid, webReportGenerator.Guid).ConfigureAwait(false);
                        // Server reports with no local copy are skipped, and so are reports whose
                        // Status already matches, so nothing new is inserted.
                        if (localReport == null)
                            continue;
                        if (localReport.Status == webReportGenerator.Status)
                            continue;

                        // The server record is mapped onto a fresh ReportGeneratorBusiness, and
                        // the mapper's result is what gets saved.
                        await (await ReportGeneratorMapper.Instance.MapAsync(ContextGuid,webReportGenerator, new ReportGeneratorBusiness(ContextGuid)).ConfigureAwait(false)).SaveAsync().ConfigureAwait(false);
                    }

                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
