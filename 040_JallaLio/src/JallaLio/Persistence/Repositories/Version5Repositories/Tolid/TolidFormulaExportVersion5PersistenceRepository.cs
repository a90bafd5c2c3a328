namespace JallaLio.Persistence.Repositories.Version5Repositories.Tolid;

using System.Data;
using System.Data.SqlClient;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
    using Model;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using static PacketParser.Utilities;

internal class TolidFormulaExportVersion5PersistenceRepository : ITolidFormulaExportRepository
{
    public ContextHolder DatabaseContext { get; private set; }
    private readonly string ContextGuid;
    public TolidFormulaExportVersion5PersistenceRepository(ContextHolder dbContext)
    {
        DatabaseContext = dbContext;
        // Unlike the export repository, this dereferences the context directly, so a null holder
        // or context throws in the constructor.
        ContextGuid = dbContext.Context.Guid;
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// Deletes every exported item of a formula by its master record. Errors are logged and
    /// returned in the result instead of thrown, so callers must check it; tryCount is not used
    /// here.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, short tryCount,
        CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();

        var db = await DatabaseContext.GetContextAsync(tranName);
        var dbContext = db;
        try
        {
            var parameters =
                new List<SqlParameter>
                {
                    new SqlParameter("MasterGuid", masterGuid),
                };

            // The context is not disposed here even when tranName is empty, unlike GetAllAsync.
            res.AddReturnedValue(
                await dbContext.ExecuteNoneQueryAsync("sp_Tolid_Formula_Export_DeleteRow", parameters,
                    tranName, token), SaveState.SuccessFull);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            res.AddReturnedValue(e);
        }

        return res;
    }

    /// <summary>
    /// Returns an empty list when the master has no rows; read failures are logged and rethrown.
    /// </summary>
    public async Task<List<TolidFormulaExportBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token,
        string tranName)
    {
        var res = new List<TolidFormulaExportBusiness>();

        var db = await DatabaseContext.GetContextAsync(tranName);
        var dbContext = db;
        try
        {
            var parameters =
                new List<SqlParameter>
                {
                    new SqlParameter("@MasterGuid", masterGuid),
                };

            using (var dr = await dbContext.ExecuteReaderAsync("sp_Tolid_Formula_Export_SelectRowsByMaster",
                       parameters, tranName,
                       token, cmdType: CommandType.StoredProcedure))
            {
                while (await dr.ReadAsync())
                    res.Add(await LoadDataAsync(dr, token, tranName));

                dr.Close();
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync();
        }

        return res;
    }

    private async Task<TolidFormulaExportBusiness> LoadDataAsync(System.Data.Common.DbDataReader dr, CancellationToken token, string tranName)
    {
        var item = new TolidFormulaExportBusiness(ContextGuid);
        try
        {
            if (dr["Guid"] != DBNull.Value)
                item.Guid = (Guid)dr["Guid"];
            if (dr["MasterGuid"] != DBNull.Value)
                item.MasterGuid = (Guid)dr["MasterGuid"];
            // The column must come back as a float: unboxing to double fails for a decimal column,
            // then the value is converted to decimal.
            if (dr["Quantity"] != DBNull.Value)
                item.Quantity = (decimal)(double)dr["Quantity"];
            if (dr["Description"] != DBNull.Value)
                item.Description = dr["Description"].ToString();
            if (dr["ProductGuid"] != DBNull.Value)
                await item.SetProductGuidAsync((Guid)dr["ProductGuid"], EnSystem.Accounting, token, tranName);
            if (dr["DepotGuid"] != DBNull.Value)
                item.DepotGuid = (Guid)dr["DepotGuid"];
            // Cast to nullable only to fit V2Guid; the value is never null after the DBNull check.
            if (dr["VGuid"] != DBNull.Value)
                item.V2Guid = (Guid?)dr["VGuid"];
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }

        return item;
    }
}
