/*
 * Sends due-date SMS reminders for two kinds of cheques and records each send on the cheque so it
 * is not repeated on the same day. Both methods run the same pass. Each skips unless its Payamak
 * flag is on, loads a list view, keeps cheques due today or in the next three days, and skips any
 * whose SmsLogs already hold an entry dated today. It then sends through a single-cheque sender,
 * appends the returned logs and saves. Any error, including one raised by throwExceptionIfError,
 * is caught and logged once, which ends that method's pass over the remaining cheques.
 */
using FormCustom;
using FormCustom.Controller;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Entities.Sms;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain : AccountingBaseForm, IMasterBaseForm
    {
        /// <summary>
        /// Reminder pass over rows from ViewCheckMBusiness; each row's Guid is the key used to load
        /// the full record from ReceptionCheckBusiness.
        /// </summary>
        private async Task SendSmsChqueMAsync(
            AccGlobalSettings setting, CancellationToken token
        )
        {
            try
            {
                if (setting.Payamak.SendCheckM)
                {
                    var chequems = await EntityCache
                        .Business
                        .Accounting
                        .ViewCheckMBusiness
                        .GetAllAsync(ContextGuid);
                    // A null or empty list ends the pass quietly, with nothing sent or saved.
                    if (chequems != null && chequems.Any())
                    {
                        foreach (var chequem in chequems)
                        {
                            var returnedValue = new ReturnedSaveFuncInfo();
                            // Matches when the due date is today or one to three days ahead. For
                            // example, with a cheque due on the 10th and today the 7th,
                            // AddDays(-3) gives the 7th, so it matches. A date already past, or
                            // four or more days away, never matches, so a cheque can get up to
                            // four daily reminders.
                            if (
                                chequem.DateCheckM.Date == DateTime.Now.Date ||
                                chequem.DateCheckM.AddDays(-1).Date == DateTime.Now.Date ||
                                chequem.DateCheckM.AddDays(-2).Date == DateTime.Now.Date ||
                                chequem.DateCheckM.AddDays(-3).Date == DateTime.Now.Date
                            )
                            {
                                var chequemBusiness =
                                    await EntityCache
                                        .Business
                                        .ReceptionCheckBusiness
                                        .GetAsync(ContextGuid, chequem.Guid);
                                // Any log with today's SendDate counts, so a cheque is messaged at
                                // most once per calendar day however often the pass runs; a
                                // missing MetaData or SmsLogs reads as not yet sent.
                                var isAlreadySent =
                                    chequemBusiness?.MetaData?
                                        .SmsLogs?
                                        .Where(p =>
                                            p.SendDate.Date == DateTime.Now.Date)
                                        .Any() == true;
                                if (isAlreadySent)
                                    continue;
                                // Both are created before sending so the AddRange below always has
                                // a list to append to.
                                chequemBusiness.MetaData
                                    ??= new ReceptionChequeMetaData();
                                chequemBusiness.MetaData.SmsLogs
                                    ??= new List<SentSmsLog>();
                                var isSent = await
                                    this.SendmsForSingleChqueMAsync(
                                        setting,
                                        chequemBusiness, token
                                    );
                                returnedValue.AddReturnedValue(
                                    isSent,
                                    methodName: nameof(
                                        SendSmsChqueMAsync
                                    )
                                );
                                // Logs are appended before SaveAsync so the saved record carries
                                // today's entries, which is exactly what the isAlreadySent check
                                // reads on the next run.
                                chequemBusiness.MetaData.SmsLogs.AddRange(
                                    isSent.value
                                );
                                var saveChequem =
                                    await chequemBusiness
                                        .SaveAsync();
                                returnedValue.AddReturnedValue(
                                    saveChequem,
                                    methodName: nameof(
                                        SendSmsChqueMAsync
                                    )
                                );

                                saveChequem = null;
                                // Throws if either the send or the save reported an error; the
                                // outer catch logs it and no later cheque in the list is
                                // processed.
                                returnedValue.throwExceptionIfError();
                                chequemBusiness = null;
                            }

                            returnedValue = null;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The exception itself carries the detail, so the message template is left empty.
                Log.Error(e, "");
            }
        }
        
        /// <summary>
        /// Same reminder pass for cheques from ViewCheckShBusiness, requested only with status
        /// Saresidshode, with full records loaded from PardakhtCheckShBusiness.
        /// </summary>
        private async Task SendSmsChqueShAsync(
            AccGlobalSettings setting, CancellationToken token
        )
        {
            try
            {
                if (setting.Payamak.SendCheckSH)
                {
                    var chequeshs =
                        await
                            EntityCache
                                .Business
                                .Accounting
                                .ViewCheckShBusiness
                                .GetAllAsync(
                                    ContextGuid,
                                    status: ENCheckSHStatus.Saresidshode
                                );
                    if (chequeshs != null && chequeshs.Any())
                    {
                        foreach (var chequesh in chequeshs)
                        {
                            // Unlike the other pass, the full record is fetched before the date
                            // check, because the window is tested on its DateSaresid rather than
                            // on the view row.
                            var chequeshBusiness =
                                await EntityCache
                                    .Business
                                    .PardakhtCheckShBusiness
                                    .GetAsync(
                                        ContextGuid,
                                        chequesh.Guid
                                    );
                            var returnedValue =
                                new ReturnedSaveFuncInfo();
                            // Same window as the other pass: due today through three days ahead,
                            // e.g. DateSaresid on the 12th matches from the 9th to the 12th.
                            if (
                                chequeshBusiness.DateSaresid.Date == DateTime.Now.Date ||
                                chequeshBusiness.DateSaresid.AddDays(-1).Date ==
                                DateTime.Now.Date ||
                                chequeshBusiness.DateSaresid.AddDays(-2).Date ==
                                DateTime.Now.Date ||
                                chequeshBusiness.DateSaresid.AddDays(-3).Date ==
                                DateTime.Now.Date
                            )
                            {
                                var isAlreadySent =
                                    chequeshBusiness?.MetaData?
                                        .SmsLogs?
                                        .Where(p =>
                                            p.SendDate.Date == DateTime.Now.Date)
                                        .Any() == true;
                                // The already-sent skip happens before any send, so rerunning the
                                // pass on one day only contacts cheques not yet logged today.
                                if (isAlreadySent)
                                    continue;

                                chequeshBusiness.MetaData ??= new PardakhtChequeShMetaData();
                                chequeshBusiness.MetaData.SmsLogs ??= new List<SentSmsLog>();
                                var isSent = await
                                    this.SendmsForSingleChequeShAsync(
                                        setting,
                                        chequeshBusiness,
                                        token
                                    );
                                returnedValue.AddReturnedValue(
                                    isSent, methodName: nameof(SendSmsChqueShAsync)
                                    );
                                chequeshBusiness.MetaData.SmsLogs.AddRange(
                                    isSent.value
                                );
                                var saveChequesh =
                                    await chequeshBusiness
                                        .SaveAsync();
                                returnedValue.AddReturnedValue(
                                    saveChequesh,
                                    methodName: nameof(
                                        SendSmsChqueShAsync
                                    )
                                );

                                saveChequesh = null;
                                // A failed send or save throws here, so the outer catch logs it
                                // and the remaining cheques are left for the next run.
                                returnedValue.throwExceptionIfError();
                            }

                            chequeshBusiness = null;
                            returnedValue = null;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
