using Newtonsoft.Json;
using EntityCache.Business.Core;
using EntityCache.Business.OrderDepot;
using EntityCache.Core;
using EntityCache.Entities;
using EntityCache.Interfaces;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.EventArgs.TaxService;
using Serilog;
using Serilog.Context;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Log = Serilog.Log;

namespace EntityCache.Business
{
    public partial class OrderBusiness : BaseSanadBusiness<OrderBusiness>, IOrder, IOrderV5
    {
#if !DEBUG
        public async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, EnSystem system, short tryCount, CancellationToken token, string tranName)
#else
        public async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, EnSystem system, short tryCount, CancellationToken token, string tranName = "")
#endif
        {
            var reVal = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            bool isTransactionContext = string.IsNullOrEmpty(tranName);
            if (isTransactionContext)
            {
                tranName = Guid.NewGuid().ToString();
            }
            int l = 0;
            try
            {
                try
                {
                    l = 1;
                    if (isTransactionContext)
                        reVal.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName,60000), ReturnedState.Normal);

                    l = 5;
                    if (!(item?.SaveResultStatus ?? (GetIsTemp() || !isTransactionContext)))
                        reVal.AddReturnedValue(await RollBackBalance(system, tryCount, token, tranName));

                    l = 10;
                    if (reVal.HasError)
                        return reVal;

                    l = 11;
                    reVal.AddReturnedValue(await ((IEntityRepository<OrderBusiness, OrderReportBusiness>)ClsCache.GetCache(ContextGuid).CacheRepository.IOrder).SetSaveResultAsync(item, token, tryCount, tranName));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"isDisposed:{IsDisposed}//line:{l}");
                    reVal.AddReturnedValue(ex);
                }
            }
            finally
            {
                if (isTransactionContext)
                    reVal.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, reVal.HasError, true));
            }
            return reVal;
        }

        #region TaxService
#if !DEBUG
        public async Task<ReturnedSaveFuncInfo> SetTaxInvoiceTrackingLog(List<TaxInvoiceTrackingEventArgs> list, string contextGuid, string tranName, CancellationToken token, EnSystem system)
#else
        public async Task<ReturnedSaveFuncInfo> SetTaxInvoiceTrackingLog(List<TaxInvoiceTrackingEventArgs> list, string contextGuid, string tranName, CancellationToken token, EnSystem system = EnSystem.None)
#endif
        {
            var reVal = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            var isTransactionContext = string.IsNullOrEmpty(tranName);
            if (isTransactionContext)
                tranName = Guid.NewGuid().ToString();
            try
            {
                try
                {
                    if (isTransactionContext)
                        reVal.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    foreach (var item in list)
                    {
                        var saveResult = new SaveResponse();
                        saveResult.SaveResultStatus = item.Status;
                        var cmd = new CmdSaveResult
                        {
                            Commands = item.Commands
                        };
                        cmd.GenerateSubscriptionGuid();

                        saveResult.Commands.Add(cmd);
                        reVal.AddReturnedValue(await SetSaveResult(saveResult, system, 0, token, tranName));
                        reVal.AddReturnedValue(await (await OrderBusiness.CreateInstanceAsync(ContextGuid))
                            .UpdateTaxOrderLogSetting(item.Id, item.InvoiceSerial, item.InvoiceFinancialNo, item.TotalFinalPrice));
                        var tax = (await TaxOrderLogBusiness.Instance.SelectAsync(item.Id)).FirstOrDefault();
                        reVal.AddReturnedValue(await new OrderBrokerRateBusiness().UpdateTaxIdAsync(tax.Guid));
                    }
                }
                catch (Exception ex)
                {
                    reVal.AddReturnedValue(ex);
                }
            }
            finally
            {
                if (isTransactionContext)
                    reVal.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, reVal.HasError, true));
            }
            return reVal;
        }
        #endregion
    }
}
