/*
 * Loads the shape header of an order detail together with its list of dimension rows. GetAsync
 * runs the same stored procedure as the dimension repository and keeps only the first row's ID and
 * shape. LoadDataAsync then fetches the full dimension list through the
 * OrderAbadDetVersion5PersistenceRepository registered under this repository's context Guid. That
 * dimension repository must therefore be constructed on the same context before GetAsync is
 * called. Instances also register themselves in a static map keyed by context Guid, which
 * GetInstance reads back.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.OrderDepot;
using JallaLio.Entities;
using System.Collections.Concurrent;
using PacketParser.Mapping;
using JallaLio.Model;
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser.Entities;
using System.Data.SqlClient;
using System.Data.Common;
using static JallaLio.Model.BaseModelContext;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Order;

internal partial class OrderAbadVersion5PersistenceRepository :
                          PersistenceRepository<OrderAbadBusiness, OrderAbad>,
                          IOrderAbadRepository
{
    public ContextHolder DatabaseContext { get; private set; }
    /// <summary>
    /// TryAdd keeps only the first repository per context Guid; later instances on the same Guid
    /// are not stored.
    /// </summary>
    static ConcurrentDictionary<string, OrderAbadVersion5PersistenceRepository> _instance =
        new ConcurrentDictionary<string, OrderAbadVersion5PersistenceRepository>();
    public OrderAbadVersion5PersistenceRepository(ContextHolder db) : base(db)
    {
        _instance.TryAdd(db.Context.Guid, this);
        DatabaseContext = db;
    }
    public static OrderAbadVersion5PersistenceRepository GetInstance(string contextGuid)
    {
        OrderAbadVersion5PersistenceRepository? result = null;
        try
        {
            _instance.TryGetValue(contextGuid, out result);
            return result;
        }
        catch(Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }
    public override IItemAsyncMapper<OrderAbad, OrderAbadBusiness> MapFromDatabase { get; }
    public override IItemAsyncMapper<OrderAbadBusiness, OrderAbad> MapToDatabase { get; }
    public override bool HasStatus { get; }
    public override bool HasModified { get; }
    private async Task<WebOrderAbad> LoadDataAsync(DbDataReader dr, int orderDetId, Document type, string tranName, CancellationToken token)
    {
        WebOrderAbad item = new WebOrderAbad();
        try
        {
            if (dr["ID"] != DBNull.Value) item.RefrencedID = (int)dr["ID"];
            // Unboxing into ShapeInfo succeeds only when the column's boxed type matches
            // ShapeInfo's underlying type; otherwise the InvalidCastException is logged and
            // rethrown.
            if (dr["ShapeType"] != DBNull.Value) item.ShapeInfo = (ShapeInfo)dr["ShapeType"];
            // Passes tranName through so the dimension query runs under the same transaction name.
            // If no dimension repository is registered for ContextGuid, GetInstance returns null
            // and this call throws NullReferenceException, which is logged and rethrown.
            item.ListAbad = await OrderAbadDetVersion5PersistenceRepository.GetInstance(ContextGuid).GetAllAsync(orderDetId, type, tranName, token).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        return item;
    }
    public async Task<WebOrderAbad> GetAsync(int orderDetailId, Document orderType, string tranName, CancellationToken token)
    {
        WebOrderAbad? res = null;
        var context = DatabaseContext.GetContext(tranName);
        try
        {
            List<SqlParameter> parameters = new List<SqlParameter>()
            {
                new SqlParameter("@DetailID", orderDetailId),
                new SqlParameter("@OrderType", (short)orderType)
            };
            using (var dr = await context.ExecuteReaderAsync("sp_OrderAbad_GetAllByOrderDetailID", parameters, tranName)
                                         .ConfigureAwait(false))
            {
                // Only the first row is read and any further rows are ignored. With no rows, res
                // stays null and null is returned.
                if (await dr.ReadAsync(token).ConfigureAwait(false))
                    res = await LoadDataAsync(dr, orderDetailId, orderType, tranName, token).ConfigureAwait(false);

                dr.Close();
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            // The context is disposed only when no transaction name was passed, so a context used
            // by a named transaction stays usable for the caller.
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync().ConfigureAwait(false);
        }
        return res;
    }
}
