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
/// Reads the version-5 service groups (Services_Group) and saves them as product groups of type
/// Service, the groups that the services moved by clsServices point at.
/// </summary>
public class clsServiceGroup
{
    public static Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system,
        string connectionString, EntityCache.TransferSqquestAggregator transferwaiter,
        PacketParser.Settings.Accounting.TransferSettings sett)
        => clsV5Transfer.SaveStepAsync(transferwaiter, transferwaiter.ServiceGroup, sett.ServiceGroup, ok => sett.ServiceGroup = ok, true,
            "گروه های خدمات", "گروه", () => clsPrdGroup.SaveGroupsAsync(contextGuid, system, list_Server_ServiceGroupAsync(default, connectionString)));

    static WebPrdGroup LoadData(SqlDataReader dr)
    {
        WebPrdGroup prd = new WebPrdGroup();
        // A row that fails to convert is logged and the error rethrown. The version-5 id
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
            throw;
        }

        return prd;
    }

    /// <summary>
    /// Returns null when the Services_Group table is missing; other errors are rethrown.
    /// </summary>
    public static Task<List<WebPrdGroup>> list_Server_ServiceGroupAsync(CancellationToken token,
        string connectionString)
        => clsV5Transfer.ReadTableAsync(token, connectionString, "Services_Group", "Select * From Services_Group", LoadData);
}
