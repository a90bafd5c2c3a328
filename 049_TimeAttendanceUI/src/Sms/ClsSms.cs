using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Payamak.Entities;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Settings;

namespace TimeAttendanceUI
{
    /// <summary>
    /// The punch SMS that the main window starts: once a minute, within the settings' sending hours, each punch of the last SendTaradodSmsMaxMinutes that
    /// has no SmsRefrenceIDs yet gets the Payamak settings' entry or exit text (a day's first, third, ... punch is an
    /// entry), to the managers' numbers and to the person's parent number (Mob2), queued in the SMS service's out box
    /// (the path the SMS lists read); the punch keeps the queued messages' ids so that it is not sent twice.
    /// </summary>
    public static class ClsSms
    {
        public static async Task StartSendSmsAsync(string contextGuid, CancellationToken token = default)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    await SendTaradodSmsAsync(contextGuid, DateTime.Now, token);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "ClsSms.StartSendSmsAsync");
                }
                await Task.Delay(60000, token);
            }
        }

        private static async Task SendTaradodSmsAsync(string contextGuid, DateTime now, CancellationToken token)
        {
            var payamak = (await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid))?.Payamak;
            if (payamak?.EnablePayamak != true || !(payamak.SendVorodManage || payamak.SendKhorojManage ||
                                                   payamak.SendVorodValed || payamak.SendKhorojValed)) return;
            // The settings' hours of the day in which texts may go (FrmSetting: 7 to 22 by default).
            if (now.Hour < payamak.SendSmsFromClockOfDay || now.Hour >= payamak.SendSmsToClockOfDay) return;
            var outBox = ClientHub.AccountingHubs.PayamakClientHubInstances.GetInstance(contextGuid).SmsOutBox;
            var from = now.AddMinutes(-(double)payamak.SendTaradodSmsMaxMinutes);
            foreach (var person in await Person.GetAllAsync(contextGuid, null, true, token))
            {
                var logs = await LogOnPersonel.GetAllByPersonIdAsync(contextGuid, person.Id, now.Date, now, token);
                for (var i = 0; i < logs.Count; i++)
                {
                    var log = logs[i];
                    if (log.DateTimeLogM < from || !string.IsNullOrEmpty(log.SmsRefrenceIDs)) continue;
                    var ids = new List<string>();
                    foreach (var sms in GetTaradodSms(payamak, person, log, i % 2 == 0))
                    {
                        var res = await outBox.SaveAsync(sms, token);
                        if (res.HasError) Log.Error("ClsSms: " + res.ErrorMessage);
                        else ids.Add(sms.Guid.ToString());
                    }
                    if (ids.Count == 0) continue;
                    log.SmsRefrenceIDs = string.Join(";", ids);
                    await log.SaveAsync("ClsSms.StartSendSmsAsync", token);
                }
            }
        }

        /// <summary>The messages of one punch: the settings' texts with the person's name, the date and the time.</summary>
        public static List<BaseSmsOutBox> GetTaradodSms(Payamak payamak, Person person, LogOnPersonel log, bool isVorod)
        {
            var ret = new List<BaseSmsOutBox>();
            void Add(bool send, string text, string numbers)
            {
                if (!send || string.IsNullOrWhiteSpace(text) || string.IsNullOrWhiteSpace(numbers)) return;
                var message = text.Replace("[PersonName]", person.FullName)
                    .Replace("[Date]", Calendar.MiladiToShamsi(log.DateTimeLogM))
                    .Replace("[Time]", log.DateTimeLogM.ToString("HH:mm"));
                foreach (var number in numbers.Split(new[] { ';', ',', ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    ret.Add(new BaseSmsOutBox { Guid = Guid.NewGuid(), Number = number, Message = message, RefrencedId = log.Id, AccountId = payamak.IdSamane });
            }
            Add(isVorod ? payamak.SendVorodManage : payamak.SendKhorojManage,
                isVorod ? payamak.PayamakManageVorod : payamak.PayamakManageKhoroj, payamak.PayamakManageAdminMobs);
            Add(isVorod ? payamak.SendVorodValed : payamak.SendKhorojValed,
                isVorod ? payamak.PayamakValedVorod : payamak.PayamakValedKhoroj, person.Mob2);
            return ret;
        }
    }
}
