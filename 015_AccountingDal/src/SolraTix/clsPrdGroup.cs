using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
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

    public static Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system,
        string connectionString, EntityCache.TransferSqquestAggregator transferwaiter,
        PacketParser.Settings.Accounting.TransferSettings sett)
        => clsV5Transfer.SaveStepAsync(transferwaiter, transferwaiter.PrdGroup, sett.PrdGroup, ok => sett.PrdGroup = ok, true,
            "گروه های کالا", "گروه", () => SaveGroupsAsync(contextGuid, system, list_Server_PrdGroupAsync(default, connectionString)));

    /// <summary>
    /// Maps and saves the groups that read returns: the product groups here, the service groups in
    /// clsServiceGroup. The result and the count saved.
    /// </summary>
    internal static async Task<(ReturnedSaveFuncInfo, int?)> SaveGroupsAsync(string contextGuid, EnSystem system,
        Task<List<WebPrdGroup>> read)
    {
        List<EntityCache.Business.PrdGroupBusiness> prdBusiness = await EntityCache.Mapping.BusinessMappers
            .PrdGroupMapper.Instance.MapListAsync(contextGuid, await read);
        return (await EntityCache.Business.PrdGroupBusiness.SaveRangeAsync(contextGuid, system, prdBusiness, 10, false), prdBusiness?.Count);
    }

    static WebPrdGroup LoadData(SqlDataReader dr)
    {
        WebPrdGroup prd = new WebPrdGroup();
        // A row that fails to convert is logged and the error rethrown.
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
            throw;
        }

        return prd;
    }

    /// <summary>
    /// Returns null when the Products_group table is missing; other errors are rethrown.
    /// </summary>
    public static Task<List<WebPrdGroup>> list_Server_PrdGroupAsync(CancellationToken token,
        string connectionString)
        => clsV5Transfer.ReadTableAsync(token, connectionString, "Products_group", "Select * From Products_group", LoadData);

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
