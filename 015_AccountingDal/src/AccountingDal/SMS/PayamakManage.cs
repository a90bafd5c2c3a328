/*
 * Builds a financial summary SMS for the period D1 to D2 and queues it in the outbox of the SMS
 * hub for this context. The recipient number, message template and account come from the local
 * settings. The period's totals come from GlobalReportBusiness. If the sell, cash and bank sums
 * are all zero, nothing is sent. Otherwise a header is put in front of the template, its bracketed
 * placeholders are filled with the totals, and the message is saved. Exceptions are logged and
 * swallowed, so a caller sees no failure.
 */
using PacketParser;
using PacketParser.Payamak.Entities;
using PacketParser.Settings.Accounting;
using ClientHub.AccountingHubs;
using PayamakUi.Classes.Entities;
using Serilog;
using System;
using System.Threading.Tasks;
using EntityCache.Business.Report;
using PacketParser.Entities.Interfaces;

using System.Threading;

namespace AccountingDal.SMS
{
    /// <summary>
    /// ContextGuid is the key for all three external lookups here: the settings, the report data
    /// and the hub instance.
    /// </summary>
    internal class PayamakManage:IHasContext
    {
        public string ContextGuid { get; set; }

        public PayamakManage(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        /// <summary>
        /// ارسال پیامک مدیریتی مالی
        /// </summary>
        /// <returns></returns>
        public async Task Send_PayamakMGAsync(
            DateTime D1,DateTime D2, CancellationToken token = default)
        {
            try
            {
                var settings =
                    await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(  ContextGuid,default,"");

                var _RNumber =settings.Payamak.Payamak_Manage_Mobile;
                var _Message = settings.Payamak.Payamak_Manage_Message;


                var _CompanyName =settings.CompanyInfo?.CompanyTitle??"" ;
                
                var DateNow = DateTime.Now.Date;
                var _DateNow =DateNow.MiladiToShamsi();
                // Neither part is zero-padded, so 9:05 renders as "9:5".
                var _TimeNow = DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute;

                var info = 
                  await GlobalReportBusiness.GetPayamakManageAsync(ContextGuid,D1
                      ,D2);

                // A null report counts as zero for all three sums, so it returns before the null
                // info is used below. The check sum and check count play no part in the decision.
                if ((info?.SumSell ?? 0) == 0 && (info?.SumNaghdi ?? 0) == 0
                    && (info?.SumBank ?? 0) == 0 )
                {
                    return;
                }

                var x = PayamakClientHubInstances.GetInstance(ContextGuid);
                
                // The header puts the company title, both period bounds, the configured send hour
                // and then the template each on its own line. The placeholder replacements run on
                // this whole text, not only on the template.
                _Message = String.Format("{0}\r\nD1:{1}\r\nD2:{2}\r\n{3}\r\n{4}", _CompanyName,D1,D2 ,settings.Payamak.Payamak_Manage_SendHour ,_Message);
                _Message = _Message.Replace("[تاریخ روز]", _DateNow);
                // "N0" gives group separators and no decimals in the current culture, e.g. 1234567
                // becomes "1,234,567" under en-US.
                _Message = _Message.Replace("[جمع دریافتی نقدی]", info.SumNaghdi.ToString("N0"));
                _Message = _Message.Replace("[جمع دریافتی بانک]", info.SumBank.ToString("N0"));
                _Message = _Message.Replace("[جمع چک های دریافتی]", info.CheckSum.ToString("N0"));
                _Message = _Message.Replace("[تعداد چک های دریافتی]", info.CheckCount.ToString());

                _Message = _Message.Replace("[جمع فروش]", info.SumSell.ToString("N0"));
                _Message = _Message.Replace("[زمان ارسال]", _TimeNow);
                var sms = new PayamakUi.Classes.Entities.SmsOutBox(
                    (_Message), (_RNumber),  
                    0, null) { AccountId = settings.Payamak.Account_ID };
            
                                                
                // The cancellation token is used only for this save.
                await x.SmsOutBox.SaveAsync(sms, token);


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
