/*
 * Records tax-authority submission attempts per order and reads them back through the context's
 * cache repository. TaxOrderLogBusiness is the stored row: its constructor binds it to a context,
 * and SaveAsync writes it either inside the caller's transaction or inside one it opens and
 * settles itself. The static getters look rows up by order Guid and return full rows, the latest
 * one, or report rows. TaxOrderLogReportBusiness is what the report getter yields; it adds order
 * totals and derives display text for the action, result, dates and times.
 */
using EntityCache.Cache;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Account;
using PacketParser.Entities.Interfaces.Accounting.Order;
using PacketParser.Entities.Interfaces.HardWare;
using PacketParser.LiteDB;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot
{
    /// <summary>
    /// One tax-authority submission attempt for an order; each send, update or nullify adds a new
    /// row rather than overwriting.
    /// </summary>
    public class TaxOrderLogBusiness : ITaxOrderLog
    {
        public Guid Guid { get; set; }
        public Guid OrderGuid { get; set; }
        public ENAction Action { get; set; }
        public EnTaxResult TaxResult { get; set; }
        public DateTime? TaxSendDate { get; set; }
        public string TaxRefrenceNumber { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public string TaxResultErrorCode { get; set; }
        public string TaxResultMessage { get; set; }
        public string TaxUid { get; set; }
        public string TaxOrderId { get; set; }
        public string ContextGuid { get; set; }
        public bool Status { get; set; }
        public DateTime InsertDate { get; set; }
        public bool IsSystem { get; set; }

        /// <summary>
        /// Only the context is set here, so Guid, OrderGuid and the other fields keep their
        /// defaults until the caller assigns them; SaveAsync uses this context to pick both the
        /// cache and the transaction.
        /// </summary>
        public TaxOrderLogBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region save
        /// <summary>
        /// Without a transaction name it opens and ends its own; unlike the coupon save, the
        /// destiny call runs even if beginning the transaction failed.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            using (var j = new PacketParser.Entities.JaegerMonitor(callerMemberName: "SaveAsync"))
            {
                // An empty or null tranName means no caller transaction exists, so a fresh Guid
                // string names a new one that this method owns from begin to end.
                bool autoTran = string.IsNullOrEmpty(tranName);
                if (autoTran)
                {
                    tranName = Guid.NewGuid().ToString();
                }

                try
                {
                    if (autoTran)
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    // A failed begin stops before writing, and the finally block then rolls back
                    // on the recorded error.
                    if (res.HasError)
                        return res;

                    // The write goes under tranName, which is either the caller's transaction or
                    // the one begun just above.
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TaxOrderLog.SaveAsync(this, 1, token, tranName));

                }
                catch (Exception ex)
                {
                    // Exceptions are logged and folded into the result instead of being rethrown,
                    // so callers must check HasError rather than catch.
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }
                finally
                {
                    // Only a self-opened transaction is settled here; TransactionDestiny gets
                    // whether any error was recorded, and its own result is added, so a failure
                    // while ending also shows in res. A caller-supplied transaction is left for
                    // the caller to end.
                    if (autoTran)
                        res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError));
                }
                return res;
            }
        }
        #endregion

        #region get

        /// <summary>
        /// Which row counts as the last one is decided by the repository query, not here.
        /// </summary>
        public async static Task<TaxOrderLogBusiness> GetLastAsync(string contextGuid, Guid orderGuid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.TaxOrderLog.GetLastAsync(orderGuid, token, tranName);
        }

        public async static Task<IEnumerable<TaxOrderLogBusiness>> GetAllAsync(string contextGuid, Guid orderGuid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.TaxOrderLog.GetAllAsync(orderGuid, token, tranName);
        }

        /// <summary>
        /// Unlike GetAllAsync, this returns the grid projection with its derived display
        /// properties.
        /// </summary>
        public async static Task<IEnumerable<TaxOrderLogReportBusiness>> GetAllReportAsync(string contextGuid, Guid orderGuid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.TaxOrderLog.GetAllReportAsync(orderGuid, token, tranName);
        }

        #endregion
    }

    /// <summary>
    /// Read-only projection for the log grid, with display strings derived from the stored values.
    /// </summary>
    public class TaxOrderLogReportBusiness
    {
        public Guid OrderGuid { get; set; }
        public ENAction Action { get; set; }

        /// <summary>
        /// Maps Save, Update and Nullify to the fixed labels shown in the grid.
        /// </summary>
        public string ActionForDisplay
        {
            get
            {
                // Unknown actions show as an empty string rather than throwing.
                switch (Action)
                {
                    case ENAction.Save:
                        return "ارسال";
                    case ENAction.Update:
                        return "اصلاح";
                    case ENAction.Nullify:
                        return "ابطال";
                    default:
                        return "";
                }
            }
        }

        public EnTaxResult TaxResult { get; set; }

        public string TaxResultForDisplay
        {
            get
            {
                return PacketParser.Utilities.GetDisplay(TaxResult);
            }
        }

        public DateTime? TaxSendDate { get; set; }

        public string TaxSendDateSh
        {
            get
            {
                // The nullable send date is handed straight to the converter, so how a missing
                // date looks is decided there.
                return Calendar.MiladiToShamsi(TaxSendDate);
            }
        }

        /// <summary>
        /// Hour and minute are not zero-padded, so 9:05 shows as "9:5".
        /// </summary>
        public string TaxSendDateTime
        {
            get
            {
                // A missing send date yields an empty string, matching the date column.
                return TaxSendDate.HasValue ? $"{TaxSendDate.Value.Hour}:{TaxSendDate.Value.Minute}" : "";
            }
        }

        public string TaxRefrenceNumber { get; set; }
        public DateTime? DeliveryDate { get; set; }

        public string DeliveryDateSh
        {
            get
            {
                return Calendar.MiladiToShamsi(DeliveryDate);
            }
        }

        /// <summary>
        /// Same format as TaxSendDateTime: 14:07 shows as "14:7", and a missing delivery date gives
        /// an empty string.
        /// </summary>
        public string DeliveryDateTime
        {
            get
            {
                return DeliveryDate.HasValue ? $"{DeliveryDate.Value.Hour}:{DeliveryDate.Value.Minute}" : "";
            }
        }


        public string TaxResultErrorCode { get; set; }
        public string TaxResultMessage { get; set; }
        public string TaxUid { get; set; }
        public string TaxOrderId { get; set; }
        public DateTime InsertDate { get; set; }
        /// <summary>
        /// InsertDate is non-nullable, so this always passes a value to the converter.
        /// </summary>
        public string InsertDateSh
        {
            get
            {
                return Calendar.MiladiToShamsi(InsertDate);
            }
        }

        /// <summary>
        /// TotalSum, Discount and Tax have no counterpart in TaxOrderLogBusiness, so only report
        /// rows carry these order amounts.
        /// </summary>
        public decimal TotalSum { get; set; }

        public decimal Discount { get; set; }

        public decimal Tax { get; set; }

        public DateTime OrderDate { get; set; }

        /// <summary>
        /// OrderDate is non-nullable, so an unset value still reaches the converter as
        /// DateTime.MinValue rather than as null.
        /// </summary>
        public string OrderDateSh
        {
            get
            {
                return Calendar.MiladiToShamsi(OrderDate);
            }
        }

        public string TafsilName { get; set; }
        public int Id2 { get; set; } 
    }
}
