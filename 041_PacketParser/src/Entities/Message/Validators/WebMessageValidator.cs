/*
 * Validates a WebMessage and gathers every rule it breaks into a ReturnedSaveFuncInfo. On the
 * server path it also checks department, retry count and insert date. The scheduled date is
 * checked on both paths. The WebMessage factories call this and turn collected errors into a
 * NotValidExeption.
 */
using PacketParser.BusinessLayer;
using Serilog;
using System;

namespace PacketParser.Entities.Message.Validators
{
    internal class WebMessageValidator
    {
        /// <summary>
        /// اعتبار سنجی مدل ارسالی
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        internal ReturnedSaveFuncInfo ValidateModel(WebMessage message, bool isServer)
        {
            var response = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(message.Caption))
                {
                    response.AddError("مقدار کپشن نباید خالی باشد");
                }

                // DepID is excluded from JSON by an attribute, so these server-only rules apply to
                // fields set on the server side.
                if (isServer)
                {
                    if (message.DepID <= 0)
                    {
                        response.AddError("شناسه دپارتمان باید پر بشه");
                    }
                    // Zero and negative retry counts are rejected, so at least one attempt is
                    // required.
                    if (message.TryCount <= 0)
                    {
                        response.AddError("مقدار trycount نباید از یک کمتر باشد");
                    }
                    // TimeSpan.Days truncates toward zero, so only times a full day or more in the
                    // past fail. InsertTime 23 hours ago gives -0.96 days, so Days is 0 and the
                    // check passes. 25 hours ago gives Days -1, which is an error. A null
                    // InsertTime makes .Value throw, and the catch below records that as an error.
                    if (message.InsertTime.Value.Subtract(DateTime.Now).Days < 0)
                    {
                        response.AddError("تاریخ ذخیره سازی نمی تواند کوچکتر از تاریخ امروز باشد");
                    }
                }

                // This uses the same whole-day truncation as the insert check and runs for clients
                // too. A null ScadualedTime ends up as an exception-message error.
                if (message.ScadualedTime.Value.Subtract(DateTime.Now).Days < 0)
                {
                    response.AddError("تاریخ زمان بندی شده ارسال پیام نمی تواند کوچکتر از تاریخ امروز باشد");
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and added to the result, so callers always get a
                // response object back.
                Log.Error(ex, "");
                response.AddError(ex.Message);
            }
            return response;
        }
    }
}
