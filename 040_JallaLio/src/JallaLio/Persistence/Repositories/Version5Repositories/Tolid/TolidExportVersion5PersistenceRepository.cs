using System.Data;
using System.Data.SqlClient;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Tolid;

using Model;
using Serilog;
using static PacketParser.Utilities;

/// <summary>
/// Reads a production order's exported goods through a stored procedure and maps each row to a
/// business object bound to the context's Guid.
/// </summary>
internal class TolidExportVersion5PersistenceRepository : ITolidExportRepository
{
    public ContextHolder DatabaseContext { get; private set; }
    private JallaLio.Persistence.Repositories.Accounting.PrdSerialPersistanceRepository _serialRepo;
    private readonly string ContextGuid;
    public TolidExportVersion5PersistenceRepository(ContextHolder dbContext, JallaLio.Persistence.Repositories.Accounting.PrdSerialPersistanceRepository serial)
    {
        DatabaseContext = dbContext;
        // Null-conditional, so a null holder or context leaves ContextGuid null instead of
        // throwing here.
        ContextGuid = dbContext?.Context?.Guid;
        _serialRepo = serial;
    }

    public void Dispose()
    {
    }

    public async Task<List<TolidExportBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token,
        string tranName)
    {
        var res = new List<TolidExportBusiness>();

        var db = await DatabaseContext.GetContextAsync(tranName);
        var dbContext = (Acc_ModelContext) db;
        try
        {
            var parameters =
                new List<SqlParameter>
                {
                    new SqlParameter("@MasterGuid", masterGuid),
                };

            // Rows are mapped one at a time while the reader is open, so each product lookup in
            // LoadDataAsync runs before the next row is read.
            using (var dr = await dbContext.ExecuteReaderAsync("sp_Tolid_Export_SelectRowsByOrderID", parameters, tranName,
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
            // A context is disposed only when no transaction name was given; under a named
            // transaction it stays open for the caller.
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync();
        }

        return res;
    }

    private async Task<TolidExportBusiness> LoadDataAsync(System.Data.Common.DbDataReader dr, CancellationToken token, string tranName)
    {
        var item = new TolidExportBusiness(ContextGuid);
        try
        {
            if (dr["GUID"] != DBNull.Value)
                item.Guid = (Guid)dr["GUID"];
            if (dr["Quantity"] != DBNull.Value)
                item.Quantity = ParseToDecimal(dr["Quantity"].ToString());
            if (dr["Price"] != DBNull.Value)
                item.Price = (decimal)dr["Price"];
            if (dr["Serial"] != DBNull.Value)
                item.Serial = dr["Serial"].ToString();
            if (dr["Description"] != DBNull.Value)
                item.Description = dr["Description"].ToString();
            // After the DBNull check the value is non-null, so the null-conditional operators
            // never change the result here.
            if (dr["V2QT"] != DBNull.Value)
                item.V2Qt = dr["V2QT"]?.ToString()?.ParseToDecimal();
            if (dr["V2Price"] != DBNull.Value)
                item.V2Price = (decimal?)dr["V2Price"];
            // Setting the product is awaited because it may resolve product data through the same
            // transaction name and token.
            if (dr["ProductGuid"] != DBNull.Value)
                await item.SetProductGuidAsync((Guid)dr["ProductGuid"], EnSystem.Accounting, token, tranName);
            if (dr["DepotGuid"] != DBNull.Value)
                item.DepotGuid = (Guid)dr["DepotGuid"];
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
