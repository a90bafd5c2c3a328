/*
 * Reads the dimension rows stored for one order detail from the database and turns each row into a
 * WebAbad. Each instance registers itself in a static map keyed by its context's Guid. Other
 * repositories built on the same context can then reach it through GetInstance without holding a
 * reference. GetAllAsync runs the stored procedure on the context it gets for the given
 * transaction name and maps each row with LoadData. It disposes that context itself only when no
 * transaction name was given.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Data.Common;
using PacketParser.Mapping;
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business.OrderDepot;
using EntityCache.Core;
using EntityCache.Core.Repository;
using static JallaLio.Model.BaseModelContext;
using PacketParser.Entities;
using System.Data.SqlClient;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Order;

internal class OrderAbadDetVersion5PersistenceRepository :
                          PersistenceMasterRepository<AbadDetBusiness, AbadDet>,
                          IAbadDetRepository
                        
{
    public ContextHolder DatabaseContext { get; private set; }
    /// <summary>
    /// Shared across all contexts. TryAdd keeps the first repository registered for a Guid, so a
    /// second one built on the same context is not stored and GetInstance keeps returning the
    /// first.
    /// </summary>
    static ConcurrentDictionary<string, OrderAbadDetVersion5PersistenceRepository> _instance = new ConcurrentDictionary<string, OrderAbadDetVersion5PersistenceRepository>();
    public OrderAbadDetVersion5PersistenceRepository(ContextHolder dbContext) : base(dbContext)
    {
        _instance.TryAdd(dbContext.Context.Guid, this);
        DatabaseContext = dbContext;
    }

    public static OrderAbadDetVersion5PersistenceRepository GetInstance(string contextGuid)
    {
        OrderAbadDetVersion5PersistenceRepository? result = null;
        try
        {
            // An unknown Guid leaves result null, so null is returned. A null Guid makes
            // TryGetValue throw ArgumentNullException, which is logged and rethrown.
            _instance.TryGetValue(contextGuid, out result);
            return result;
        }
        catch(Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    public override IItemAsyncMapper<AbadDet, AbadDetBusiness> MapFromDatabase { get; }

    public override IItemAsyncMapper<AbadDetBusiness, AbadDet> MapToDatabase { get; }

    private WebAbad LoadData(DbDataReader dr)
    {
         WebAbad item = new WebAbad();
        try
        {
            // The column arrives boxed as decimal, so it must be unboxed to decimal before
            // converting to double; a direct (double) cast of the boxed value would throw
            // InvalidCastException. A stored 2.50 becomes 2.5.
            if (dr["Count"] != DBNull.Value) item.Count = (double)(decimal)dr["Count"];
            // Unboxing into Shape succeeds only when the column's boxed type matches the enum's
            // underlying type.
            if (dr["ShapeType"] != DBNull.Value) item.ShapeType = (Shape)dr["ShapeType"];
            if (dr["DetailID"] != DBNull.Value) item.DetailID = (int)dr["DetailID"];
            if (dr["X"] != DBNull.Value) item.X = (double)(decimal)dr["X"];
            if (dr["Y"] != DBNull.Value) item.Y = (double)(decimal)dr["Y"];
            if (dr["Z"] != DBNull.Value) item.Z = (double)(decimal)dr["Z"];
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        return item;
    }
    public async Task<List<WebAbad>> GetAllAsync(int orderDetailId, Document orderType, string tranName, CancellationToken token)
    {
        List<WebAbad> res = new List<WebAbad>();
        BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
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
                // Reads every row: each dimension row returned by the procedure becomes one item in
                // the list.
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                    res.Add(LoadData(dr));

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
            // The context is disposed only when no transaction name was passed; under a named
            // transaction it is left open for the caller.
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync().ConfigureAwait(false);
        }
        return res;
    }
}
