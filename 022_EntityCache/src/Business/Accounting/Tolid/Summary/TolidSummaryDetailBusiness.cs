/*
 * Carries one line of a production summary: the product with its group, unit and depot names, the
 * amounts RealAmount, AvailableAmount and ProducedAmount, and TolidGuid. TolidGuid links the line
 * to the production record generated for it. CheckValidationAsync is the per-line check that
 * TolidSummaryBusiness runs before saving.
 */
#region using

using System;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Summary;
using PacketParser.Filters;
using Serilog;

#endregion

namespace EntityCache.Business.Accounting.Tolid.Summary
{
    public class TolidSummaryDetailBusiness : Serializable<TolidSummaryDetailBusiness>, ITolidSummaryDetail, PacketParser.Entities.Interfaces.IHasContext
    {
        #region Public Prop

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
        /// Stays null or Guid.Empty until a production record is generated. TolidSummaryBusiness
        /// sets it after saving a record. It also removes the linked record when the line is
        /// regenerated or the summary is removed.
        /// </summary>
        public Guid? TolidGuid { get; set; }
        public decimal RealAmount { get; set; }
        /// <summary>
        /// Formats with the current culture's ToString and replaces every '.' with '/': 12.5 shows
        /// as 12/5. Under a culture that uses a comma, the text is left unchanged.
        /// </summary>
        public string RealAmountForDisplay => RealAmount.ToString().Replace(".", "/");
        public decimal AvailableAmount { get; set; }
        public string AvailableAmountForDisplay => AvailableAmount.ToString().Replace(".", "/");
        public decimal ProducedAmount { get; set; }
        public bool Status { get; set; }
        public string ContextGuid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;

        #endregion

        #region Main Methods

        public TolidSummaryDetailBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Fails only when ProducedAmount exceeds AvailableAmount: 10 against 8 adds an error,
        /// while 8 against 8 passes. The work is synchronous and wrapped in Task.FromResult so it
        /// matches the awaited calls in TolidSummaryBusiness.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (ProducedAmount > AvailableAmount)
                    ret.AddError(
                        $"برای کالای {PrdName} تعداد تولید شده ({ProducedAmount}) از تعداد قابل عرضه ({AvailableAmountForDisplay}) بیشتر است");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return Task.FromResult(ret);
        }
        #endregion
    }
}
