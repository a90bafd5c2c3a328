/*
 * Export row for a Tolid formula whose only addition is a wrapper that returns validation failures
 * inside a result object.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using EntityCache.Business.Accounting.Tolid.Base;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace EntityCache.Business.Accounting.Tolid
{
    public class TolidFormulaExportBusiness : BaseExportBusiness
    {
        #region Constructor

        public TolidFormulaExportBusiness(string contextGuid) : base(contextGuid)
        {
        }

        #endregion
        /// <summary>
        /// Merges the base results with ReturnedState.None into a fresh ReturnedSaveFuncInfo; a
        /// thrown exception is logged through Serilog and added to that result, so callers check
        /// HasError instead of catching.
        /// </summary>
        public override ReturnedSaveFuncInfo CheckValidation(EnSystem system)
        {
            ReturnedSaveFuncInfo returnedVal = new();
            try
            {
                returnedVal.AddReturnedValue(base.CheckValidation(system), ReturnedState.None);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnedVal.AddReturnedValue(ex);
            }

            return returnedVal;
        }
    }
}
