using JallaLio.AssistanceClasses;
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
using System.Linq;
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
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system, string connectionString, EntityCache.TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Already transferred: only the waiter is released.
                if (sett.AghsatM)
                {
                    transferwaiter.AghsatM.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }

                transferwaiter.AddOtherInformation("درحال انتظار اقساط اشخاص برای کاربران و حساب های تفصیلی");
                // Rows refer to detail accounts and users by guid.
                await Task.WhenAll(transferwaiter.User.TaskStatus.Task, transferwaiter.Tafsil.TaskStatus.Task);
                using (new JaegerMonitor("SaveOnAccountingV5"))
                {
                    transferwaiter.AddOtherInformation("شروع عملیات انتقال اقساط اشخاص");
                    var webItems = await list_Server_AghsatAshkhasAsync(default, connectionString);
                    var business = await AghsatMMapper.Instance.MapListAsync(contextGuid, webItems);
                    ret.AddReturnedValue(await AghsatMBusiness.SaveRangeAsync(system, default, Priority.Normal, business, false,
                        percentCompleted: transferwaiter.AghsatM.PercentageAction));
                    if (ret.HasError)
                    {
                        transferwaiter.AddOtherError($"خطا در ذخیره سازی اقساط اشخاص {ret.GetErrorMessage()}");
                        return ret;
                    }
                    transferwaiter.AddOtherSuccess($"پایان انتقال اقساط اشخاص با انتقال {business?.Count ?? 0} قسط");
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                transferwaiter.AddOtherError($"خطا در انتقال اقساط اشخاص {ex.Message}");
            }
            finally
            {
                // Only a successful run makes later runs skip this step; every exit releases the
                // waiter.
                sett.AghsatM = !ret.HasError;
                transferwaiter.AghsatM.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }

        /// <summary>
        /// Returns null when the AghsatAshkhas table is missing or the thread is aborted, an empty
        /// list on any other error, and rethrows only cancellation.
        /// </summary>
        public static async Task<List<WebAghsatAshkhas>> list_Server_AghsatAshkhasAsync(CancellationToken token, string connectionString)
        {
            try
            {
                var columns = await SqlServerTableInformation.GetAllAsync(connectionString, new[] { "AghsatAshkhas" });
                if (columns == null || !columns.Any()) return null;
                var lst = new List<WebAghsatAshkhas>();
                using var con = new SqlConnection(connectionString);
                var cmd = new SqlCommand("Select * From AghsatAshkhas", con);
                con.Open();
                var dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    if (token.IsCancellationRequested)
                        break;
                    lst.Add(LoadData(dr));
                }
                dr.Close();
                con.Close();
                return lst;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ThreadAbortException)
            {
                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new List<WebAghsatAshkhas>();
            }
        }

        /// <summary>
        /// One instalment from the current row; a read error is logged and the partly filled
        /// object is still returned.
        /// </summary>
        private static WebAghsatAshkhas LoadData(SqlDataReader dr)
        {
            var res = new WebAghsatAshkhas { Status = true, Modified = DateTime.Now };
            try
            {
                res.Guid = dr["Guid"] != DBNull.Value ? (Guid)dr["Guid"] : Guid.NewGuid();
                if (dr["ID2"] != DBNull.Value) res.Id2 = (int)dr["ID2"];
                if (dr["TafsilGuid"] != DBNull.Value) res.TafsilGuid = (Guid)dr["TafsilGuid"];
                if (dr["MoeinGuid"] != DBNull.Value) res.MoeinGuid = (Guid)dr["MoeinGuid"];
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
