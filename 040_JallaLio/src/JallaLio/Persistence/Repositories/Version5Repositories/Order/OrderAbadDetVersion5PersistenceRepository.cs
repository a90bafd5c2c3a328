/*
 * Reads the Abad detail rows of one order detail from SQL Server. GetAllAsync runs the
 * sp_OrderAbad_GetAllByOrderDetailID stored procedure, and LoadData turns each row into a WebAbad.
 * Each instance registers itself in a static map keyed by its context Guid, so other repositories
 * can reach it through GetInstance without holding a reference. Contexts come from the shared
 * ContextHolder, and a call disposes its context only when it is not running inside a named
 * transaction.
 */
namespace JallaLio.Persistence.Repositories.Version5Repositories.Order;

using System.Collections.Concurrent;
using System.Data.SqlClient;
using EntityCache.Business.OrderDepot;
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

internal class OrderAbadDetVersion5PersistenceRepository :
    PersistenceMasterRepository<AbadDetBusiness, JallaLio.Entities.AbadDet>, IAbadDetRepository
{
    public ContextHolder DatabaseContext { get; private set; }
    /// <summary>
    /// Static, so one map is shared by every context. Entries are added on construction and never
    /// removed here, and TryAdd keeps only the first repository built for a given Guid.
    /// </summary>
    private static ConcurrentDictionary<string, OrderAbadDetVersion5PersistenceRepository> _instance = new ConcurrentDictionary<string, OrderAbadDetVersion5PersistenceRepository>();

    public OrderAbadDetVersion5PersistenceRepository(ContextHolder dbContext) : base(dbContext)
    {
        _instance.TryAdd(dbContext.Context.Guid, this);
        this.DatabaseContext = dbContext;
    }

    public static OrderAbadDetVersion5PersistenceRepository GetInstance(string contextGuid)
    {
        OrderAbadDetVersion5PersistenceRepository? res = null;
        try
        {
            // Leaves res null when no repository has been built for contextGuid, so callers get
            // null rather than an exception.
            _instance.TryGetValue(contextGuid, out res);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }

        return res;
    }

    public override IItemAsyncMapper<JallaLio.Entities.AbadDet, AbadDetBusiness> MapFromDatabase { get; }

    public override IItemAsyncMapper<AbadDetBusiness, JallaLio.Entities.AbadDet> MapToDatabase { get; }

    private WebAbad LoadData(System.Data.Common.DbDataReader dr)
    {
        WebAbad item = new WebAbad();
        try
        {
            // Each cast below unboxes, so the column must hold exactly that type: Count, X, Y and
            // Z as decimal, DetailID as int. Any other SQL type throws InvalidCastException, which
            // is logged and rethrown. A null column leaves the WebAbad default.
            if (dr["Count"] != DBNull.Value)
            {
                item.Count = (decimal)dr["Count"];
            }

            if (dr["ShapeType"] != DBNull.Value)
            {
                item.ShapeType = (Shape)dr["ShapeType"];
            }

            if (dr["DetailID"] != DBNull.Value)
            {
                item.DetailID = (int)dr["DetailID"];
            }

            if (dr["X"] != DBNull.Value)
            {
                item.X = (decimal)dr["X"];
            }

            if (dr["Y"] != DBNull.Value)
            {
                item.Y = (decimal)dr["Y"];
            }

            if (dr["Z"] != DBNull.Value)
            {
                item.Z = (decimal)dr["Z"];
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }

        return item;
    }

    public async Task<List<WebAbad>> GetAllAsync(int orderDetailId, Document orderType,
        string tranName = "")
    {
        List<WebAbad> res = new List<WebAbad>();
        var context = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            List<SqlParameter> lstParam = new List<SqlParameter>()
            {
                new SqlParameter("@DetailID", orderDetailId),
                new SqlParameter("@OrderType", (short)orderType)
            };
            // orderType is sent as a short, so Document values must fit in 16 bits.
            using var dr = await context.ExecuteReaderAsync("sp_OrderAbad_GetAllByOrderDetailID", lstParam, tranName,
                                          commandType: CommandType.StoredProcedure, commandTimeout: 30);
            // Rows are appended in the order the procedure returns them. No sorting is done here.
            while (await dr.ReadAsync())
            {
                res.Add(this.LoadData(dr));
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
            // A context obtained without a transaction name belongs to this call and is disposed
            // here. With a name, it stays open for the transaction's owner to finish and dispose.
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync();
            }
        }

        return res;
    }
}
