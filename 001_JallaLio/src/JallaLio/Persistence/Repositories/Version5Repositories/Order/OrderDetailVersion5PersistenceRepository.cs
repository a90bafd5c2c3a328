/*
 * Reads the line items of an order document and maps each row into a WebOrderDetail.
 * GetAllDetailsAsync passes the order Guid and document type to a stored procedure and turns each
 * row into an item through LoadDetailsAsync. It returns the items sorted by ID. Each instance
 * registers itself in a static map keyed by its context Guid for lookup through GetInstance. The
 * context is disposed after the query only when no transaction name was given. Dispose only
 * records a flag, which IsDisposed reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using JallaLio.Entities;
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.OrderDepot;
using EntityCache.Core.Repository;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using static JallaLio.Model.BaseModelContext;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Order;

public partial class OrderDetailVersion5PersistenceRepository :
                                                IOrderDetailRepository
{
    public ContextHolder DatabaseContext { get; private set; }
    /// <summary>
    /// TryAdd keeps the first repository per context Guid; later instances on the same Guid are not
    /// stored, and GetInstance keeps returning the first.
    /// </summary>
    static ConcurrentDictionary<string, OrderDetailVersion5PersistenceRepository> _instance = new ConcurrentDictionary<string, OrderDetailVersion5PersistenceRepository>();
    private string ContextGuid;
    
    public OrderDetailVersion5PersistenceRepository(ContextHolder dbContext)
    {
        _instance.TryAdd(dbContext.Context.Guid, this);
        DatabaseContext = dbContext;
        ContextGuid = dbContext.Context.Guid;
    }

    public static OrderDetailVersion5PersistenceRepository GetInstance(string contextGuid)
    {
        OrderDetailVersion5PersistenceRepository? result = null;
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

    public IItemAsyncMapper<OrderDetail, OrderDetailBusiness> MapFromDatabase { get; }
    public IItemAsyncMapper<OrderDetailBusiness, OrderDetail> MapToDatabase { get; }

    public async Task<List<WebOrderDetail>> GetAllDetailsAsync(Guid orderGuid, Document type, string tranName, CancellationToken token)
    {
        List<WebOrderDetail> list = new List<WebOrderDetail>();
        BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
        try
        {
            List<SqlParameter> parameters = new List<SqlParameter>()
            {
                new SqlParameter("@Guid", orderGuid),
                new SqlParameter("@Type", (short)type)
            };
            using (var dr = await context.ExecuteReaderAsync("SP_Factor_GetDetail", parameters, tranName)
                                         .ConfigureAwait(false))
            {
                // Rows are mapped in reader order; LoadDetailsAsync contains no awaits, so each
                // call completes synchronously.
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                    list.Add(await LoadDetailsAsync(dr, type, tranName).ConfigureAwait(false));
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
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync().ConfigureAwait(false);
        }
        // OrderBy is a stable sort, so items sharing an ID keep the order the procedure returned
        // them in; a new sorted list is returned rather than list itself.
        return list?.OrderBy(q => q.ID).ToList();
    }
    private async Task<WebOrderDetail> LoadDetailsAsync(DbDataReader dr,Document orderType, string tranName = "")
    {
        WebOrderDetail item = new WebOrderDetail();
        try
        {
            item.IsEdit = true;
            if (dr["DepotGuid"] != DBNull.Value) item.DepotGuid = (Guid)dr["DepotGuid"];
            if (dr["Price"] != DBNull.Value) item.Price = (decimal)dr["Price"];
            if (dr["ProductGuid"] != DBNull.Value) item.ProductGuid = (Guid)dr["ProductGuid"];
            // A boxed Guid unboxes into Guid? directly, so VGuid receives the stored value.
            if (dr["VGuid"] != DBNull.Value) item.VGuid = (Guid?)dr["VGuid"];
            // Quantity and V2QT are unboxed straight to double, so those columns must come back as
            // float; a decimal column here would throw InvalidCastException.
            if (dr["Quantity"] != DBNull.Value) item.Quantity = (double)dr["Quantity"];
            if (dr["V2QT"] != DBNull.Value) item.V2Qt = (double)dr["V2QT"];
            if (dr["Serial"] != DBNull.Value) item.Serial = dr["Serial"].ToString();
            if (dr["Description"] != DBNull.Value) item.Description = dr["Description"].ToString();
            // Discount and the Hazine and V2Price columns go through ToString and
            // Utilities.ParseToDecimal instead of an unbox, so their stored type is not tied to
            // decimal.
            if (dr["Discount"] != DBNull.Value) item.Discount = Utilities.ParseToDecimal(dr["Discount"].ToString());
            if (dr["B1"] != DBNull.Value) item.VisitorPrice1 = (decimal)dr["B1"];
            if (dr["B2"] != DBNull.Value) item.VisitorPrice2 = (decimal)dr["B2"];
            if (dr["B3"] != DBNull.Value) item.VisitorPrice3 = (decimal)dr["B3"];
            if (dr["B4"] != DBNull.Value) item.VisitorPrice4 = (decimal)dr["B4"];
            if (dr["Avarez"] != DBNull.Value) item.Avarez = (decimal)dr["Avarez"];
            if (dr["Maliat"] != DBNull.Value) item.Tax = (decimal)dr["Maliat"];
            // The item's Guid is generated fresh on every load rather than read from the row, so
            // the same row gets a different Guid each time GetAllDetailsAsync runs.
            item.Guid = Guid.NewGuid();
            if (item.Guid == Guid.Empty)
            {
                item.Guid = Guid.NewGuid();
            }
            if (dr["DecimalGuid"] != DBNull.Value) item.DecimalGuid = (Guid?)dr["DecimalGuid"];
            if (dr["DecimalPrice"] != DBNull.Value) item.DecimalPrice = (decimal)dr["DecimalPrice"];
            // DecimalQt is stored as float: it is unboxed to double and then converted, so 1.5
            // becomes 1.5m; a value outside decimal's range would throw OverflowException.
            if (dr["DecimalQt"] != DBNull.Value) item.DecimalQt = (decimal)(double)dr["DecimalQt"];
            if (dr["Hazine1"] != DBNull.Value) item.Hazine1Price = Utilities.ParseToDecimal(dr["Hazine1"].ToString());
            if (dr["Hazine2"] != DBNull.Value) item.Hazine2Price = Utilities.ParseToDecimal(dr["Hazine2"].ToString());
            if (dr["Hazine3"] != DBNull.Value) item.Hazine3Price = Utilities.ParseToDecimal(dr["Hazine3"].ToString());
            if (dr["Hazine4"] != DBNull.Value) item.Hazine4Price = Utilities.ParseToDecimal(dr["Hazine4"].ToString());
            if (dr["Hazine5"] != DBNull.Value) item.Hazine5Price = Utilities.ParseToDecimal(dr["Hazine5"].ToString());
            if (dr["V2Price"] != DBNull.Value) item.V2Price = Utilities.ParseToDecimal(dr["V2Price"].ToString());
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        return item;
    }

    private bool _isDisposed;
    public bool IsDisposed
    {
        get
        {
            return _isDisposed;
        }
    }
    /// <summary>
    /// Repeated calls are harmless: the first call sets _isDisposed and later calls return at the
    /// check, and nothing else is released.
    /// </summary>
    public void Dispose()
    {
        try
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }
}
