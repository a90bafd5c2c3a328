/*
 * Queues SMS messages for delivery and sends date-based reminder texts for two kinds of cheque
 * records, all through the Payamak client hub bound to this form's ContextGuid. SendSmsAsync turns
 * caller-supplied records into buffered outbox rows. The two cheque methods scan their cheque
 * views and pick cheques whose date is today or up to three days ahead. For each picked cheque
 * they send through a per-cheque helper, append the returned logs to the cheque's metadata and
 * save it. That saved log is what stops a second send on the same day.
 */
#pragma warning disable CS8602
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AccountingUi.Forms;
using BackUpDLL;
using CheckPrint;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Reports;
using EntityCache.OperationWithFile;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Cache;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.ClientMachineSystem;
using PacketParser.Entities.Sms;
using PacketParser.Settings.Accounting;
using PacketParser.Tools;
using PayamakUi;
using PayamakUi.Forms.SmsBoxForms;
using PayamakDAL.Organ;
using PayamakUi.Forms.AccSmsForms;
using PayamakUi.Forms.SmsProg;
using PayamakUi.Implement.OrganSendSMS;
using PayamakUi.Operation;
using PayamakUi.Operations;
using SmartAssembly.Attributes;
using ClientHub;
using ClientHub.AccountingHubs;
using ClientHub.PayamakHub;
using Microsoft.Data.SqlClient;
using PacketParser.Entities;
using PacketParser.Entities.Storage;
using PacketParser.Enums;
using PacketParser.Settings.General;
using PacketParserForServices.Settings;
using PrintV6;
using PrintV6.Class.CustomSettings;
using PrintV6.Forms;
using PersonUi;
using Payamak_Hesabdari.Operations;
using PacketParser.Entities.Accounting.AccDB;
using PacketParser.Entities.Accounting.AccDb;
using PacketParser.Entities.CompanyPerson;
using Stimulsoft.Base.Drawing;
using Stimulsoft.Dashboard.LicensePages;
using EPPlus.Utily;
using PacketParser.Entities.ServerSystem;
using PacketParser.Entities.Sms.Utils;
using PacketParser.Entities.Persons;

namespace AccountingUi.FrmMainPartials
{
    public partial class FrmMain
    {
        #region SendSms

        /// <summary>
        /// Returns a ReturnedSaveFuncInfo instead of throwing. Every failure, including caught
        /// exceptions, is recorded on the returned info.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendSmsAsync(List<PacketParser.Records.SendSmsRecord> list)
        {
            ReturnedSaveFuncInfo info = new();
            try
            {
                // A null or empty list ends the call early with an error, before any hub or
                // setting lookup.
                if (list is null || !list.Any())
                {
                    await info.AddErrorAsync("List is Null or Empty");
                    return info;
                }
                var client = PayamakClientHubInstances.GetInstance(ContextGuid);
                if (client is null)
                {
                    await info.AddErrorAsync("List is Null");
                    return info;
                }
                // The configured Payamak Account_ID must resolve to an existing SMS account. The
                // account is only validated here; the built outbox rows carry no reference to it.
                var setting = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid);
                var account = await client.SmsNetAccount.GetByIdAsync(setting.Payamak.Account_ID);
                if (account.HasError || account?.value is null)
                {
                    await info.AddErrorAsync("Sms Account is NotFound");
                    return info;
                }
                // Each record becomes a new outbox row with a fresh Guid, a request time of now,
                // Buffered status and the tag "Persons". This method only stores the rows; it does
                // not deliver them.
                var res = list.Select(p => new PacketParser.Payamak.Entities.BaseSmsOutBox()
                {
                    Guid = Guid.NewGuid(),
                    ToNumber = p.ToNumber,
                    Message = p.Message,
                    RequestDateTime = DateTime.Now,
                    Status = (int)PacketParser.Entities.Sms.Utils.EnSmsStatus.Buffered,
                    ProcessMessage = "Persons",
                }).ToList();
                info.AddReturnedValue(await client.SmsOutBox.SaveRangeAsync(res));
            }
            catch (Exception ex)
            {
                // The exception is logged and also attached to info, so the caller gets an error
                // result rather than an exception.
                WebErrorLog.Instance.StartLog(ex);
                info.AddReturnedValue(ex);
            }
            return info;
        }

