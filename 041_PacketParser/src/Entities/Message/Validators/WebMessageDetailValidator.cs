/*
 * Checks a WebMessageDetail before it is built or saved and collects every failed rule in a
 * ReturnedSaveFuncInfo instead of stopping at the first one. The factories in WebMessageDetail
 * call it and turn any collected errors into a NotValidExeption.
 */
using PacketParser.BusinessLayer;
using Serilog;
using System;

namespace PacketParser.Entities.Message.Validators
{
    internal class WebMessageDetailValidator
    {
        /// <summary>
        /// اعتبار سنجی مدل ارسالی
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        internal ReturnedSaveFuncInfo ValidateModel(WebMessageDetail model, bool isServer)
        {
            var response = new ReturnedSaveFuncInfo();
            try
            {
                // A null and an empty Content both fail; whitespace-only text passes.
                if (string.IsNullOrEmpty(model.Content))
                {
                    response.AddError("مقدار کپشن نباید خالی باشد");
                }
                // MessageID is only checked on the server path. Client-side details have no parent
                // message yet, so their ID stays 0.
                if (isServer && model.MessageID <= 0)
                {
                    response.AddError("شناسه دپارتمان باید پر بشه");
                }
                // The None value is the property's default, so a detail whose type was never set
                // fails here.
                if (model.ContentType == enWebMesssageDetailType.None)
                {
                    response.AddError("نوع پیام برای ارسال را مشخص نمایید");
                }
            }
            catch (Exception ex)
            {
                // An exception, such as a null model, is returned as one more error in the result
                // rather than thrown.
                Log.Error(ex, "");
                response.AddError(ex.Message);
            }
            return response;
        }
    }
}
