/*
 * Loads inter-depot transfer records from table DPTENTEGHAL into DepEnteghalBusiness objects and
 * saves them. SaveOnAccountingV5 first waits until the user, product, PrdVahed, depot and
 * AnbarGardani steps of the shared TransferSqquestAggregator have completed their task sources,
 * then reads all rows through list_Server_EnteghalAsync. Each row becomes one header from
 * LoadDataAsync holding one detail from LoadDetailsAsync, and FixData merges rows that share a No
 * into a single header carrying all their details. Like the depot step, it completes the
 * DepotTransfer task and adds its result in a finally block. FixAmount adjusts stored product
 * amounts per depot with two SQL updates.
 */
using JallaLio.AssistanceClasses;
using EntityCache;
using EntityCache.Business.Accounting;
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

    public class clsDepotTransfer
    {
        /// <summary>
        /// Runs the transfer step unless sett.DepotTransfer is already true. Exceptions are caught,
        /// placed in the returned info and reported to transferwaiter rather than thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid,
                                                                           EnSystem system
,                                                                           TransferSqquestAggregator transferwaiter,
                                                                           TransferSettings sett)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // On the skip path this completes the task with true. The finally block still runs
                // after the return, and its TrySetResult then does nothing.
                if (sett.DepotTransfer)
                {
                    transferwaiter.DepotTransfer.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }
                transferwaiter.AddOtherInformation("درحال انتظار انتقال کالا بین انبار برای کاربران و کالاو واحد کالا و انبار");
                // Each awaited step sets its task with a boolean in its own finally block, so this
                // wait ends whether those steps succeeded or failed. Their boolean results are not
                // checked here.
                await Task.WhenAll(transferwaiter.User.TaskStatus.Task, transferwaiter.Product.TaskStatus.Task, transferwaiter.PrdVahed.TaskStatus.Task, transferwaiter.Depot.TaskStatus.Task, transferwaiter.AnbarGardani.TaskStatus.Task);
                using JaegerMonitor monitor = new JaegerMonitor();
                transferwaiter.AddOtherInformation("شروع عملیات انتقال کالا بین انبارها");
                // The connection string comes from contextGuid through GetSqlConnectionString. The
                // default token never cancels.
                var lstDecimals = await list_Server_EnteghalAsync(default, contextGuid);
                // The step's PercentageAction is passed on to the save so that it can report
                // progress.
                ret.AddReturnedValue(await DepEnteghalBusiness.SaveRangeAsync(system, default, lstDecimals, percentCompleted: transferwaiter.DepotTransfer.PercentageAction));

                if (ret.HasError)
                {
                    transferwaiter.AddOtherError("خطا در ذخیره سازی انتقال کالا بین انبارها " + ret.GetErrorMessage());
                    return ret;
                }

                transferwaiter.AddOtherSuccess($"پایان انتقال کالا بین انبارها با انتقال {lstDecimals.Count} داده");
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                transferwaiter.AddOtherError("خطا در انتقال کالا بین انبارها " + ex.Message);
            }
            finally
            {
                // Success is stored in sett so a rerun with the same settings skips the step, and
                // the task is completed for anything awaiting it.
                sett.DepotTransfer = !ret.HasError;
                transferwaiter.DepotTransfer.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }


        #region Helper

        /// <summary>
        /// Returns null when DPTENTEGHAL is missing or on thread abort. Cancellation breaks out of
        /// the read loop and returns the rows read so far, instead of throwing. Other errors are
        /// logged and rethrown.
        /// </summary>
        static async Task<List<DepEnteghalBusiness>> list_Server_EnteghalAsync(CancellationToken token, string contextGuid)
        {
            try
            {
                var ss = await SqlServerTableInformation.GetAllAsync(contextGuid.GetSqlConnectionString(), "DPTENTEGHAL");
                if (ss == null || !ss.Any())
                {
                    return null;
                }
                List<DepEnteghalBusiness> lst = new List<DepEnteghalBusiness>();

                SqlConnection con = new SqlConnection(contextGuid.GetSqlConnectionString());
                SqlCommand cmd = new SqlCommand("Select * From DPTENTEGHAL", con);
                con.Open();
                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }
                    // Rows are loaded one at a time from a single forward-only reader, so each
                    // row's load is awaited before the next Read.
                    lst.Add(await LoadDataAsync(dr, contextGuid));
                }
                dr.Close();
                con.Close();
                // The raw list holds one header per row. FixData merges these headers by No before
                // they are saved.
                return FixData(lst);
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
                Exception exc = ex;
                Log.Error(exc, "");
                throw;
            }
        }

        /// <summary>
        /// Copies the header columns, skipping DBNull values. A failure partway is logged and the
        /// partly filled object is still returned, so a bad row gives a header with default values
        /// instead of an error.
        /// </summary>
        private static async Task<DepEnteghalBusiness> LoadDataAsync(SqlDataReader dr, string contextGuid)
        {
            DepEnteghalBusiness res = new DepEnteghalBusiness(contextGuid);
            try
            {

                if (dr["DESCRIPTION"] != DBNull.Value)
                {
                    res.Description = dr["DESCRIPTION"].ToString();
                }
                if (dr["DATE"] != DBNull.Value)
                {
                    res.DateM = (DateTime)dr["DATE"];
                }
                if (dr["Modified"] != DBNull.Value)
                {
                    res.Modified = (DateTime)dr["Modified"];
                }

                if (dr["GUID"] != DBNull.Value)
                {
                    res.Guid = (Guid)dr["GUID"];
                }

                if (dr["MashinNO"] != DBNull.Value)
                {
                    res.MashinNo = dr["MashinNO"].ToString();
                }

                if (dr["GirandeName"] != DBNull.Value)
                {
                    res.GirandeName = dr["GirandeName"].ToString();
                }

                if (dr["RanandehName"] != DBNull.Value)
                {
                    res.RanandehName = dr["RanandehName"].ToString();
                }

                if (dr["CashierGuid"] != DBNull.Value)
                {
                    res.UserGuid = (Guid)dr["CashierGuid"];
                }
                if (dr["ID"] != DBNull.Value)
                {
                    res.No = (int)dr["IDG"];
                }

                // The detail comes from the same reader row, so each header starts with exactly
                // one detail before FixData merges them.
                res.AddToDetList(await LoadDetailsAsync(dr, contextGuid));
            }
            catch (Exception ex)
            {
                Exception exc = ex;
                Log.Error(exc, "");
            }
            return res;
        }
        /// <summary>
        /// QUANTITY and V2QT must be float columns, because they are cast through double to
        /// decimal. PRICE and V2Price must already be decimal. Any failure is logged and the partly
        /// filled detail is returned.
        /// </summary>
        private static async Task<DepEnteghalDetBusiness> LoadDetailsAsync(SqlDataReader dr, string contextGuid)
        {
            DepEnteghalDetBusiness res = new DepEnteghalDetBusiness(contextGuid);
            try
            {
                if (dr["QUANTITY"] != DBNull.Value)
                {
                    res.Quantity = (decimal)(double)dr["QUANTITY"];
                }
                if (dr["PRICE"] != DBNull.Value)
                {
                    res.Price = (decimal)dr["PRICE"];
                }
                if (dr["SERIAL"] != DBNull.Value)
                {
                    res.Serial = dr["SERIAL"].ToString();
                }
                if (dr["DESCRIPTION"] != DBNull.Value)
                {
                    res.Description = dr["DESCRIPTION"].ToString();
                }
                if (dr["Modified"] != DBNull.Value)
                {
                    res.Modified = (DateTime)dr["Modified"];
                }
                // Each detail gets a new Guid every time it is loaded, so details keep no identity
                // from the source rows.
                res.Guid = Guid.NewGuid();
                if (dr["V2QT"] != DBNull.Value)
                {
                    res.V2Qt = (decimal)(double)dr["V2QT"];
                }
                if (dr["V2Price"] != DBNull.Value)
                {
                    res.V2Price = (decimal)dr["V2Price"];
                }
                if (dr["ProductGuid"] != DBNull.Value)
                {
                    await res.SetPrdGuidAsync((Guid)dr["ProductGuid"], EnSystem.Accounting);
                }
                if (dr["Depot1Guid"] != DBNull.Value)
                {
                    res.DptGuidSrc = (Guid)dr["Depot1Guid"];
                }
                if (dr["Depot2Guid"] != DBNull.Value)
                {
                    res.DptGuidDst = (Guid)dr["Depot2Guid"];
                }
                if (dr["VGuid"] != DBNull.Value)
                {
                    res.VahedGuid = (Guid)dr["VGuid"];
                }

            }
            catch (Exception ex)
            {
                Exception exc = ex;
                Log.Error(exc, "");
            }
            return res;
        }
        /// <summary>
        /// Keeps the first header for each No and appends the details of every other header with
        /// that No and a different Guid. Example: rows g1 and g2 with No 5, and g3 with No 7. g1
        /// takes g2's detail and is kept, g2 is skipped because 5 is already kept, and g3 is kept.
        /// The result is two headers. On an exception the headers kept so far are returned.
        /// </summary>
        private static List<DepEnteghalBusiness> FixData(List<DepEnteghalBusiness> list)
        {
            List<DepEnteghalBusiness> lst = new List<DepEnteghalBusiness>();
            try
            {
                foreach (DepEnteghalBusiness item in list)
                {
                    // The filter checks that item.No is not yet in lst, so only the first header
                    // for a No collects the others. Later headers with that No get an empty q and
                    // are skipped at the continue below.
                    var q = list?.Where(q => q.No == item.No && q.Guid != item.Guid && !lst.Select(p => p.No).Contains(item.No));
                    if (q == null || !q.Any())
                    {
                        if (lst.Select(q => q.No).Contains(item.No))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        foreach (var item1 in q)
                        {
                            item.AddRangeToDetList(item1.LstEnteghalDet.ToList(), false);
                        }
                    }
                    lst.Add(item);
                }
            }
            catch (Exception ex)
            {
                Exception exc = ex;
                Log.Error(exc, "");
            }
            return lst;
        }
        /// <summary>
        /// Adds each DPTENTEGHAL row's QUANTITY to Amount where the relation row matches Depot1Guid
        /// and the product, then subtracts it where the relation row matches Depot2Guid. The two
        /// updates run one after the other on one connection. An error is only logged, and if the
        /// second update fails the first stays applied.
        /// </summary>
        private static void FixAmount(string contextGuid)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {

                    SqlCommand cmd = new SqlCommand(@"UPDATE Acc_PrdAnbarRelation SET Amount = Acc_PrdAnbarRelation.Amount + DPTENTEGHAL.QUANTITY FROM DPTENTEGHAL INNER JOIN Acc_PrdAnbarRelation ON DPTENTEGHAL.Depot1Guid = Acc_PrdAnbarRelation.AnbarGuid AND DPTENTEGHAL.ProductGuid = Acc_PrdAnbarRelation.PrdGuid", cn)
                    {
                        CommandType = System.Data.CommandType.Text
                    };
                    SqlCommand cmd2 = new SqlCommand(@"UPDATE Acc_PrdAnbarRelation SET Amount = Acc_PrdAnbarRelation.Amount - DPTENTEGHAL.QUANTITY FROM DPTENTEGHAL INNER JOIN Acc_PrdAnbarRelation ON DPTENTEGHAL.Depot2Guid = Acc_PrdAnbarRelation.AnbarGuid AND DPTENTEGHAL.ProductGuid = Acc_PrdAnbarRelation.PrdGuid", cn)
                    {
                        CommandType = System.Data.CommandType.Text
                    };
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cmd2.ExecuteNonQuery();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
    }
}
