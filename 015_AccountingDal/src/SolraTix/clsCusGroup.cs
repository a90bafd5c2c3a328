/*
 * Transfers customer groups from the Coustomers_group table of the accounting database and decides
 * whether a customer counts as special. SaveOnAccountingV5 waits for the TafsilGroup step and
 * reads the groups modified in the last twenty years. It maps them with CusGroupMapper and saves
 * them in a single SaveRangeAsync call, and its finally block completes the CusGroup task and
 * records the result. Both SQL readers first run an UPDATE that fills a null TafsilLevelGuid from
 * the TafsilLevel row with the same id, so groups that have a matching level get a value that
 * LoadData can cast to Guid. A customer is special when the group name, the customer's Name or the
 * customer's Family contains '#'. CheckIsSpecial keeps each group's flag in the static
 * Dic_GroupIsSpecial so it can be reused.
 */
using JallaLio.AssistanceClasses;
using EntityCache;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SolraTix
{
    /// <summary>
    /// کلاس اشخاص گروه 
    /// </summary>
    public class clsCusGroup
    {
        /// <summary>
        /// Maps a group id to its special flag. It is shared by every caller in the process and
        /// filled by CheckIsSpecial. Nothing in this class removes entries, so a group keeps the
        /// first flag computed for it.
        /// </summary>
        public static ConcurrentDictionary<short, bool> Dic_GroupIsSpecial = new();
        /// <summary>
        /// بارگذاری گروه مشتری از حسابداری
        /// </summary>
        /// <returns></returns>
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system, string connectionString, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A true CusGroup setting means the step already succeeded, so the task is
                // completed and the method returns without reading.
                if (sett.CusGroup)
                {
                    transferwaiter.CusGroup.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }
                transferwaiter.AddCustomerInformation("درحال انتظار گروه اشخاص برای گروه حساب های تفصیلی");
                // The step does not start until the TafsilGroup task completes.
                await transferwaiter.TafsilGroup.TaskStatus.Task;
                using (var jaegerMonitor = new JaegerMonitor("SaveOnAccountingV5"))
                {
                    transferwaiter.AddCustomerInformation("شروع عملیات انتقال گروه اشخاص");

                    // The lower bound is twenty years before now. Rows with an older Modified
                    // value, or a null one, fail the SQL comparison and are left out.
                    var lstSrcCustomersGroup = await list_Server_CustGrpAsync(DateTime.Now.AddYears(-20), default, connectionString);
                    var cusGroupLst = await CusGroupMapper.Instance.MapListAsync(contextGuid, lstSrcCustomersGroup);
                    // The whole mapped list is saved in one call, and its combined result is
                    // merged into ret.
                    ret.AddReturnedValue(
                        await EntityCache.Business.CusGroupBusiness.SaveRangeAsync(system, cusGroupLst, 10, false));
                    if (ret.HasError)
                    {
                        transferwaiter.AddCustomerError("خطا در ذخیره سازی گروه اشخاص " + ret.GetErrorMessage());
                    }
                    else
                    {
                        transferwaiter.AddCustomerSuccess("پایان عملیات انتقال گروه اشخاص ");
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                transferwaiter.AddCustomerError("خطا در انتقال گروه اشخاص " + ex.Message);
            }
            finally
            {
                // The setting becomes true only after a run without errors, so a later run skips
                // the step through the check at the top.
                sett.CusGroup = !ret.HasError;
                transferwaiter.CusGroup.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;

        }

        /// <summary>
        /// واکشی گروه اشخاص با آی دی
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public async static Task<WebCusGroup> LoadDataAsync(short Id, string connectionString)
        {
            try
            {
                // Returns null when the table is missing, when no row has the id, or on any error
                // other than cancellation. Unlike the list reader, its general catch logs the
                // error and returns null instead of rethrowing.
                var lstTableInfo = await SqlServerTableInformation.GetAllAsync(connectionString!, ["Coustomers_group"]);
                if (lstTableInfo?.Any() != true)
                {
                    return null;
                }
                WebCusGroup cusgroup = null;
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    // The UPDATE and the SELECT run as one batch. ExecuteReader runs the update
                    // first, and because an UPDATE returns no rows, the reader's first result set
                    // is the SELECT's.
                    using (SqlCommand cmd = new SqlCommand("update [Coustomers_group]  set [TafsilLevelGuid]=TafsilLevel.Guid  " +
                        " from [Coustomers_group] inner join  TafsilLevel  on " +
                        "Coustomers_group.tafsillevelid=TafsilLevel.id   where [TafsilLevelGuid] is null" +
                        " Select * From Coustomers_group where Id=@GroupId", con))
                    {
                        // The short id is sent as a smallint parameter, which avoids building the
                        // id into the SQL text.
                        cmd.Parameters.AddWithValue("@GroupId", Id);
                        con.Open();
                        using SqlDataReader dr = cmd.ExecuteReader();
                        if (dr.Read())
                        {
                            // A default token cannot be cancelled, so LoadData does not return null
                            // here; a failed column read or cast throws and is caught below.
                            cusgroup = LoadData(dr, default);
                        }
                        dr.Close();
                        con.Close();
                        return cusgroup;
                    }
                }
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
                return null;
            }
        }

        /// <summary>
        /// واکشی دریافت گروه اشخاص از سرور
        /// </summary>
        /// <returns></returns>
        public static async Task<List<WebCusGroup>> list_Server_CustGrpAsync(DateTime date, CancellationToken token, string connectionString)
        {
            try
            {
                // A missing Coustomers_group table gives null; a read failure later in this method
                // is rethrown instead.
                var lstTableInfo = await SqlServerTableInformation.GetAllAsync(connectionString!, ["Coustomers_group"]);
                if (lstTableInfo?.Any() != true)
                {
                    return null;
                }


                // TafsilLevel must also exist because the batch's UPDATE joins it; without it the
                // method returns null before running any SQL.
                var lstTafsilLevel = await SqlServerTableInformation.GetAllAsync(connectionString!, ["TafsilLevel"]);
                if (lstTafsilLevel?.Any() != true)
                {
                    return null;
                }

                List<WebCusGroup> SerLstTafsilGrp = [];
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("update [Coustomers_group]  set [TafsilLevelGuid]=TafsilLevel.Guid  " +
                        " from [Coustomers_group] inner join  TafsilLevel  on " +
                        "Coustomers_group.tafsillevelid=TafsilLevel.id   where [TafsilLevelGuid] is null" +
                        " Select * From Coustomers_group where Modified>=@Date", con))
                    {
                        cmd.Parameters.AddWithValue("@Date", date);

                        con.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // The token is checked only inside LoadData, so the reader keeps
                            // advancing through every row even after cancellation.
                            while (dr.Read())
                            {
                                // LoadData can return null on cancellation, so the list may hold
                                // null entries; cancellation does not end the loop.
                                SerLstTafsilGrp.Add(LoadData(dr, token));
                            }
                            dr.Close();
                            con.Close();

                            return SerLstTafsilGrp;
                        }
                    }
                }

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
                // A general failure is rethrown, while a missing table gives null; callers
                // that need to can tell them apart.
                throw;
            }
        }


        /// <summary>
        /// بارگذاری داده های دریافتی در بسته بندی
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private static WebCusGroup LoadData(SqlDataReader dr, CancellationToken token)
        {
            // Every non-string column is cast directly, so a DBNull in id, Statuse, TafsilLevelID,
            // MoeinDefaultID, Guid or TafsilLevelGuid throws. The error is logged and rethrown,
            // which ends the whole list read.
            try
            {
                if (token.IsCancellationRequested)
                    return null;

                var grp = new WebCusGroup()
                {
                    Id = (short)dr["id"],
                    Name = dr["name"].ToString(),
                    Status = (bool)dr["Statuse"],
                    Description = dr["description"].ToString(),
                    TafsilLevelId = (short)dr["TafsilLevelID"],
                    MoeinDefaultId = (int)dr["MoeinDefaultID"],
                    Guid = (Guid)dr["Guid"],
                    TafsilGroupGuid = (Guid)dr["TafsilLevelGuid"]
                };
                // Example: the name '#Wholesale' gives Special true, and 'Retail' gives false.
                grp.Special = grp.Name.Contains("#");
                return grp;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// بررسی خاص بودن شخص
        /// داخل گروه یا داخل نام یک حرف # وجود داشته باشد
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        public static bool CheckIsSpecial(WebCus temp, string connectionString)
        {
            // The group's flag comes from the cache, and the group name is queried only on a cache
            // miss. A missing group row leaves the name empty, so false is cached. Any exception,
            // including a null Name or Family, is logged and gives false.
            try
            {
                string group = "";

                bool groupSpec;
                // ContainsKey and TryGetValue are separate calls. Two threads that both miss will
                // both run the query, and TryAdd keeps whichever flag is added first.
                if (Dic_GroupIsSpecial.ContainsKey(temp.IdGroup))
                {
                    Dic_GroupIsSpecial.TryGetValue(temp.IdGroup, out groupSpec);
                }
                else
                {
                    using (SqlConnection con = new SqlConnection(connectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("Select Name From Coustomers_group where id=@id", con))
                        {
                            cmd.Parameters.AddWithValue("@id", temp.IdGroup);
                            con.Open();
                            using (SqlDataReader dr = cmd.ExecuteReader())
                            {
                                if (dr.Read())
                                {
                                    group = dr["Name"].ToString();
                                }
                                dr.Close();
                                con.Close();

                                groupSpec = group.Contains("#");
                                Dic_GroupIsSpecial.TryAdd(temp.IdGroup, groupSpec);

                            }
                        }
                    }
                }

                // Example: a group without '#', Name 'abc' and Family 'x#' returns true because
                // Family contains '#'.
                return groupSpec || temp.Name.Contains("#") || temp.Family.Contains("#");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }
    }
}
