using System.Data;
using System.Data.SqlClient;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Tolid;

using Model;
using static PacketParser.Utilities;

/// <summary>
/// Reads and deletes a formula's cost lines by their master record, with the same context and error
/// handling as the formula export repository.
/// </summary>
internal class TolidFormulaHazineVersion5PersistenceRepository : ITolidFormulaHazineRepository
{
    public ContextHolder DatabaseContext { get; private set; }
    private readonly string ContextGuid;
    public TolidFormulaHazineVersion5PersistenceRepository(ContextHolder dbContext)
    {
        DatabaseContext = dbContext;
        ContextGuid = dbContext.Context.Guid;
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// Failures are returned in the result, not thrown; tryCount is unused and the context is
    /// disposed only when tranName is empty.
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

            res.AddReturnedValue(
                await dbContext.ExecuteNoneQueryAsync("sp_Tolid_Formula_Hazine_DeleteRow", parameters,
                    tranName, token), SaveState.SuccessFull);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            res.AddReturnedValue(e);
        }
        finally
        {
            // Only a context opened outside a named transaction is disposed here.
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync();
        }

        return res;
    }

    public async Task<List<TolidFormulaHazineBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token,
        string tranName)
    {
        var res = new List<TolidFormulaHazineBusiness>();

        var db = await DatabaseContext.GetContextAsync(tranName);
        var dbContext = db;
        try
        {
            var parameters =
                new List<SqlParameter>
                {
                    new SqlParameter("@MasterGuid", masterGuid),
                };

            using (var dr = await dbContext.ExecuteReaderAsync("sp_Tolid_Formula_Hazine_SelectRowsByMaster",
                       parameters, tranName,
                       token, cmdType: CommandType.StoredProcedure))
            {
                // Mapping is synchronous because cost lines need no product lookup.
                while (await dr.ReadAsync())
                    res.Add(LoadData(dr));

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
            // Only a context opened outside a named transaction is disposed here.
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync();
        }

        return res;
    }

    private TolidFormulaHazineBusiness LoadData(System.Data.Common.DbDataReader dr)
    {
        var item = new TolidFormulaHazineBusiness(ContextGuid);
        try
        {
            if (dr["Guid"] != DBNull.Value)
                item.Guid = (Guid)dr["Guid"];
            if (dr["MasterGuid"] != DBNull.Value)
                item.MasterGuid = (Guid)dr["MasterGuid"];
            // A direct unbox, so Price must be returned as a SQL decimal or money; any other type
            // throws InvalidCastException.
            if (dr["Price"] != DBNull.Value)
                item.Price = (decimal)dr["Price"];
            if (dr["TafsilGuid"] != DBNull.Value)
                item.TafsilGuid = (Guid?)dr["TafsilGuid"];
            if (dr["MoeinGuid"] != DBNull.Value)
                item.MoeinGuid = (Guid)dr["MoeinGuid"];
            // The stored value is cast straight to the enum, so numbers with no defined HazineType
            // member still pass through unchecked. The unbox also requires the column to match the
            // enum's underlying type.
            if (dr["Type"] != DBNull.Value)
                item.Type = (HazineType)dr["Type"];
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }

        return item;
    }
}
