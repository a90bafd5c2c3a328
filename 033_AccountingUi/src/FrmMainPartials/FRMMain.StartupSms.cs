/*
 * Runs startup work for the main form: it fills a menu with the other active MaliYear databases
 * and starts a background loop that sets up messaging. The loop starts the modem manager, waits
 * until the form has a window handle, and registers one IssabelClient per ContextGuid. It then
 * queues a single AghsatM SMS pass on the UI thread and exits. Each routine logs any exception and
 * swallows it, so startup carries on.
 */
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.Properties;
using ClientHub;
using EntityCache.Business;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.CallCenter;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Entities.Sms;
using PacketParser.Settings.Accounting;
using Serilog;
using SmartAssembly.Attributes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Crm;
using BackUpDLL;

namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain : AccountingBaseForm, IMasterBaseForm
    {
        /// <summary>
        /// Stores the given MaliYear in _current and adds one menu item for each other active (ST)
        /// MaliYear, newest CreateTime first. A null argument throws, and the catch below logs it.
        /// </summary>
        async Task InitOtherSgDatabasesMenuAsync(SqlMaliYears current)
        {
            try
            {
                _current = current;
                if (_current == null)
                    throw new ArgumentNullException("the current maliyear is null");
                
                var others = AccountingDal.SqlServerMaliYearClass.SqlListMaliYears.ListMaliYearsInstance?.MaliYear
                    ?.Where(p => p.ST)
                    ?.OrderByDescending(q => q.CreateTime);

                // When only one active MaliYear exists, there is nothing to switch to, so the
                // picker icon is hidden instead.
                if (others?.Count() == 1)
                {
                    picShowDatabases.Visible = false;
                    return;
                }

                var buttonItems = new List<ToolStripItem>();
                foreach (var item in others)
                {
                    // Entries are matched by Guid, so the current database never appears in its
                    // own menu.
                    if(item.Guid == (_current?.Guid ?? Guid.Empty))
                        continue;

                    // Items are awaited one at a time, so the menu keeps the CreateTime order.
                    buttonItems.Add(await HandleNewMaliYerAsync(item));
                }

                cmOtherDatabases.Items.AddRange(buttonItems.ToArray());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        private async Task SendSmsAghsatMAsync(AccGlobalSettings? setting,
            CancellationToken token = default)
        {
            try
            {
                if (!setting.Payamak.SendGhestM)
                    return;

                var list = await AghsatMBusiness.GetAllNotPayedAsync(ContextGuid);

                if (list == null || !list.Any())
                    return;

                foreach (var item in list)
                {
                    ReturnedSaveFuncInfo res = new();

                    // Matches items due today or up to three days ahead. For example, a
                    // DateSarResid on the 10th matches from the 7th through the 10th, while
                    // overdue dates never match.
                    if (item.DateSarResid.Date == DateTime.Now.Date ||
                        item.DateSarResid.AddDays(-1).Date == DateTime.Now.Date ||
                        item.DateSarResid.AddDays(-2).Date == DateTime.Now.Date ||
                        item.DateSarResid.AddDays(-3).Date == DateTime.Now.Date)
                    {
                        // A log entry with today's SendDate means a message already went out
                        // today, which limits sending to once per item per day.
                        if (item.MetaData?.SmsLogs?.Where(p => p.SendDate.Date == DateTime.Now.Date)
                            ?.Any() == true)
                            continue;

                        // Creates the metadata and log list if missing, so the results from the
                        // send can be appended and saved.
                        item.MetaData ??= new AghsatMMetaData();
                        item.MetaData.SmsLogs ??= new List<SentSmsLog>();

                        var smsResult = await SendmsForSingleGhestMAsync(setting, item, token);
                        res.AddReturnedValue(smsResult, memberName: nameof(SendSmsAghsatMAsync));
                        item.MetaData.SmsLogs.AddRange(smsResult.value);
                        var save = await item.SaveAsync(EnSystem.Accounting);
                        res.AddReturnedValue(save, memberName: nameof(SendSmsAghsatMAsync));
                        // A failed send or save throws into the catch, which ends the pass for all
                        // remaining items.
                        res.throwExceptionIfError();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Polls once a second until the handle exists, because BeginInvoke below needs a handle.
        /// The loop returns if the form is disposed or the token is cancelled.
        /// </summary>
        async Task InitSmsAndAccessRoleStartupAsync(WebContextHolder context, CancellationToken token)
        {
            try
            {
                new ModemManager(ContextGuid, Access).Init(context, null, true, this);
                while (1 == 1)
                {
                    await Task.Delay(1000);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    if (!IsHandleCreated)
                        continue;

                    token.ThrowIfCancellationRequested();
                    var issabelClient = IssabelInstanceHolder.GetInstance(ContextGuid);
                    var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                    // A client is created only when SignalRServiceUrl is set. Otherwise the SMS
                    // pass still runs without one.
                    if (issabelClient == null)
                    {
                        if (!string.IsNullOrEmpty(setting?.Solverene?.SignalRServiceUrl))
                        {
                            token.ThrowIfCancellationRequested();
                            issabelClient = new IssabelClient(ContextGuid, setting.Solverene.SignalRServiceUrl, Serilog.Log.Logger);
                            IssabelInstanceHolder.SetInstance(ContextGuid, issabelClient);
                        }
                    }

                    // The SMS pass is started without being awaited, and its own catch logs any
                    // errors.
                    BeginInvoke(new Action(() =>
                    {

                        token.ThrowIfCancellationRequested();

                        _ = SendSmsAghsatMAsync(setting, token);
                    }));

                    token.ThrowIfCancellationRequested();
                    issabelClient = null;
                    // Leaves the loop after the first successful pass, so the whole routine runs
                    // only once.
                    break;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

        }
    }

}
