using JallaLio.AssistanceClasses;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SolraTix;

/// <summary>
/// Reads product groups from the version-5 Products_group table and saves them into the
/// accounting store, as clsPrdVahed does for units.
/// </summary>
public class clsPrdGroup
{
    static ConcurrentDictionary<Guid, WebPrdGroup> _dic = new ConcurrentDictionary<Guid, WebPrdGroup>();

    public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system,
        string connectionString, EntityCache.TransferSqquestAggregator transferwaiter,
        PacketParser.Settings.Accounting.TransferSettings sett)
    {
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
            using (new JaegerMonitor("SaveOnAccountingV5"))
            {
                // Groups already transferred: the waiter is still released so products go on.
                if (sett.PrdGroup)
                {
                    transferwaiter.PrdGroup.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }

                transferwaiter.AddProductInformation("شروع عملیات انتقال گروه های کالا");
                List<WebPrdGroup> d = await list_Server_PrdGroupAsync(default, connectionString);
                List<EntityCache.Business.PrdGroupBusiness> prdBusiness = await EntityCache.Mapping.BusinessMappers
                    .PrdGroupMapper.Instance.MapListAsync(contextGuid, d);
                ret.AddReturnedValue(await EntityCache.Business.PrdGroupBusiness.SaveRangeAsync(contextGuid, system, prdBusiness, 10, false));
                if (ret.HasError)
                {
                    transferwaiter.AddProductError("خطا در ذخیره گروه های کالا " + ret.GetErrorMessage());
                    return ret;
                }

                transferwaiter.AddProductSuccess(string.Format("پایان عملیات انتقال گروه های کالا با انتقال {0} گروه",
                    prdBusiness?.Count));
            }
        }
        catch (Exception e)
        {
            ret.AddReturnedValue(e);
            Log.Error(e, "");
            transferwaiter.AddProductError("خطا در عملیات انتقال گروه های کالا " + e.Message);
        }
        finally
        {
            // Only a successful run makes later runs skip this step; every exit releases the
            // products waiting on PrdGroup.
            sett.PrdGroup = !ret.HasError;
            transferwaiter.PrdGroup.TaskStatus.TrySetResult(!ret.HasError);
            transferwaiter.ReturnedResult.AddReturnedValue(ret);
        }

        return ret;
    }

    static WebPrdGroup LoadData(SqlDataReader dr)
    {
        WebPrdGroup prd = new WebPrdGroup();
        // A row that fails to convert is logged and still returned partly filled.
        try
        {
            prd.Id = (short)dr["id"];
            prd.Name = dr["name"].ToString() ?? "";
            prd.Status = (bool)dr["statuse"];
            prd.Description = dr["description"].ToString() ?? "";
            prd.Guid = (Guid)dr["Guid"];
            prd.Type = EnProductType.Product;
            prd.Modified = DateTime.Now;
            _dic.TryRemove(prd.Guid, out _);
            _dic.TryAdd(prd.Guid, prd);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }

        return prd;
    }

    /// <summary>
    /// Returns null when the Products_group table is missing, an empty list on other errors;
    /// cancellation is rethrown.
    /// </summary>
    public static async Task<List<WebPrdGroup>> list_Server_PrdGroupAsync(CancellationToken token,
        string connectionString)
    {
        using var monitor = new JaegerMonitor("list_Server_PrdGroupAsync");

        try
        {
            var serverTableInformations = await SqlServerTableInformation.GetAllAsync(connectionString, new[]
            {
                "Products_group"
            })!;
            if (serverTableInformations?.Any() != true) return null;
            List<WebPrdGroup> list = new List<WebPrdGroup>();
            using SqlConnection sqlConnection = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand("Select * From Products_group", sqlConnection);

            sqlConnection.Open();
            SqlDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                token.ThrowIfCancellationRequested();
                list.Add(LoadData(dr));
            }

            sqlConnection.Close();

            return list;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (ThreadAbortException)
        {
            return null;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            return new List<WebPrdGroup>();
        }
    }

    /// <summary>
    /// The group with this guid, from the cache or else from Products_group; null when none is
    /// found or the read fails.
    /// </summary>
    public static WebPrdGroup LoadData(Guid guid, string connectionString)
    {
        WebPrdGroup prd = null;
        try
        {
            if (_dic.TryGetValue(guid, out prd) && prd != null) return prd;
            using SqlConnection sqlConnection = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand("Select * From Products_group Where [Guid]=@guid", sqlConnection);
            cmd.Parameters.AddWithValue("@guid", guid);
            sqlConnection.Open();
            SqlDataReader dr = cmd.ExecuteReader();
            if (dr.Read())
            {
                prd = LoadData(dr);
            }

            sqlConnection.Close();
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }

        return prd;
    }
}
