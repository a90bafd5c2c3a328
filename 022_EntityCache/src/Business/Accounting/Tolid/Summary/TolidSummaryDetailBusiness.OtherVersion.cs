/*
 * Holds one detail row of a summary: a product with its group, depot and amounts, plus the
 * TolidGuid of the record generated for it. CheckValidationAsync compares the produced amount with
 * the available amount, and TolidSummaryBusiness combines the result with its own checks before
 * saving.
 */
using EntityCache.Cache;
using EntityCache.Database;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Summary;
using PacketParser.Enums;
using PacketParser.Filters;
using PacketParser.Services;
using Serilog;
using System;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Tolid.Summary
{
    public class TolidSummaryDetailBusiness : Serializable<TolidSummaryDetailBusiness>, ITolidSummaryDetail
    {
        public TolidSummaryDetailBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }
        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }
        public Guid ProductGuid { get; set; }
        public string PrdCode { get; set; }
        public string PrdName { get; set; }
        public Guid GroupGuid { get; set; }
        public string GroupName { get; set; }
        public string VahedName { get; set; }
        public Guid DepotGuid { get; set; }
        public string DepotName { get; set; }
        /// <summary>
        /// Null or Guid.Empty means no record is linked yet. TolidSummaryBusiness sets this field
        /// after generating one and reads it to remove the old one.
        /// </summary>
        public Guid? TolidGuid { get; set; }
        public decimal RealAmount { get; set; }
        /// <summary>
        /// Uses the current culture's decimal ToString and replaces every '.' with '/', so 12.5
        /// shows as "12/5" when the culture writes '.'.
        /// </summary>
        public string RealAmountForDisplay => this.RealAmount.ToString().Replace(".", "/");
        public decimal AvailableAmount { get; set; }
        public string AvailableAmountForDisplay => this.AvailableAmount.ToString().Replace(".", "/"); 
        public decimal ProducedAmount { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; }

        public string ContextGuid { get; set; }

        public Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            ReturnedSaveFuncInfo checkResult = new ReturnedSaveFuncInfo();
            try
            {
                // Only a produced amount strictly greater than the available amount fails. With
                // AvailableAmount 10, ProducedAmount 10 passes and 12 adds an error naming
                // PrdName.
                if (ProducedAmount>AvailableAmount) checkResult.AddError($"برای کالای {PrdName} تعداد تولید شده ({ProducedAmount}) از تعداد قابل عرضه ({AvailableAmountForDisplay}) بیشتر است");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                checkResult.AddReturnedValue(ex);
            }
            // The work is synchronous and comes back as an already completed task.
            return Task.FromResult(checkResult);
        }
    }
}
