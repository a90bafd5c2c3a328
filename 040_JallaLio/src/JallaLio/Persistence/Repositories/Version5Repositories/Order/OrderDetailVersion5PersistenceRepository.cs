/*
 * Reads and deletes the line items of an order in SQL Server through stored procedures.
 * GetAllDetailsAsync runs SP_Factor_GetDetail for an order Guid and type, maps each row with
 * LoadDetailsAsync into a WebOrderDetail, and returns the list sorted by ID.
 * RemoveRangeDetailsAsync deletes the detail rows of an order id and type. Both take a context
 * from the shared ContextHolder and dispose it only when no transaction name is given. Each
 * instance registers itself by context Guid in a static map read by GetInstance, and Dispose only
 * sets a flag.
 */
namespace JallaLio.Persistence.Repositories.Version5Repositories.Order;

using System.Collections.Concurrent;
using System.Data.SqlClient;
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.OrderDepot;
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

public class OrderDetailVersion5PersistenceRepository : IOrderDetailRepository
{
    /// <summary>
    /// Static and shared by all contexts. TryAdd keeps the first instance per Guid, and nothing
    /// here removes entries.
    /// </summary>
    private static ConcurrentDictionary<string, OrderDetailVersion5PersistenceRepository> _instance = new ConcurrentDictionary<string, OrderDetailVersion5PersistenceRepository>();
    public ContextHolder DatabaseContext { get; private set; }
    private string ContextGuid;
    private bool _isDisposed = false;

    public OrderDetailVersion5PersistenceRepository(ContextHolder dbContext)
    {
        _instance.TryAdd(dbContext.Context.Guid, this);
        this.DatabaseContext = dbContext;
        this.ContextGuid = dbContext.Context.Guid;
    }

    public static OrderDetailVersion5PersistenceRepository GetInstance(string contextGuid)
    {
        OrderDetailVersion5PersistenceRepository? res = null;
        try
        {
            _instance.TryGetValue(contextGuid, out res);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }

        return res;
    }

    public IItemAsyncMapper<OrderDetail, OrderDetailBusiness> MapFromDatabase { get; }

    public IItemAsyncMapper<OrderDetailBusiness, OrderDetail> MapToDatabase { get; }

