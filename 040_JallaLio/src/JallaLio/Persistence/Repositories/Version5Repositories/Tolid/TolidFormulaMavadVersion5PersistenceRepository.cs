/*
 * Reads and deletes the material rows of a production formula through stored procedures, keyed by
 * the Guid of the master formula. Each public method gets a database context from the shared
 * ContextHolder for the given transaction name. It disposes that context itself only when the
 * transaction name is null or empty, so a context enlisted in a named transaction stays open for
 * the caller. GetAllAsync reads the result rows one by one and hands each to LoadDataAsync, which
 * builds one business object per row.
 */
using JallaLio.Model;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core.Repository.Accounting.Tolid;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Tolid;

internal class TolidFormulaMavadVersion5PersistenceRepository : ITolidFormulaMavadRepository
{
    public ContextHolder DatabaseContext { get; private set; }
    /// <summary>
    /// Captured once in the constructor and passed to every business object that LoadDataAsync
    /// creates.
    /// </summary>
    private string ContextGuid;

    public TolidFormulaMavadVersion5PersistenceRepository(ContextHolder dbContext)
    {
        DatabaseContext = dbContext;
        ContextGuid = dbContext.Context.Guid;
    }

    public void Dispose()
    {
    }

    public async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<TolidFormulaMavadBusiness> items, Guid masterGuid,
        short tryCount, CancellationToken token, string tranName) => throw new NotImplementedException();

    public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, short tryCount, CancellationToken token,
        string tranName)
    {
        var returnValue = new ReturnedSaveFuncInfo();
        var dc = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var parameters = new List<SqlParameter>
            {
                new("MasterGuid", masterGuid)
            };
            // Deletes the rows for masterGuid and records the result in returnValue. An exception
            // is logged and added to returnValue instead of being thrown, so callers must check
            // the returned info to detect failure.
            returnValue.AddReturnedValue(await dc.ExecuteNoneQueryAsync(
                "sp_Tolid_Formula_Mavad_DeleteRow", parameters, tranName, token));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "AccDb");
            returnValue.AddReturnedValue(ex);
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await dc.DisposeAsync();
            }
        }

        return returnValue;
    }

    public async Task<List<TolidFormulaMavadBusiness>> GetAllAsync(Guid masterGuid,
        CancellationToken token, string tranName)
    {
        var returnVal = new List<TolidFormulaMavadBusiness>();
        var dc = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var parameters = new List<SqlParameter>
            {
                new("@MasterGuid", masterGuid)
            };
            using var dr = await dc.ExecuteReaderAsync("sp_Tolid_Formula_Mavad_SelectRowsByMaster",
                parameters, tranName, token, CommandType.StoredProcedure);
            while (await dr.ReadAsync())
            {
                returnVal.Add(await LoadDataAsync(dr, tranName));
            }

            dr.Close();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "AccDb");
            // Unlike RemoveAsync, read failures are rethrown to the caller. The finally block
            // still disposes a context that was opened without a transaction.
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await dc.DisposeAsync();
            }
        }

        return returnVal;
    }

    private async Task<TolidFormulaMavadBusiness> LoadDataAsync(DbDataReader dr, string tranName)
    {
        var item = new TolidFormulaMavadBusiness(ContextGuid);
        try
        {
            // Each property is set only when its column is not DBNull, so null columns leave the
            // object's default values in place.
            if (dr["Guid"] != DBNull.Value)
                item.Guid = (Guid)dr["Guid"];
            if (dr["MasterGuid"] != DBNull.Value)
                item.MasterGuid = (Guid)dr["MasterGuid"];
            if (dr["Quantity"] != DBNull.Value)
                item.Quantity = (decimal)(double)dr["Quantity"];
            if (dr["Description"] != DBNull.Value)
                item.Description = dr["Description"].ToString();
            if (dr["ProductGuid"] != DBNull.Value)
                await item.SetProductGuid((Guid)dr["ProductGuid"], EnSystem.Iran, tranName);
            if (dr["DepotGuid"] != DBNull.Value)
                await item.SetDepotGuid((Guid)dr["DepotGuid"], EnSystem.Iran, tranName);
            // The column VGuid is stored in the V2Guid property.
            if (dr["VGuid"] != DBNull.Value)
                item.V2Guid = (Guid)dr["VGuid"];
            if (dr["Serial"] != DBNull.Value)
                item.Serial = dr["Serial"].ToString();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "AccDb");
            throw;
        }

        return item;
    }
}
