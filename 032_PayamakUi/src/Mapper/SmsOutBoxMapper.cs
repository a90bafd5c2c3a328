using PayamakUi.Classes.Entities;
using PacketParser.Mapping;
using PacketParser.Payamak.Entities;
using Serilog;
using PayamakUi.Classes;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace PayamakUi.Mapper
{
    /// <summary>
    /// Copies a transport outbox record into the screen's SmsOutBox model. Instance is the shared
    /// object, and it holds no state of its own.
    /// </summary>
    public class SmsOutBoxMapper : IItemAsyncMapper<BaseSmsOutBox, SmsOutBox>
    {
        /// <summary>
        /// نمونه ایجاد شده از کلاس SmsOutBoxMapper
        /// </summary>
        public static SmsOutBoxMapper Instance { get; private set; } = new SmsOutBoxMapper();


        /// <summary>
        /// تابعی جهت تبدیل کلاس پایه به مدل دریافتی در خروجی تاد
        /// </summary>
        /// <param name="source">کلاس پایه</param>
        /// <param name="destination">کلاس مدل همسان کلاس پایه که جهت استفاده ساخته شده</param>
        /// <returns>بازگشت شئ مدل با مقادیر نگاشت اسن شده</returns>
        public Task<SmsOutBox> MapAsync(string contextGuid, BaseSmsOutBox source, SmsOutBox destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {

                // A null source yields a null result, whatever destination was supplied.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    // A new model is built with two empty strings, 0 and null. Every field listed
                    // below is overwritten straight after.
                    destination = new SmsOutBox("", "", 0, null);
                }

                destination.ID = source.ID;
                destination.Number = source.Number;
                destination.Message = source.Message;
                destination.DateM = source.DateM;
                destination.CustomerId = source.CustomerId;
                destination.ST = source.ST;
                destination.SchadulingM = source.SchadulingM;
                destination.SchadulingType = source.SchadulingType;
                destination.Priority = source.Priority;
                destination.DeletedItemsId = source.DeletedItemsId;
                destination.DraftId = source.DraftId;
                destination.SentBoxId = source.SentBoxId;
                destination.Delivery = source.Delivery;
                destination.RefrenceAccountId = source.RefrenceAccountId;
                destination.Rstr4 = source.Rstr4;
                destination.Rstr5 = source.Rstr5;
                destination.SenderNumber = source.SenderNumber;
                destination.RefrencedId = source.RefrencedId;
                // The result is returned as an already completed task; the token is never checked.
                destination.AccountId = source.AccountId;
                return Task.FromResult(destination);
            }
            catch (System.Exception e)
            {
                // The exception is logged and rethrown unchanged.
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
        public Task<List<SmsOutBox>> MapListAsync(string contextGuid, IEnumerable<BaseSmsOutBox> source, List<SmsOutBox> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // Items go through this mapper's MapAsync. The value 20 is forwarded to
            // MapperUtilities.MapListAsync as given.
            return MapperUtilities.MapListAsync<BaseSmsOutBox, SmsOutBox>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
