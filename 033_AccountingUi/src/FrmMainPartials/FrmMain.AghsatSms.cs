/*
 * Sends reminder text messages for unpaid monthly installments due within the next three days, but
 * only when the setting enables it. Each installment gets at most one message per calendar day.
 * The sent log is stored in the installment's metadata and saved, so a later run on the same day
 * skips it. Errors from loading, sending or saving are caught and logged, and the first failing
 * installment stops the ones after it.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.Datasheet;
using AccountingUi.Pos2PC.PosServices;
using AccountingUi.TelegramPartials;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Metro;
using DevComponents.DotNetBar.Metro.Symbols;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.GlobalPath;
using PacketParser.Slideshow;
using PacketParser.Entities.MetaData;
using PacketParser.Entities.PathInfo;
using PacketParser.Interface;
using PacketParser.Settings.Accounting.AccCategoryForms;
using FormCustom;
using PacketParser.Tools;
using PacketParser.Entities.Sms;
using PacketParser.Payamak.Entities;
using PacketParser.Records;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using Accountingdal;
using AccountingDal.CheckClass;
using AccountingDal.SqlServerMaliYearClass.Management;
using AccountingUi.Accounting;
using AccountingUi.ForAllPrograms;
using AccountingUi.Recipt_Services;
using BehComponents.Timelines;
using DataAccessLayer.Utilities;
using EntityCache.Business.Accounting.AccCategory;
using EntityCache.Business.Accounting.AccCategory.TabCategory;
using EntityCache.Business.Accounting.AccCheque;
using EntityCache.Business.Accounting.AccCheque.Costumer;
using EntityCache.Business.Accounting.AccDoreMali;
using EntityCache.Business.Accounting.AccDorePros;
using EntityCache.Business.Accounting.AccFactor.AccSaleFactor;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Accounting.AsnadDaryaftani;
using EntityCache.Business.Accounting.EntToEnt;
using EntityCache.Business.Accounting.EntToEnt.EntSabtDarAnbar;
using EntityCache.Business.Accounting.HesabKol;
using EntityCache.Business.Accounting.HesabMoein;
using EntityCache.Business.Accounting.HesabTafzili.Angular;
using EntityCache.Business.Accounting.HesabTafzili.Person;
using EntityCache.Business.Accounting.TabCodeGozareshi;
using EntityCache.Business.Helpers;
using EntityCache.Business.Ware;
using EntityCache.Business.Ware.WareFrm;
using EntityCache.Caching;
using EntityCache.Caching.SchemacCaching;
using EntityCache.Users;
using FormCustom.Events;
using PacketParser.Payamak;
using PacketParser.Tools.Html;
using Serilog.Core;
using Softgroup.WindowsApplication.Database;
using PacketParser.Tools.Logging;
using Softgroup.WindowsApplication.Accounting.Payam;
using Softgroup.WindowsApplication.AccountingUi;
using Softgroup.WindowsApplication.Tools.Commands;
using Softgroup.WindowsApplication.Tools.Events;
using Softgroup.WindowsApplication.Tools.Updater;
using Softgroup.WindowsApplication.Tools.Web;
using InformUi;
using InformUi.XtraForms;
using PacketParser.Data.ClientServerPath;
using Softgroup.WindowsApplication.AccountingUi.BackGroundTasks;
using PacketParser.Payamak.Settings;

namespace AccountingUi.FrmMainPartials
{
    public partial class FrmMain : AccountingBaseForm, IMasterBaseForm
    {
        #region Accounting Monthly

        private async Task SendSmsAghsatMAsync(AccGlobalSettings setting, CancellationToken token)
        {
            try
            {
                if (!setting.Payamak.SendGhestM)
                    return;

                // A null or empty result ends the run without sending anything.
                var aghsat = await AghsatMBusiness.GetAllNotPayedAsync(ContextGuid, system, null, null, token);

                if (aghsat == null || !aghsat.Any())
                    return;

                foreach (var ghest in aghsat)
                {
                    // Collects this installment's send and save results so one check below can
                    // decide whether to stop.
                    var res = new ReturnedSaveFuncInfo();

                    // Keeps only installments due today or one to three days ahead. With a due
                    // date of the 10th, runs on the 7th through the 10th send, while the 6th or
                    // the 11th (already overdue) skip.
                    if (ghest.DateSarResid.Date != DateTime.Now.Date &&
                        ghest.DateSarResid.AddDays(-1).Date != DateTime.Now.Date &&
                        ghest.DateSarResid.AddDays(-2).Date != DateTime.Now.Date &&
                        ghest.DateSarResid.AddDays(-3).Date != DateTime.Now.Date)
                        continue;

                    // A log entry dated today means a reminder already went out today, so no
                    // second message is sent.
                    if (ghest.MetaData?.SmsLogs?.Where(p => p.SendDate.Date == DateTime.Now.Date)?.Any() == true)
                        continue;

                    // Creates the metadata and log list when missing so the new logs can be
                    // appended.
                    ghest.MetaData ??= new AghsatMMetaData();
                    ghest.MetaData.SmsLogs ??= new List<SentSmsLog>();

                    var sms = await SendmsForSingleGhestMAsync(setting, ghest, token);
                    res.AddReturnedValue(sms);

                    // The returned logs are appended before the error check, so they are included
                    // in the save that follows.
                    ghest.MetaData.SmsLogs.AddRange(sms.value);

                    // Persists the new logs; without this save the same-day check above would not
                    // see them on the next run.
                    res.AddReturnedValue(await ghest.SaveAsync(default, default, Priority.High, true, true, false));

                    // Throws when the send or the save reported an error, which leaves the loop
                    // and skips every installment after this one.
                    res.throwExceptionIfError();
                }
            }
            catch (Exception ex)
            {
                // The error is logged and the method returns normally, so callers cannot tell that
                // sending stopped early.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion
    }
}
