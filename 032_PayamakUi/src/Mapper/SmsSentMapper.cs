using PacketParser.Mapping;
using PacketParser.Payamak.Entities;
using Serilog;
using PayamakUi.Classes;
using System.Threading.Tasks;
using PayamakUi.Classes.Entities;
using System.Collections.Generic;
using System.Threading;

namespace PayamakUi.Mapper
{
    /// <summary>
    /// Copies a transport sent-message record into the screen's SmsSent model. Instance is the
    /// shared object, and it holds no state of its own.
    /// </summary>
    public class SmsSentMapper : IItemAsyncMapper<BaseSmsSent, SmsSent>
    {
        /// <summary>
        /// نمونه ایجاد شده از کلاس SmsSentMapper
        /// </summary>
        public static SmsSentMapper Instance { get; private set; } = new SmsSentMapper();

        /// <summary>
        /// تابعی جهت تبدیل کلاس پایه به مدل دریافتی در خروجی تاد
        /// </summary>
        /// <param name="source">کلاس پایه</param>
        /// <param name="destination">کلاس مدل همسان کلاس پایه که جهت استفاده ساخته شده</param>
        /// <returns>بازگشت شئ مدل با مقادیر نگاشت اسن شده</returns>
        public Task<SmsSent> MapAsync(string contextGuid, BaseSmsSent source, SmsSent destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {

                // A null source yields a null result, whatever destination was supplied.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination is updated in place and returned; otherwise a new SmsSent
                // is created.
                if (destination == null)
                {
                    destination = new SmsSent();
                }

                destination.ID = source.ID;
                destination.Number = source.Number;
                destination.Message = source.Message;
                destination.DateM = source.DateM;
                destination.CustomerId = source.CustomerId;
                destination.ST = source.ST;
                destination.SenderNumber = source.SenderNumber;
                destination.SendDateM = source.SendDateM;
                destination.DeliverySt = source.DeliverySt;
                destination.DeliveryRequested = source.DeliveryRequested;
                destination.RefrencedIds = source.RefrencedIds;
                // SenderNumber is assigned a second time with the same source value, so the result
                // is unchanged.
                destination.SenderNumber = source.SenderNumber;
                destination.RefrenseAccountId = source.RefrenseAccountId;
                // The result is returned as an already completed task; the token is never checked.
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
        public Task<List<SmsSent>> MapListAsync(string contextGuid, IEnumerable<BaseSmsSent> source, List<SmsSent> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // Items go through this mapper's MapAsync. The value 20 is forwarded to
            // MapperUtilities.MapListAsync as given.
            return MapperUtilities.MapListAsync<BaseSmsSent, SmsSent>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
