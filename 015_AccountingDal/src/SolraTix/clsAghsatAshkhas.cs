/*
 * Moves the version-5 customer instalments by handing clsV5Transfer.SaveStepAsync this step's
 * waiter, its settings flag with a setter, the completion task of the user and detail-account
 * steps, and a work lambda. The lambda reads the AghsatAshkhas rows through
 * list_Server_AghsatAshkhasAsync, maps them with AghsatMMapper and saves them with
 * AghsatMBusiness.SaveRangeAsync, which reports progress to the AghsatM waiter. Each row is built
 * by LoadData, which reads the columns one by one.
 */
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Mapping.BusinessMappers;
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
    /// Moves the version-5 customers' instalments (AghsatAshkhas) into the accounting store once
    /// the detail accounts and users have moved.
    /// </summary>
    public class clsAghsatAshkhas
    {
        /// <summary>
        /// The lambda ok =&gt; sett.AghsatM = ok lets SaveStepAsync record the outcome of this step
        /// in the settings.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system, string connectionString, EntityCache.TransferSqquestAggregator transferwaiter, TransferSettings sett)
            // Rows refer to detail accounts and users by guid.
            => clsV5Transfer.SaveStepAsync(transferwaiter, transferwaiter.AghsatM, sett.AghsatM, ok => sett.AghsatM = ok, false,
                "اقساط اشخاص", "قسط", async () =>
                {
                    // The read gets the default token, so it cannot be cancelled from here.
                    var business = await AghsatMMapper.Instance.MapListAsync(contextGuid,
                        await list_Server_AghsatAshkhasAsync(default, connectionString));
                    // The tuple pairs the save result with the number of mapped rows;
                    // business?.Count yields null rather than throwing when mapping returned no
                    // list.
                    return (await AghsatMBusiness.SaveRangeAsync(system, default, Priority.Normal, business, false,
                        percentCompleted: transferwaiter.AghsatM.PercentageAction), business?.Count);
                }, Task.WhenAll(transferwaiter.User.TaskStatus.Task, transferwaiter.Tafsil.TaskStatus.Task),
                "درحال انتظار اقساط اشخاص برای کاربران و حساب های تفصیلی");

        /// <summary>
        /// Returns null when the AghsatAshkhas table is missing or the thread is aborted, and
        /// rethrows any other error.
        /// </summary>
        public static Task<List<WebAghsatAshkhas>> list_Server_AghsatAshkhasAsync(CancellationToken token, string connectionString)
            => clsV5Transfer.ReadTableAsync(token, connectionString, "AghsatAshkhas", "Select * From AghsatAshkhas", LoadData);

        /// <summary>
        /// One instalment from the current row; a read error is logged and the partly filled
        /// object is still returned.
        /// </summary>
        private static WebAghsatAshkhas LoadData(SqlDataReader dr)
        {
            // Status and Modified are set before the try, so even a row that fails on its first
            // column comes back with them set.
            var res = new WebAghsatAshkhas { Status = true, Modified = DateTime.Now };
            try
            {
                // A null Guid gets a new one on every read, so running the read twice gives such a
                // row two different guids.
                res.Guid = dr["Guid"] != DBNull.Value ? (Guid)dr["Guid"] : Guid.NewGuid();
                if (dr["ID2"] != DBNull.Value) res.Id2 = (int)dr["ID2"];
                if (dr["TafsilGuid"] != DBNull.Value) res.TafsilGuid = (Guid)dr["TafsilGuid"];
                if (dr["MoeinGuid"] != DBNull.Value) res.MoeinGuid = (Guid)dr["MoeinGuid"];
                // Columns are read in order, so a failing cast here, for example HTYPE not stored
                // as a smallint, stops the filling: the fields above keep their values and the
                // ones below stay at their defaults.
                if (dr["HTYPE"] != DBNull.Value) res.HType = (HesabType)(short)dr["HTYPE"];
                if (dr["PRICE"] != DBNull.Value) res.Price = (decimal)dr["PRICE"];
                if (dr["DATESARRESID"] != DBNull.Value) res.DateSarResid = (DateTime)dr["DATESARRESID"];
                if (dr["Date"] != DBNull.Value) res.Date = (DateTime)dr["Date"];
                if (dr["Description"] != DBNull.Value) res.Description = dr["Description"].ToString();
                if (dr["UserGuid"] != DBNull.Value) res.UserGuid = (Guid)dr["UserGuid"];
                if (dr["GuidGroup"] != DBNull.Value) res.GuidGroup = (Guid)dr["GuidGroup"];
                if (dr["Count"] != DBNull.Value) res.Count = (int)dr["Count"];
                if (dr["Mounth"] != DBNull.Value) res.Mounth = dr["Mounth"].ToString();
                if (dr["TypePardakht"] != DBNull.Value) res.TypePardakht = (int)dr["TypePardakht"];
                if (dr["Checked"] != DBNull.Value) res.Checked = (bool)dr["Checked"];
                if (dr["PriceSum"] != DBNull.Value) res.PriceSum = (decimal)dr["PriceSum"];
                if (dr["PriceMande"] != DBNull.Value) res.PriceMande = (decimal)dr["PriceMande"];
                if (dr["Code"] != DBNull.Value) res.Code = dr["Code"].ToString();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return res;
        }
    }
}