        /// <summary>
        /// Does nothing unless the SendCheckM flag in the Payamak settings is on. Errors are logged
        /// and swallowed, so callers never see them.
        /// </summary>
        public  async Task SendSmsChqueMAsync(AccGlobalSettings setting, CancellationToken token)
        {
            try
            {
                if (!setting.Payamak.SendCheckM)
                    return;
                var checks = await ViewCheckMBusiness.GetAllAsync(ContextGuid);
                if (checks is not null && checks.Any())
                {
                    foreach (var check in checks)
                    {
                        ReturnedSaveFuncInfo info = new();
                        var td = DateTime.Now.Date;
                        // Matches when the cheque date minus 0 to 3 days equals today, so the
                        // cheque falls due today or within the next three days. For example, a
                        // cheque dated the 10th is picked on the 7th through the 10th, and never
                        // after its date.
                        if (check.DateCheckM.Date == td ||
                            check.DateCheckM.AddDays(-1).Date == td ||
                            check.DateCheckM.AddDays(-2).Date == td ||
                            check.DateCheckM.AddDays(-3).Date == td)
                        {
                            var rec = await ReceptionCheckBusiness.GetAsync(ContextGuid, check.Guid);
                            var resrepom = rec;
                            // Skips the cheque if any stored SMS log has today's SendDate, which
                            // limits sending to once per cheque per day.
                            if (!(resrepom?.MetaData?.SmsLogs?.Where(p => p.SendDate.Date == DateTime.Now.Date)?.Any() ?? false))
                            {
                                resrepom = rec;
                                // Creates the metadata and log list when absent, so the AddRange
                                // below has a list to append to.
                                resrepom.MetaData = resrepom.MetaData ?? new PacketParser.Entities.MetaData.ReceptionChequeMetaData();
                                resrepom.MetaData.SmsLogs = resrepom.MetaData.SmsLogs ?? new List<SentSmsLog>();
                                var smsinfo = await SendmsForSingleChqueMAsync(setting, rec, token);
                                info.AddReturnedValue(smsinfo);
                                rec.MetaData.SmsLogs.AddRange(smsinfo.value);
                                info.AddReturnedValue(await rec.SaveAsync());
                                // Throws if the send or the save failed. The outer catch then ends
                                // the whole loop, so later cheques are not handled in this run.
                                info.throwExceptionIfError();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Same flow as SendSmsChqueMAsync, using the ViewCheckSh view, PardakhtCheckSh records and
        /// PardakhtCheckMetaData. No settings flag is checked before scanning.
        /// </summary>
        public  async Task SendSmsChqueSAsync(AccGlobalSettings setting, CancellationToken token)
        {
            try
            {
                var pards = await ViewCheckShBusiness.GetAllAsync(ContextGuid);
                if (pards?.Any() ?? false)
                {
                    foreach (var item in pards)
                    {
                        ReturnedSaveFuncInfo info = new();
                        var td = DateTime.Now.Date;
                        // Uses the same window: CheckSDate is today or one to three days ahead.
                        if (item.CheckSDate.Date == td ||
                        item.CheckSDate.AddDays(-1).Date == td ||
                        item.CheckSDate.AddDays(-2).Date == td ||
                        item.CheckSDate.AddDays(-3).Date == td)
                        {
                            var repo = await EntityCache.Business.PardakhtCheckShBusiness.GetAsync(ContextGuid, item.Guid, token);
                            var resrepom = repo;
                            // A log dated today means this cheque was already sent today, so it is
                            // skipped.
                            if (!(resrepom?.MetaData?.SmsLogs?.Where(p => p.SendDate.Date == DateTime.Now.Date)?.Any() ?? false))
                            {
                                resrepom = repo;
                                resrepom.MetaData = resrepom.MetaData ?? new PacketParser.Entities.MetaData.PardakhtCheckMetaData();
                                resrepom.MetaData.SmsLogs = resrepom.MetaData.SmsLogs ?? new List<SentSmsLog>();
                                var smsinfo = await SendmsForSingleChqueSAsync(setting, repo, token);
                                info.AddReturnedValue(smsinfo);
                                repo.MetaData.SmsLogs.AddRange(smsinfo.value);
                                info.AddReturnedValue(await repo.SaveAsync());
                                // A failure here leaves the loop through the catch below; cheques
                                // after this one wait for the next call.
                                info.throwExceptionIfError();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion
    }
}
