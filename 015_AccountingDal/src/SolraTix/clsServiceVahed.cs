using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace SolraTix;

/// <summary>
/// Reads the version-5 service units (Services_Vahed) and saves them as product units, the units
/// that the services moved by clsServices point at.
/// </summary>
public class clsServiceVahed
{
    public static Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system,
        string connectionString, EntityCache.TransferSqquestAggregator transferwaiter,
        PacketParser.Settings.Accounting.TransferSettings sett)
        => clsV5Transfer.SaveStepAsync(transferwaiter, transferwaiter.ServiceVahed, sett.ServiceVahed, ok => sett.ServiceVahed = ok, true,
            "واحد های خدمات", "واحد", async () =>
            {
                List<WebPrdVahed> d = await list_Server_ServiceVahedAsync(default, connectionString);
                List<EntityCache.Business.PrdVahedBusiness> prdBusiness = await EntityCache.Mapping.BusinessMappers
                    .PrdVahedMapper.Instance.MapListAsync(contextGuid, d);
                return (await EntityCache.Business.PrdVahedBusiness.SaveRangeAsync(system, prdBusiness, 10, false), prdBusiness?.Count);
            });

    static WebPrdVahed LoadData(SqlDataReader dr)
    {
        WebPrdVahed prd = new WebPrdVahed { Modified = DateTime.Now };
        // A row that fails to convert is logged and the error rethrown. The version-5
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
            throw;
        }

        return prd;
    }

    /// <summary>
    /// Returns null when the Services_Vahed table is missing; other errors are rethrown.
    /// </summary>
    public static Task<List<WebPrdVahed>> list_Server_ServiceVahedAsync(CancellationToken token,
        string connectionString)
        => clsV5Transfer.ReadTableAsync(token, connectionString, "Services_Vahed", "Select * From Services_Vahed", LoadData);
}