    public async Task<ReturnedSaveFuncInfo> RemoveRangeDetailsAsync(int orderId, Document type, string tranName)
    {
        // Failures are not thrown. The exception is logged and added to res, so callers must
        // inspect the returned info, unlike the read methods here, which rethrow.
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        var context = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            // The delete procedure receives the document type as @FactorType, cast to short.
            List<SqlParameter> lstParam = new List<SqlParameter>()
            {
                new SqlParameter("@OrderId", orderId),
                new SqlParameter("@FactorType", (short)type)
            };
            var returnedValue = await context.ExecuteNoneQueryAsync("sp_OrderDetails_DeleteRows", lstParam, tranName,
                                                               commandType: CommandType.StoredProcedure,
                                                               commandTimeout: 30);

            // The procedure's return value is stored together with ReturnedState.Ok.
            res.AddReturnedValue(returnedValue, ReturnedState.Ok);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync();
            }
        }

        return res;
    }

    public async Task<List<WebOrderDetail>> GetAllDetailsAsync(Guid orderGuid, Document type,
        string tranName = "")
    {
        List<WebOrderDetail> list = new List<WebOrderDetail>();
        var context = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            List<SqlParameter> lstParam = new List<SqlParameter>()
            {
                new SqlParameter("@Guid", orderGuid),
                new SqlParameter("@Type", (short)type)
            };
            using var dr = await context.ExecuteReaderAsync("SP_Factor_GetDetail", lstParam, tranName,
                                          commandType: CommandType.StoredProcedure, commandTimeout: 30);
            // Each row is fully mapped before the next ReadAsync. A mapping exception ends the
            // loop, is logged and rethrown, and no partial list is returned.
            while (await dr.ReadAsync())
            {
                list.Add(await LoadDetailsAsync(dr, type, tranName));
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
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync();
            }
        }

        // Sorted by ID in ascending order after reading, so the result does not depend on the
        // procedure's row order. For example, IDs 7, 3, 5 come back as 3, 5, 7.
        return list?.OrderBy(q => q.ID).ToList();
    }

    private async Task<WebOrderDetail> LoadDetailsAsync(System.Data.Common.DbDataReader dr,
        Document orderType, string tranName = "")
    {
        WebOrderDetail detail = new WebOrderDetail();
        try
        {
            // Every loaded detail is flagged as an edit of an existing row.
            detail.IsEdit = true;

            // Guid columns must be uniqueidentifier and ID an int for these unboxing casts to
            // succeed. A null column leaves the property at its default.
            if (dr["DepotGuid"] != DBNull.Value)
            {
                detail.DepotGuid = (Guid)dr["DepotGuid"];
            }

            if (dr["ID"] != DBNull.Value)
            {
                detail.ID = (int)dr["ID"];
            }

            if (dr["Price"] != DBNull.Value)
            {
                // Price, B1 to B4, Avarez, Maliat and DecimalPrice are unboxed as decimal, so
                // those columns must be SQL decimal.
                detail.Price = (decimal)dr["Price"];
            }

            if (dr["ProductGuid"] != DBNull.Value)
            {
                detail.ProductGuid = (Guid)dr["ProductGuid"];
            }

            if (dr["VGuid"] != DBNull.Value)
            {
                detail.VGuid = (Guid)dr["VGuid"];
            }

            // Quantity, V2QT and DecimalQt are unboxed as double (SQL float) and then converted to
            // decimal. A column of any other type throws InvalidCastException.
            if (dr["Quantity"] != DBNull.Value)
            {
                detail.Quantity = (decimal)((double)dr["Quantity"]);
            }

            if (dr["V2QT"] != DBNull.Value)
            {
                detail.V2Qt = (decimal)((double)dr["V2QT"]);
            }

            if (dr["Serial"] != DBNull.Value)
            {
                // Serial and Description are stored as their ToString() text.
                detail.Serial = dr["Serial"].ToString();
            }

            if (dr["Description"] != DBNull.Value)
            {
                detail.Description = dr["Description"].ToString();
            }

            if (dr["Discount"] != DBNull.Value)
            {
                // Discount, the Hazine columns and V2Price are read through their string form and
                // ParseToDecimal with 0m passed as the fallback. So no unboxing cast fixes their
                // SQL type.
                detail.Discount = dr["Discount"].ToString().ParseToDecimal(0m);
            }

            if (dr["B1"] != DBNull.Value)
            {
                // B1 to B4 fill VisitorPrice1 to VisitorPrice4 in that order.
                detail.VisitorPrice1 = (decimal)dr["B1"];
            }

            if (dr["B2"] != DBNull.Value)
            {
                detail.VisitorPrice2 = (decimal)dr["B2"];
            }

            if (dr["B3"] != DBNull.Value)
            {
                detail.VisitorPrice3 = (decimal)dr["B3"];
            }

            if (dr["B4"] != DBNull.Value)
            {
                detail.VisitorPrice4 = (decimal)dr["B4"];
            }

            if (dr["Avarez"] != DBNull.Value)
            {
                detail.Avarez = (decimal)dr["Avarez"];
            }

            if (dr["Maliat"] != DBNull.Value)
            {
                // The Maliat column fills the Tax property.
                detail.Tax = (decimal)dr["Maliat"];
            }

            // The Guid is not read from the row. Each load assigns a fresh random Guid, so loading
            // the same order twice gives the same detail different Guids.
            detail.Guid = Guid.NewGuid();
            if (detail.Guid == Guid.Empty)
            {
                detail.Guid = Guid.NewGuid();
            }

            if (dr["DecimalGuid"] != DBNull.Value)
            {
                detail.DecimalGuid = (Guid)dr["DecimalGuid"];
            }

            if (dr["DecimalPrice"] != DBNull.Value)
            {
                detail.DecimalPrice = (decimal)dr["DecimalPrice"];
            }

            if (dr["DecimalQt"] != DBNull.Value)
            {
                detail.DecimalQt = (decimal)((double)dr["DecimalQt"]);
            }

            if (dr["Hazine1"] != DBNull.Value)
            {
                detail.Hazine1Price = dr["Hazine1"].ToString().ParseToDecimal(0m);
            }

            if (dr["Hazine2"] != DBNull.Value)
            {
                detail.Hazine2Price = dr["Hazine2"].ToString().ParseToDecimal(0m);
            }

            if (dr["Hazine3"] != DBNull.Value)
            {
                detail.Hazine3Price = dr["Hazine3"].ToString().ParseToDecimal(0m);
            }

            if (dr["Hazine4"] != DBNull.Value)
            {
                detail.Hazine4Price = dr["Hazine4"].ToString().ParseToDecimal(0m);
            }

            if (dr["Hazine5"] != DBNull.Value)
            {
                detail.Hazine5Price = dr["Hazine5"].ToString().ParseToDecimal(0m);
            }

            if (dr["V2Price"] != DBNull.Value)
            {
                detail.V2Price = dr["V2Price"].ToString().ParseToDecimal(0m);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }

        return detail;
    }

    public bool IsDisposed
    {
        get { return _isDisposed; }
    }

    /// <summary>
    /// Only marks the repository disposed, and repeated calls return early. The context and the
    /// static registration are left as they are.
    /// </summary>
    public void Dispose()
    {
        try
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
}
