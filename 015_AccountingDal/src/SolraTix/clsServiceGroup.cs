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
/// Reads the version-5 service groups (Services_Group) and saves them as product groups of type
/// Service, the groups that the services moved by clsServices point at.
/// </summary>
public class clsServiceGroup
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
                // Groups already transferred: the waiter is still released so services go on.
                if (sett.ServiceGroup)
                {
                    transferwaiter.ServiceGroup.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }

                transferwaiter.AddProductInformation("شروع عملیات انتقال گروه های خدمات");
                List<WebPrdGroup> d = await list_Server_ServiceGroupAsync(default, connectionString);
                List<EntityCache.Business.PrdGroupBusiness> prdBusiness = await EntityCache.Mapping.BusinessMappers
                    .PrdGroupMapper.Instance.MapListAsync(contextGuid, d);
                ret.AddReturnedValue(await EntityCache.Business.PrdGroupBusiness.SaveRangeAsync(contextGuid, system, prdBusiness, 10, false));
                if (ret.HasError)
                {
                    transferwaiter.AddProductError("خطا در ذخیره گروه های خدمات " + ret.GetErrorMessage());
                    return ret;
                }

                transferwaiter.AddProductSuccess(string.Format("پایان عملیات انتقال گروه های خدمات با انتقال {0} گروه",
                    prdBusiness?.Count));
            }
        }
        catch (Exception e)
        {
            ret.AddReturnedValue(e);
            Log.Error(e, "");
            transferwaiter.AddProductError("خطا در عملیات انتقال گروه های خدمات " + e.Message);
        }
        finally
        {
            // Only a successful run makes later runs skip this step; every exit releases the
            // services waiting on ServiceGroup.
            sett.ServiceGroup = !ret.HasError;
            transferwaiter.ServiceGroup.TaskStatus.TrySetResult(!ret.HasError);
            transferwaiter.ReturnedResult.AddReturnedValue(ret);
        }

        return ret;
    }

    static WebPrdGroup LoadData(SqlDataReader dr)
    {
        WebPrdGroup prd = new WebPrdGroup();
        // A row that fails to convert is logged and still returned partly filled. The version-5 id
        // is not kept: service and product groups had ids of their own, which would clash.
        try
        {
            prd.Type = EnProductType.Service;
            prd.Modified = DateTime.Now;
            prd.Guid = (Guid)dr["Guid"];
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
    /// Returns null when the Services_Group table is missing, an empty list on other errors;
    /// cancellation is rethrown.
    /// </summary>
    public static async Task<List<WebPrdGroup>> list_Server_ServiceGroupAsync(CancellationToken token,
        string connectionString)
    {
        using var monitor = new JaegerMonitor("list_Server_ServiceGroupAsync");

        try
        {
            var serverTableInformations = await SqlServerTableInformation.GetAllAsync(connectionString, new[]
            {
                "Services_Group"
            })!;
            if (serverTableInformations?.Any() != true) return null;
            List<WebPrdGroup> list = new List<WebPrdGroup>();
            using SqlConnection sqlConnection = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand("Select * From Services_Group", sqlConnection);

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
}
