using EntityCache;
using EntityCache.Business.Accounting;
using EntityCache.WebService.Repository;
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
    /// Moves the version-5 chart of accounts (the HesabTree table: general, subsidiary and detail
    /// rows) into the accounting store through HesabTreeWebServiceRepository.SaveRangeAsync, which
    /// saves Kol, then Moein, then Tafsil and waits on the account-group and detail-group steps.
    /// </summary>
    public class clsHesabTree
    {
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system, string connectionString,
            bool updateAccount, TransferSqquestAggregator transferwaiter, bool send2Server, TransferSettings sett, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (new JaegerMonitor("SaveOnAccountingV5"))
                {
                    // All three levels already moved: only the waiters are released (finally).
                    if (sett.Kol && sett.Moein && sett.Tafsil)
                        return ret;

                    transferwaiter.AddAccountInformation("شروع عملیات دریافت حساب های کل، معین و تفصیلی");
                    var lst = await list_Server_HesabTreeAsync(token, connectionString);
                    transferwaiter.AddAccountInformation($"تعداد {lst?.Count ?? 0} حساب دریافت شد");

                    // A general account points to its account group by the group's code; the
                    // groups are saved by clsHesabGroup, so their guids are known only after it.
                    await transferwaiter.HesabGroup.TaskStatus.Task;
                    var groups = (await HesabGroupBusiness.GetAllAsync(contextGuid, null, null))?.ToList();
                    foreach (var item in lst?.Where(q => q.Level == ENHesabLevel.Kol) ?? Enumerable.Empty<WebHesabTree>())
                        item.GroupGuid = groups?.FirstOrDefault(g => g.Code == item.GroupId)?.Guid ?? Guid.Empty;

                    ret.AddReturnedValue(await HesabTreeWebServiceRepository.SaveRangeAsync(contextGuid, system, 10, lst, token,
                        updateAccount, send2Server, sett, transferwaiter));
                    if (ret.HasError)
                    {
                        transferwaiter.AddAccountError("خطا در ذخیره سازی حساب ها " + ret.GetErrorMessage());
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                transferwaiter.AddAccountError("خطا در انتقال حساب ها " + ex.Message);
            }
            finally
            {
                // SaveRangeAsync marks each level it saved; a failed run clears them so the next
                // run repeats the levels. Every exit releases the three waiters, also where
                // SaveRangeAsync found no row of a level and completed none.
                if (ret.HasError)
                {
                    sett.Kol = sett.Moein = sett.Tafsil = false;
                }
                transferwaiter.Kol.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.Moein.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.Tafsil.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }

        /// <summary>
        /// Reads every HesabTree row. A row whose MoeinId is empty is a general account, one whose
        /// TafsilId is empty a subsidiary account, any other a detail account; a subsidiary
        /// account takes its general account's guid from the row KolId names. Returns null when
        /// the table is missing; other errors are rethrown.
        /// </summary>
        public static async Task<List<WebHesabTree>> list_Server_HesabTreeAsync(CancellationToken token, string connectionString)
        {
            var lst = await clsV5Transfer.ReadTableAsync(token, connectionString, "HesabTree", "Select * From HesabTree", LoadData);
            if (lst == null) return null;
            var id2Guid = lst.GroupBy(q => q.Id).ToDictionary(g => g.Key, g => g.First().Guid);
            foreach (var item in lst.Where(q => q.Level == ENHesabLevel.Moein))
                item.KolGuid = id2Guid.TryGetValue(item.KolId, out var kolGuid) ? kolGuid : Guid.Empty;
            return lst;
        }

        /// <summary>
        /// One account from the current row; a read error is logged and the row is skipped when
        /// its identity could not be read.
        /// </summary>
        private static WebHesabTree LoadData(SqlDataReader dr)
        {
            var item = new WebHesabTree { Modified = DateTime.Now, DateM = DateTime.Now };
            try
            {
                item.Id = (int)dr["Id"];
                item.Guid = (Guid)dr["Guid"];
                item.TafsilGuid = item.Guid;
                item.HId = (int)dr["HesabId"];
                item.HType = (HesabType)(short)dr["HesabType"];
                item.Name = dr["Name"].ToString();
                item.KolId = (int)dr["KolId"];
                if (dr["MoeinId"] != DBNull.Value)
                    item.MoeinId = (int)dr["MoeinId"];
                if (dr["TafsilId"] != DBNull.Value)
                    item.TafsilId = (int)dr["TafsilId"];
                item.Level = dr["MoeinId"] == DBNull.Value ? ENHesabLevel.Kol
                    : dr["TafsilId"] == DBNull.Value ? ENHesabLevel.Moein : ENHesabLevel.Tafsil;
                if (dr["Parent"] != DBNull.Value)
                    item.Parent = (int)dr["Parent"];
                item.Code = dr["Code"].ToString();
                item.CodeKol = item.Code;
                item.CodeMoein = item.Code;
                if (dr["ST"] != DBNull.Value)
                    item.Status = (bool)dr["ST"];
                if (dr["Mahiat"] != DBNull.Value)
                    item.Mahiat = (ENMahiat)(short)dr["Mahiat"];
                if (dr["Tedadi"] != DBNull.Value)
                    item.Tedadi = (bool)dr["Tedadi"];
                if (dr["GroupID"] != DBNull.Value)
                    item.GroupId = (short)dr["GroupID"];
                if (dr["Account"] != DBNull.Value)
                    item.Account = Utilities.ParseToDecimal(dr["Account"].ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                if (item.Guid == Guid.Empty)
                    return null;
            }
            return item;
        }
    }
}
