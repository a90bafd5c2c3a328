using JallaLio.AssistanceClasses;
using EntityCache.Business;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SolraTix
{
    /// <summary>
    /// Moves the version-5 services (the Services table, each service a detail account of
    /// HesabTree) into the accounting store as products of type Service, keeping the service's
    /// guid, which the moved order service lines (clsOrderService) point at.
    /// </summary>
    public class clsServices
    {
        public static Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, string connectionString,
            bool updateAccount, EntityCache.TransferSqquestAggregator transferwaiter, TransferSettings sett)
            => clsV5Transfer.SaveStepAsync(transferwaiter, transferwaiter.Service, sett.Service, ok => sett.Service = ok, true,
                "خدمات", "خدمت", async () =>
                {
                    var lst = await list_Server_ServicesAsync(default, connectionString);
                    return (await ProductBusiness.SaveRangeAsync(contextGuid, 10, lst, CancellationToken.None,
                        false, 0, EnSystem.Accounting), lst?.Count);
                }, Task.WhenAll(transferwaiter.ServiceGroup.TaskStatus.Task, transferwaiter.ServiceVahed.TaskStatus.Task),
                "درحال انتظار خدمات برای گروه ها و واحد های خدمات");

        /// <summary>
        /// Reads every service with its name from its HesabTree detail account and the guids of
        /// its unit and group. Returns null when the Services table is missing; other errors are
        /// rethrown.
        /// </summary>
        public static async Task<List<WebProduct>> list_Server_ServicesAsync(CancellationToken token, string connectionString)
        {
            // The group join is made only where the version-5 database holds the group table.
            var hasGroup = (await SqlServerTableInformation.GetAllAsync(connectionString, new[] { "Services_Group" }))?.Any() == true;
            var query = "Select [Services].GUID As ServiceGuid, [HesabTree].Name As ServiceName, [Services_Vahed].GUID As VahedGuid"
                        + (hasGroup ? ", [Services_Group].GUID As GroupGuid" : "")
                        + " From [Services] inner join [HesabTree] on [Services].HesabID=[HesabTree].HesabID and [Services].HesabType=[HesabTree].HesabType"
                        + " left join [Services_Vahed] on [Services].VahedID=[Services_Vahed].ID"
                        + (hasGroup ? " left join [Services_Group] on [Services].GroupID=[Services_Group].ID" : "");
            return await clsV5Transfer.ReadTableAsync(token, connectionString, "Services", query, dr => LoadData(dr, hasGroup));
        }

        /// <summary>
        /// One service as a product of type Service without stock control; a read error is logged
        /// and the partly filled object is still returned.
        /// </summary>
        private static WebProduct LoadData(SqlDataReader dr, bool hasGroup)
        {
            var w = new WebProduct
            {
                Type = EnProductType.Service,
                Mojodi = ProductMojodiSt.Disable,
                Status = true,
                CreateDate = DateTime.Now,
                ServerStatus = ServerStatusForClient.not_Changed
            };
            try
            {
                w.Guid = (Guid)dr["ServiceGuid"];
                w.Name = dr["ServiceName"].ToString();
                if (dr["VahedGuid"] != DBNull.Value) w.GuidVahed = (Guid)dr["VahedGuid"];
                if (hasGroup && dr["GroupGuid"] != DBNull.Value) w.GuidGroup = (Guid)dr["GroupGuid"];
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return w;
        }
    }
}
