/*
 * Builds, at most once a day for each context, the list of customers tied to unpaid installments.
 * sendAsync checks the setting flag, the hour and a shared per-context day map before it calls
 * Send_. Send_ returns early if the stored last-send Shamsi date is today. Otherwise it merges the
 * customers of the selected group with the groups of the not-paid installments, then writes
 * today's Shamsi date into the settings object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PacketParser.Settings.Accounting;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using PacketParser;
using System.Threading.Tasks;
using PacketParser.Entities;
using PayamakDAL.Database;

namespace AccountingDal.SMS
{
    public class SMS_Ghest_Moavagh
    {
        /// <summary>
        /// Shared by every call in the process and guarded by lock. It maps each context to the day
        /// of the month of its last run.
        /// </summary>
        private static readonly Dictionary<string, int> Send_days = new Dictionary<string, int>();

        /// <summary>
        /// Runs at most once per day-of-month for each context, only when the setting is on
        /// and the hour is 9 or later.
        /// </summary>
        public async static Task sendAsync(string contextGuid)
        {
            try
            {
                if (!(await LocalSettingBusiness.GetSettingAsync(contextGuid)).Payamak.SendGhestM_Moavagh)
                    return;

                // Before 9:00 local time the method returns without touching Send_days, so a later
                // call on the same day can still run.
                if ( DateTime.Now.TimeOfDay.Hours <9)
                    return;

                // Only the day number is compared, and the value is kept per context.
                lock (Send_days)
                {
                    if (Send_days.TryGetValue(contextGuid, out var day) && day == DateTime.Now.Day)
                        return;
                    Send_days[contextGuid] = DateTime.Now.Day;
                }

                await Send_(contextGuid);
            }
            catch(Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            finally
            {
            }
        }

        private async static Task Send_(string contextGuid)
        {
            try
            {
                // The caller records the day before any work, so a failure in this method still
                // blocks another attempt that day.
                var settings = await LocalSettingBusiness.GetSettingAsync(contextGuid);

                // This second guard compares the full Shamsi date held in settings, not only the
                // day number.
                if (Calendar.MiladiToShamsi(DateTime.Now) == settings.Payamak.GhestM_PayamakMoavagh_LastSendtDateSH)
                    return;

                var lst= await AghsatMBusiness.GetAllNotPayedAsync(contextGuid);

                List<System.Guid> Customers = new List<System.Guid>();
                // Guid.Empty means no selection is set, so only customers from the installments
                // are used.
                if (settings.Payamak.Payamak_SelectionCust_ID != System.Guid.Empty)
                {
                    var cusLst= await TafsilSelectedBusiness.GetAsync(contextGuid, settings.Payamak.Payamak_SelectionCust_ID);
                    if (cusLst.DetList != null && cusLst.DetList.Count > 0)
                    {
                        foreach (var cus in cusLst.DetList)
                        {
                            Customers.Add(cus.HGuid);                           
                        }
                    }
                }

                // Contains keeps each TafsilGuid in the list once. A null installment list adds
                // nothing.
                if(lst != null)
                    foreach(var row in lst)
                        if (!Customers.Contains((await row.GetGroupAsync()).TafsilGuid))
                            Customers.Add((await row.GetGroupAsync()).TafsilGuid);

                settings.Payamak.GhestM_PayamakMoavagh_LastSendtDateSH = Calendar.MiladiToShamsi(DateTime.Now);

            }
            catch(Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            finally
            {
            }
        }



    }
}
