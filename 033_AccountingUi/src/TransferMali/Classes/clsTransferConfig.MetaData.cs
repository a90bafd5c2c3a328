/*
 * Clears the new year's metadata table with raw SQL, then copies current-year metadata for
 * customers or products into the new year through the mapper and a bulk save. Unlike the other
 * transfer steps, these methods do not signal TransferWaiter, so failures show only in the
 * returned result.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;

namespace AccountingUi.TransferMali.Classes
{
    public partial class clsTransferConfig
    {
        /// <summary>Empties the new year's metadata, so the copies below do not add to rows already there.</summary>
        public async Task<ReturnedSaveFuncInfo> TruncateMetaDataAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                using var cn = new SqlConnection(NewYearConnectionString);
                // With no WHERE clause this removes rows of every entity type, so one call clears
                // both customer and product metadata.
                using var cmd = new SqlCommand("DELETE FROM [dbo].[Global_MetaData]", cn);
                await cn.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Errors such as a failed open are recorded and returned instead of thrown, so
                // callers must check HasError.
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public Task<ReturnedSaveFuncInfo> TransferCustomerMetaDataAsync() => TransferMetaDataAsync(EntityPart.Customer);

        public Task<ReturnedSaveFuncInfo> TransferProductMetaDataAsync() => TransferMetaDataAsync(EntityPart.Product);

        /// <summary>Copies the current year's metadata of one kind of entity into the new year.</summary>
        private async Task<ReturnedSaveFuncInfo> TransferMetaDataAsync(EntityPart part)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // The filter limits the read to the one entity kind passed in.
                var list = await MetaDataBusiness.GetAllAsync(ContextGuid, new MetaDataFilter { EntityType = part });
                var mapped = await MetaDataMapper.Instance.MapListAsync(ContextGuidTransferMaliYear, list, new List<MetaDataBusiness>());
                // When nothing maps, the save is skipped and the result stays empty with no error.
                if (mapped?.Count > 0)
                    res.AddReturnedValue(await MetaDataBusiness.SaveRangeAsync(mapped));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }
}
