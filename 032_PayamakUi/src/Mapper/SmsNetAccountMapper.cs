using PayamakUi.Classes.Entities;
using PacketParser.Mapping;
using PacketParser.Payamak.Entities;
using Serilog;
using PayamakUi.Classes;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PayamakUi.Mapper
{
    /// <summary>
    /// Copies a transport account record into the screen's account model. Instance is the shared
    /// object, and it holds no state of its own.
    /// </summary>
    internal class SmsNetAccountMapper : IItemAsyncMapper<BaseSmsNetAccount, SMSNet_Account>
    {
        /// <summary>
        /// نمونه ایجاد شده از کلاس SmsNetAccountMapper
        /// </summary>
        public static SmsNetAccountMapper Instance { get; private set; } = new SmsNetAccountMapper();


        /// <summary>
        /// تابعی جهت تبدیل کلاس پایه به مدل دریافتی در خروجی تاد
        /// </summary>
        /// <param name="source">کلاس پایه</param>
        /// <param name="destination">کلاس مدل همسان کلاس پایه که جهت استفاده ساخته شده</param>
        /// <returns>بازگشت شئ مدل با مقادیر نگاشت اسن شده</returns>
        public Task<SMSNet_Account> MapAsync(string contextGuid, BaseSmsNetAccount source, SMSNet_Account destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {

                // A null source gives a null result, even when a destination was passed in. The
                // caller's object is then left as it was.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Without a destination, a new model is created. With one, its fields are
                // overwritten in place and that same object is returned.
                if (destination == null)
                {
                    destination = new SMSNet_Account();
                }



                destination.Type = source.Type;
                destination.GsmCrecit = source.GsmCrecit;
                destination.GsmUpdate = source.GsmUpdate;
                destination.GsmMaxSent = source.GsmMaxSent;
                destination.IsChecked = source.IsChecked;
                destination.St = source.St;
                destination.Description = source.Description;
                destination.Username = source.Username;
                destination.Id = source.Id;
                destination.Title = source.Title;
                destination.Password = source.Password;
                destination.MetaData = source.MetaData;
                destination.GSM_Connection = source.GSM_Connection;
                // GSM_On_Sendeng_Message takes its value from source.GSM_On_Sendeng_Message.
                destination.GSM_On_Sendeng_Message = source.GSM_On_Sendeng_Message;
                destination.GSMPDUMode = source.GSMPDUMode;
                destination.GSMNO = source.GSMNO;
                destination.GSMSignal = source.GSMSignal;
                destination.GSMSendedSmsCount = source.GSMSendedSmsCount;
                destination.Domain = source.Domain;
                destination.FullDomain = source.FullDomain;
                destination.SenderNumber = source.SenderNumber;
                // The work is synchronous. The task is already complete when it is returned, and
                // the token is not checked.
                return Task.FromResult(destination);
            }
            catch (System.Exception e)
            {
                // The exception is logged and then rethrown unchanged, so the caller still sees
                // the failure.
                Log.Error(e, "");
                throw;
            }
        }



        /// <summary>
        /// تابعی جهت تبدیل کلاسی از نوع لیست اشیای پایه به لیست اشیای مدل خروجی تاد
        /// </summary>
        /// <param name="source">کلاس لیست از نوع پایه</param>
        /// <param name="destination">کلاس لیست از نوع مدل</param>
        /// <returns>خروجی از تایپ لیست مقادیر همسان مدل با اشیاء پایه که مشخص شده است</returns>
        public Task<List<SMSNet_Account>> MapListAsync(string contextGuid, IEnumerable<BaseSmsNetAccount> source, List<SMSNet_Account> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // Each item is mapped by this mapper's MapAsync. The value 20 is passed through to
            // MapperUtilities.MapListAsync unchanged.
            return MapperUtilities.MapListAsync<BaseSmsNetAccount, SMSNet_Account>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
