using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Mapping.BusinessMappers.Accounting.Aghsat;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace SolraTix
{
    /// <summary>
    /// Moves the version-5 personal instalments (AghsatShakhsi) into the accounting store once the
    /// detail accounts and users have moved.
    /// </summary>
    public class clsAghsatShakhsi
    {
        public static Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system, string connectionString, EntityCache.TransferSqquestAggregator transferwaiter, TransferSettings sett)
            // Rows refer to detail accounts and users by guid.
            => clsV5Transfer.SaveStepAsync(transferwaiter, transferwaiter.AghsatSh, sett.AghsatSh, ok => sett.AghsatSh = ok, false,
                "اقساط شخصی", "قسط", async () =>
                {
                    var business = await AghsatShMapper.Instance.MapListAsync(contextGuid,
                        await list_Server_AghsatShakhsiAsync(default, connectionString));
                    return (await AghsatShBusiness.SaveRangeAsync(system, default, Priority.Normal, business, false,
                        percentCompleted: transferwaiter.AghsatSh.PercentageAction), business?.Count);
                }, Task.WhenAll(transferwaiter.User.TaskStatus.Task, transferwaiter.Tafsil.TaskStatus.Task),
                "درحال انتظار اقساط شخصی برای کاربران و حساب های تفصیلی");

        /// <summary>
        /// Returns null when the AghsatShakhsi table is missing or the thread is aborted, and
        /// rethrows any other error.
        /// </summary>
        public static Task<List<WebAghsatShakhsi>> list_Server_AghsatShakhsiAsync(CancellationToken token, string connectionString)
            => clsV5Transfer.ReadTableAsync(token, connectionString, "AghsatShakhsi", "Select * From AghsatShakhsi", LoadData);

        /// <summary>
        /// One instalment from the current row; a read error is logged and the partly filled
        /// object is still returned.
        /// </summary>
        private static WebAghsatShakhsi LoadData(SqlDataReader dr)
        {
            var res = new WebAghsatShakhsi { Status = true, Modified = DateTime.Now };
            try
            {
                res.Guid = dr["Guid"] != DBNull.Value ? (Guid)dr["Guid"] : Guid.NewGuid();
                if (dr["ID2"] != DBNull.Value) res.ID2 = (int)dr["ID2"];
                if (dr["TafsilGuid"] != DBNull.Value) res.TafsilGuid = (Guid)dr["TafsilGuid"];
                if (dr["MoeinGuid"] != DBNull.Value) res.MoeinGuid = (Guid)dr["MoeinGuid"];
                if (dr["HTYPE"] != DBNull.Value) res.HType = (HesabType)(short)dr["HTYPE"];
                if (dr["PRICE"] != DBNull.Value) res.Price = (decimal)dr["PRICE"];
                if (dr["DateSarresid"] != DBNull.Value) res.DateSarResid = (DateTime)dr["DateSarresid"];
                if (dr["DateM"] != DBNull.Value) res.DateM = (DateTime)dr["DateM"];
                if (dr["Description"] != DBNull.Value) res.Description = dr["Description"].ToString();
                if (dr["UserGuid"] != DBNull.Value) res.UserGuid = (Guid)dr["UserGuid"];
                if (dr["PardakhtGuid"] != DBNull.Value) res.PardakhtGuid = (Guid)dr["PardakhtGuid"];
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return res;
        }
    }
}
