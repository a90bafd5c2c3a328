using JallaLio.AssistanceClasses;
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
using System.Linq;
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
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system, string connectionString, EntityCache.TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Already transferred: only the waiter is released.
                if (sett.AghsatSh)
                {
                    transferwaiter.AghsatSh.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }

                transferwaiter.AddOtherInformation("درحال انتظار اقساط شخصی برای کاربران و حساب های تفصیلی");
                // Rows refer to detail accounts and users by guid.
                await Task.WhenAll(transferwaiter.User.TaskStatus.Task, transferwaiter.Tafsil.TaskStatus.Task);
                using (new JaegerMonitor("SaveOnAccountingV5"))
                {
                    transferwaiter.AddOtherInformation("شروع عملیات انتقال اقساط شخصی");
                    var webItems = await list_Server_AghsatShakhsiAsync(default, connectionString);
                    var business = await AghsatShMapper.Instance.MapListAsync(contextGuid, webItems);
                    ret.AddReturnedValue(await AghsatShBusiness.SaveRangeAsync(system, default, Priority.Normal, business, false,
                        percentCompleted: transferwaiter.AghsatSh.PercentageAction));
                    if (ret.HasError)
                    {
                        transferwaiter.AddOtherError($"خطا در ذخیره سازی اقساط شخصی {ret.GetErrorMessage()}");
                        return ret;
                    }
                    transferwaiter.AddOtherSuccess($"پایان انتقال اقساط شخصی با انتقال {business?.Count ?? 0} قسط");
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                transferwaiter.AddOtherError($"خطا در انتقال اقساط شخصی {ex.Message}");
            }
            finally
            {
                // Only a successful run makes later runs skip this step; every exit releases the
                // waiter.
                sett.AghsatSh = !ret.HasError;
                transferwaiter.AghsatSh.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }

        /// <summary>
        /// Returns null when the AghsatShakhsi table is missing or the thread is aborted, an empty
        /// list on any other error, and rethrows only cancellation.
        /// </summary>
        public static async Task<List<WebAghsatShakhsi>> list_Server_AghsatShakhsiAsync(CancellationToken token, string connectionString)
        {
            try
            {
                var columns = await SqlServerTableInformation.GetAllAsync(connectionString, new[] { "AghsatShakhsi" });
                if (columns == null || !columns.Any()) return null;
                var lst = new List<WebAghsatShakhsi>();
                using var con = new SqlConnection(connectionString);
                var cmd = new SqlCommand("Select * From AghsatShakhsi", con);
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
                return new List<WebAghsatShakhsi>();
            }
        }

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
