/*
 * Loads the Abad header of an order detail. GetAsync runs the stored procedure, reads only the
 * first row and hands it to LoadDataAsync. LoadDataAsync fills the id and shape, then fetches the
 * list of Abad rows through OrderAbadDetVersion5PersistenceRepository. That lookup goes through
 * the detail repository's static GetInstance map using this repository's ContextGuid. So an
 * OrderAbadDetVersion5PersistenceRepository must already have been constructed on the same
 * context. Instances of this class register themselves by context Guid in their own static map the
 * same way.
 */
namespace JallaLio.Persistence.Repositories.Version5Repositories.Order;

using JallaLio.Entities;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using EntityCache.Business.OrderDepot;
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Serilog;

internal class OrderAbadVersion5PersistenceRepository : PersistenceRepository<OrderAbadBusiness, OrderAbad>,
                                                       IOrderAbadRepository
{
    public ContextHolder DatabaseContext { get; private set; }
    /// <summary>
    /// Shared by all contexts. The first repository built per Guid wins, and entries are never
    /// removed here.
    /// </summary>
    private static ConcurrentDictionary<string, OrderAbadVersion5PersistenceRepository> _instance = new ConcurrentDictionary<string, OrderAbadVersion5PersistenceRepository>();

    public OrderAbadVersion5PersistenceRepository(ContextHolder db) : base(db)
    {
        _instance.TryAdd(db.Context.Guid, this);
        this.DatabaseContext = db;
    }

    public static OrderAbadVersion5PersistenceRepository GetInstance(string contextGuid)
    {
        OrderAbadVersion5PersistenceRepository? res = null;
        try
        {
            // Returns null when nothing was registered under contextGuid.
            _instance.TryGetValue(contextGuid, out res);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }

        return res;
    }

    public override IItemAsyncMapper<OrderAbad, OrderAbadBusiness> MapFromDatabase { get; }

    public override IItemAsyncMapper<OrderAbadBusiness, OrderAbad> MapToDatabase { get; }

    public override bool HasStatus { get; }

    public override bool HasModified { get; }

    public override IItemMapper<OrderAbad, OrderAbadBusiness> MapFromDatabaseNoneAsync { get; }

    private async Task<WebOrderAbad> LoadDataAsync(System.Data.Common.DbDataReader dr, int orderDetId,
        Document type, string tranName = "")
    {
        WebOrderAbad item = new WebOrderAbad();
        try
        {
            if (dr["ID"] != DBNull.Value)
            {
                item.RefrencedID = (int)dr["ID"];
            }

            if (dr["ShapeType"] != DBNull.Value)
            {
                // The column value is unboxed straight to ShapeInfo, so it must be stored with
                // that enum's underlying type or the cast throws.
                item.ShapeInfo = (ShapeInfo)dr["ShapeType"];
            }

            // The same orderDetId, type and tranName are forwarded, so the nested read joins the
            // same transaction when one is named. If GetInstance returns null here, the call
            // throws NullReferenceException, which is logged and rethrown.
            item.ListAbad = await OrderAbadDetVersion5PersistenceRepository.GetInstance(this.ContextGuid)
                .GetAllAsync(orderDetId, type, tranName);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }

        return item;
    }

    public async Task<WebOrderAbad?> GetAsync(int orderDetailId, Document orderType,
        string tranName = "")
    {
        WebOrderAbad? res = null;
        var context = DatabaseContext.GetContext(tranName);
        try
        {
            List<SqlParameter> lstParam = new List<SqlParameter>()
            {
                new SqlParameter("@DetailID", orderDetailId),
                new SqlParameter("@OrderType", (short)orderType)
            };
            using var dr = await context.ExecuteReaderAsync("sp_OrderAbad_GetAllByOrderDetailID", lstParam, tranName,
                                              commandType: CommandType.StoredProcedure, commandTimeout: 30);
            // Only the first row is used. With no rows, res stays null and the method returns
            // null.
            if (await dr.ReadAsync())
            {
                res = await this.LoadDataAsync(dr, orderDetailId, orderType, tranName);
            }

            dr.Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            // The context is disposed only when it was opened for this call alone, meaning no
            // transaction name was given.
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync();
            }
        }

        return res;
    }
}
