using JallaLio.AssistanceClasses;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SolraTix;

/// <summary>
/// Reads the version-5 service units (Services_Vahed) and saves them as product units, the units
/// that the services moved by clsServices point at.
/// </summary>
public class clsServiceVahed
{
    public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system,
        string connectionString, EntityCache.TransferSqquestAggregator transferwaiter,
        PacketParser.Settings.Accounting.TransferSettings sett)
    {
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
            using (new JaegerMonitor("SaveOnAccountingV5"))
            {
                // Already transferred: only the waiter is released.
                if (sett.ServiceVahed)
                {
                    transferwaiter.ServiceVahed.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }

                transferwaiter.AddProductInformation("شروع عملیات انتقال واحد های خدمات");
                List<WebPrdVahed> d = await list_Server_ServiceVahedAsync(default, connectionString);
                List<EntityCache.Business.PrdVahedBusiness> prdBusiness = await EntityCache.Mapping.BusinessMappers
                    .PrdVahedMapper.Instance.MapListAsync(contextGuid, d);
                ret.AddReturnedValue(await EntityCache.Business.PrdVahedBusiness.SaveRangeAsync(system, prdBusiness, 10, false));
                if (ret.HasError)
                {
                    transferwaiter.AddProductError("خطا در ذخیره واحدهای خدمات " + ret.GetErrorMessage());
                    return ret;
                }

                transferwaiter.AddProductSuccess(string.Format("پایان عملیات انتقال واحد های خدمات با انتقال {0} واحد",
                    prdBusiness?.Count));
            }
        }
        catch (Exception e)
        {
            ret.AddReturnedValue(e);
            Log.Error(e, "");
            transferwaiter.AddProductError("خطا در عملیات انتقال واحد های خدمات " + e.Message);
        }
        finally
        {
            // Only a successful run makes later runs skip this step; every exit releases the
            // services and order lines waiting on ServiceVahed.
            sett.ServiceVahed = !ret.HasError;
            transferwaiter.ServiceVahed.TaskStatus.TrySetResult(!ret.HasError);
            transferwaiter.ReturnedResult.AddReturnedValue(ret);
        }

        return ret;
    }

    static WebPrdVahed LoadData(SqlDataReader dr)
    {
        WebPrdVahed prd = new WebPrdVahed { Modified = DateTime.Now };
        // A row that fails to convert is logged and still returned partly filled. The version-5
        // id is not kept: service and product units had ids of their own, which would clash.
        try
        {
            prd.Guid = (Guid)dr["GUID"];
            prd.Name = dr["name"].ToString() ?? "";
            prd.Status = (bool)dr["statuse"];
            prd.Description = dr["description"].ToString() ?? "";
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }

        return prd;
    }

    /// <summary>
    /// Returns null when the Services_Vahed table is missing, an empty list on other errors;
    /// cancellation is rethrown.
    /// </summary>
    public static async Task<List<WebPrdVahed>> list_Server_ServiceVahedAsync(CancellationToken token,
        string connectionString)
    {
        using var monitor = new JaegerMonitor("list_Server_ServiceVahedAsync");

        try
        {
            var serverTableInformations = await SqlServerTableInformation.GetAllAsync(connectionString, new[]
            {
                "Services_Vahed"
            })!;
            if (serverTableInformations?.Any() != true) return null;
            List<WebPrdVahed> list = new List<WebPrdVahed>();
            using SqlConnection sqlConnection = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand("Select * From Services_Vahed", sqlConnection);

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
            return new List<WebPrdVahed>();
        }
    }
}
