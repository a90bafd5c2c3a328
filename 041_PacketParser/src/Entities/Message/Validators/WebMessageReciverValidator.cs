/*
 * Validates a WebMessageReciver and gathers all failures into one ReturnedSaveFuncInfo. The two
 * WebMessageReciver factories choose the client or server path through isServer. They then throw
 * NotValidExeption if any error was added.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;

namespace PacketParser.Entities.Message.Validators
{
    internal class WebMessageReciverValidator
    {
        /// <summary>
        /// اعتبار سنجی مدل ارسالی
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        internal ReturnedSaveFuncInfo ValidateModel(WebMessageReciver model, bool isServer)
        {
            var response = new ReturnedSaveFuncInfo();
            try
            {
                // A null and an empty receiver string both fail.
                if (string.IsNullOrEmpty(model.Reciver))
                    response.AddError("گیرنده پیام مشخص نشده است");

                // None rejects a receiver whose send type was never chosen.
                if (model.Type == EnMessageSendType.None)
                    response.AddError("نوع گیرنده پیام باید مشخص باشد");

                // Only the server path requires a positive parent message ID; client-built
                // receivers keep MessageID at 0.
                if (isServer && model.MessageID <= 0)
                    response.AddError("شناسه پیام باید مشخص شود");
            }
            catch (Exception ex)
            {
                // Exceptions, such as a null model, become an error entry rather than escaping the
                // validator.
                Log.Error(ex, "");
                response.AddError(ex.Message);
            }
            return response;
        }
    }
}
