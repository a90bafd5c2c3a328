/*
 * Adds to the partial business class a SaveAsync overload that reorders its arguments into another
 * SaveAsync overload, plus a static list of bracketed tokens for SMS templates.
 */
using EntityCache.Entities;
using EntityCache.Interfaces;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class PardakhtBusiness : Core.BaseSanadBusiness<PardakhtBusiness>, IPardakht
    {
        /// <summary>
        /// Declared with new, so it hides any inherited member with this signature instead of
        /// overriding it, and a call through a base-typed reference reaches the inherited version.
        /// </summary>
        public new Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, Priority priority = Priority.Low, bool awaitOnSemaphore = true, string CustomerUserName = "", string CustomerPassword = "", int timeout = 60000, bool await4send = false, short tryCount = 10, string tranName = "", CancellationToken token = default, SanadBusiness orderSanad = null, IMessageSender messageSender = null)
        {
            // Forwards to another SaveAsync overload whose parameter order differs, passing token
            // before awaitOnSemaphore and tryCount before tranName.
            return SaveAsync(system, sendToServer, priority, token, awaitOnSemaphore, tryCount, tranName, await4send, orderSanad, messageSender);
        }
        #region IPardakht Business Functions
        public static List<string> GetSmsTemplateList()
        {
            // Builds a fresh list on each call, so a caller can change the result without
            // affecting later calls; the eight tokens always come in this order.
            return new List<string>
            {
                "[نام مشتری]",
                "[تاریخ]",
                "[شماره]",
                "[حساب فعلی]",
                "[جمع اقلام]",
                "[مبلغ]",
                "[عنوان فروشگاه]",
                "[تلفن فروشگاه]",
            };
        }
        #endregion
    }
}
