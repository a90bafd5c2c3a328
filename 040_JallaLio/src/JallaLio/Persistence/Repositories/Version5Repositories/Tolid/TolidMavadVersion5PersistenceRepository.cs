/*
 * Reads every row linked to one master Guid through sp_Tolid_Mavad_SelectRowsByOrderID and maps
 * each row to a TolidMavadBusiness. GetAllAsync runs the reader and awaits LoadDataAsync for each
 * row. Product and depot values go through async setters on the item, which receive the
 * transaction name. Each row's setters therefore finish before the next row is read, while the
 * reader is still open. The context is disposed only when no transaction name is given.
 */
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Accounting.Tolid.Base;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Tolid;
internal class TolidMavadVersion5PersistenceRepository : ITolidMavadRepository, IPersistenceMasterRepository<TolidMavadBusiness>
{
    public ContextHolder DatabaseContext { get; private set; }
    private string ContextGuid;

    private PrdSerialPersistanceRepository _serialRepo;
    public TolidMavadVersion5PersistenceRepository(ContextHolder dbContext, PrdSerialPersistanceRepository serial)
    {
        DatabaseContext = dbContext;
        // ContextGuid becomes null when the holder or its Context is null; every item is built
        // with this value.
        ContextGuid = dbContext?.Context?.Guid;
        _serialRepo = serial;
    }

    public void Dispose()
    {

    }

    public async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<TolidMavadBusiness> items, Guid masterGuid, short tryCount, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }
    public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, short tryCount, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }
    public async Task<List<TolidMavadBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName)
    {
        List<TolidMavadBusiness> items = new List<TolidMavadBusiness>();
        // The direct cast requires the holder to return an Acc_ModelContext; any other
        // BaseModelContext throws InvalidCastException.
        Acc_ModelContext context = (Acc_ModelContext)await DatabaseContext.GetContextAsync(tranName);

        try
        {
            var parameteres = new List<SqlParameter>() { new SqlParameter("@MasterGuid", masterGuid) };

            using (DbDataReader dr = await context.ExecuteReaderAsync("sp_Tolid_Mavad_SelectRowsByOrderID", parameteres, tranName, token))
            {
                while ((await dr.ReadAsync()))
                {
                    // Rows are loaded one at a time: the awaited setters inside LoadDataAsync
                    // complete before ReadAsync moves on.
                    items.Add(await LoadDataAsync(dr, tranName));
                }
                dr.Close();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            // The bare throw keeps the original stack trace after the error is logged.
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync();
        }
        return items;
    }
    /// <summary>
    /// Columns holding DBNull are skipped and keep their defaults. The tranName parameter is used
    /// only by the product and depot setters.
    /// </summary>
    private async Task<TolidMavadBusiness> LoadDataAsync(DbDataReader dr, string tranName)
    {
        TolidMavadBusiness item = new TolidMavadBusiness(ContextGuid);
        try
        {
            if (dr["GUID"] != DBNull.Value)
                item.Guid = (Guid)dr["GUID"];
            if (dr["Quantity"] != DBNull.Value)
                item.Quantity = Utilities.ParseToDecimal(dr["Quantity"].ToString(), 0, 3);
            if (dr["Price"] != DBNull.Value)
                item.Price = (decimal)dr["Price"];
            if (dr["Serial"] != DBNull.Value)
                item.Serial = dr["Serial"].ToString();
            if (dr["Description"] != DBNull.Value)
                item.Description = dr["Description"].ToString();
            if (dr["V2QT"] != DBNull.Value)
                item.V2Qt = Utilities.ParseToDecimal(dr["V2QT"].ToString(), 0, 3);
            if (dr["V2Price"] != DBNull.Value)
                item.V2Price = (decimal?)dr["V2Price"];

            // The product and depot Guids are not assigned to properties. Each is passed, with
            // EnSystem.Tolid_Order and tranName, to an awaited setter on the item.
            if (dr["ProductGuid"] != DBNull.Value)
                await item.SetProductGuid((Guid)dr["ProductGuid"], EnSystem.Tolid_Order, tranName);
            if (dr["DepotGuid"] != DBNull.Value)
                await item.SetDepotGuid((Guid)dr["DepotGuid"], EnSystem.Tolid_Order, tranName);
            // The VGuid column fills the V2Guid property.
            if (dr["VGuid"] != DBNull.Value)
                item.V2Guid = (Guid?)dr["VGuid"];

            return item;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
    }

}
