/*
 * Adds members to the partial PardakhtBusiness class that mostly hand work on to other code. The
 * static transfer-date update goes to the repository of the cache chosen by the context key.
 * Mapping goes to the PardakhtMapper singleton, and the validation and save calls reorder their
 * arguments for other overloads. It also supplies a fixed list of SMS template placeholders.
 */
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Records;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{

    public partial class PardakhtBusiness : Core.BaseSanadBusiness<PardakhtBusiness>
        , IPardakht
    {
        public static Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(string contextGuid, OperationTransfer filter, CancellationToken token = default, string tranName = "")
        {
            // The context key selects which cache's repository runs the update; the filter, token
            // and transaction name pass through unchanged.
            return ClsCache.GetCache(contextGuid).CacheRepository.IPardakht.UpdateTransferDateAsync(filter, token, tranName);
        }






        public async Task<EntityCache.Interfaces.IBaseKhazane> MapAsync(string contextGuid, EntityCache.Interfaces.IBaseKhazane source, EntityCache.Interfaces.IBaseKhazane destination, CancellationToken token)
        {
            // Both arguments are cast to PardakhtBusiness, so passing any other IBaseKhazane
            // implementation throws InvalidCastException before mapping starts; an empty string
            // fills the mapper's fourth argument.
            return await PardakhtMapper.Instance.MapAsync(contextGuid, (PardakhtBusiness)source, (PardakhtBusiness)destination, "", token);
        }




        /// <inheritdoc/>
        public Task<ReturnedSaveFuncInfo> CheckValidationAsync(
            EnSystem system,
            bool isDeleteAction,
            string tranName = "",
            Tuple<Document, Guid> relatedOrder = null,
            CancellationToken token = new CancellationToken())
        {
            // Only tranName and isDeleteAction swap places, so this resolves to the overload
            // taking the name before the flag rather than calling itself again.
            return CheckValidationAsync(system, tranName, isDeleteAction, relatedOrder, token);
        }



        /// <inheritdoc/>
        public Task<ReturnedSaveFuncInfo> SaveAsync(
            PacketParser.Entities.EnSystem system,
            bool sendToServer,
            Priority priority = default,
            bool awaitOnSemaphore = true,
            string CustomerUserName = "",
            string CustomerPassword = "",
            int timeout = 60000,
            bool await4send = false,
            short tryCount = 10,
            string tranName = "",
            CancellationToken token = new CancellationToken(),
            SanadBusiness orderSanad = null,
            IMessageSender messageSender = null)
        {
            // The target overload takes the token second, so the arguments are passed in its order.
            return SaveAsync(system, token, awaitOnSemaphore, tryCount, sendToServer, await4send, priority, messageSender, orderSanad, tranName);
        }






        public static List<SmsTemplateRecord> GetSmsTemplateList()
        {
            // A new list is built on every call, so a caller can change it without affecting
            // others; it holds eight placeholder entries, each created with true.
            return new List<SmsTemplateRecord>()
            {
                new SmsTemplateRecord("[نام مشتری]", true),
                new SmsTemplateRecord("[تاریخ]", true),
                new SmsTemplateRecord("[شماره]", true),
                new SmsTemplateRecord("[حساب فعلی]", true),
                new SmsTemplateRecord("[جمع اقلام]", true),
                new SmsTemplateRecord("[مبلغ]", true),
                new SmsTemplateRecord("[عنوان فروشگاه]", true),
                new SmsTemplateRecord("[تلفن فروشگاه]", true)

            };
        }




    }
}
