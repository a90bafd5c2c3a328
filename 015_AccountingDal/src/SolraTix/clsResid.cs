/*
 * Moves customer receipt rows from the source database's Resid table into the business layer
 * during a transfer run. SaveOnAccountingV5 waits for the product and Tafsil stages of the shared
 * TransferSqquestAggregator and reads rows with list_Server_ResidsAsync, which builds each
 * WebResid through LoadDataAsync. It then maps the rows with ResidMapper and saves them with
 * ResidBusiness.SaveRangeAsync. The sett.Resid flag lets a later run skip work that is already
 * done, and the aggregator's Resid task releases the stages that wait on receipts.
 */
using JallaLio.AssistanceClasses;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using EntityCache.Mapping.BusinessMappers.Accounting;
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
    public class clsResid
    {
        /// <summary>
        /// Ordinary exceptions are not thrown from here: they are recorded in the returned result
        /// and reported on the aggregator. The finally block always sets the Resid task and adds
        /// the result to ReturnedResult.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // When receipts were already transferred, the stage completes at once with
                // success. The finally block still runs after this return, and its TrySetResult
                // call has no further effect.
                if (sett.Resid)
                {
                    transferwaiter.Resid.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }

                transferwaiter.AddAccountInformation("درحال انتظار رسیدهای مشتری برای کالاها و حساب های تفصیلی");
                // Receipts depend on products and Tafsil accounts, so this waits for both stages.
                // If either task faults or is canceled, the await throws into the catch below.
                await Task.WhenAll(transferwaiter.Product.TaskStatus.Task, transferwaiter.Tafsil.TaskStatus.Task);
                using (var monitor = new JaegerMonitor())
                {
                    transferwaiter.AddOtherInformation("شروع عملیات انتقال رسیدهای مشتری");

                    var lstResid = await list_Server_ResidsAsync(contextGuid);
                    var decBusiness = await ResidMapper.Instance.MapListAsync(contextGuid, lstResid);

                    ret.AddReturnedValue(await ResidBusiness.SaveRangeAsync(decBusiness));
                    // On a save error the method returns early. The finally block then records the
                    // failure, leaves sett.Resid false and completes the Resid task with false.
                    if (ret.HasError)
                    {
                        transferwaiter.AddOtherError($"خطا در ذخیره سازی رسیدهای مشتری {ret.GetErrorMessage()}");
                        return ret;
                    }

                    transferwaiter.AddOtherSuccess($"پایان انتقال رسیدهای مشتری با انتقال {decBusiness.Count} رسید");
                }
            }
            catch (Exception ex)
            {
                // The exception is kept in the result instead of being rethrown, so the caller
                // sees it only through the result and the aggregator messages.
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                transferwaiter.AddOtherError($"خطا در انتقال رسیدهای مشتری {ex.Message}");
            }
            finally
            {
                // A successful run sets the flag, so the check at the top skips the next run. Any
                // error clears the flag, so the next run does the work again.
                sett.Resid = (!ret.HasError);
                transferwaiter.Resid.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }

            return ret;
        }

        /// <summary>
        /// Returns null when the Resid table is missing or on a thread abort, and logs and rethrows
        /// any other error. Callers must handle both results.
        /// </summary>
        public static async Task<List<WebResid>> list_Server_ResidsAsync(string contextGuid, CancellationToken token = default)
        {
            try
            {
                // Checks that a table named Resid exists; a null or empty answer makes the method
                // return null before any query runs.
                var lstSqlTableObjects = await SqlServerTableInformation.GetAllAsync(contextGuid.GetSqlConnectionString(), ["Resid"]);
                if (!(lstSqlTableObjects?.Any() == true))
                {

                    return null;
                }

                // The status report entries are loaded once here, and LoadDataAsync uses them to
                // turn each row's ST code into a StatusId.
                var lstSanadStatus = await SanadStatusReportBusiness.GetAllAsync(contextGuid, Document.Opening, null, token);
                var lst = new List<WebResid>();

                var sqlCon = new SqlConnection(contextGuid.GetSqlConnectionString());

                // All columns are read. LoadDataAsync picks them by name, so a missing column
                // throws inside LoadDataAsync, where the error is logged and the row comes back
                // partly filled.
                var sqlCom = new SqlCommand("Select * From [Resid]", sqlCon);
                sqlCon.Open();

                var dr = sqlCom.ExecuteReader();

                while (dr.Read())
                {
                    // Cancellation ends the loop and returns the rows read so far instead of
                    // throwing.
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }

                    // Rows are built one at a time while the reader stays open, and each row with
                    // a ProductGuid waits on one product lookup.
                    lst.Add(await LoadDataAsync(contextGuid, lstSanadStatus, dr));
                }

                dr.Close();
                sqlCon.Close();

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
                throw;
            }
        }

        /// <summary>
        /// Builds one WebResid from the reader's current row. Any exception is logged and
        /// swallowed, and the object is returned with whatever was set before the failure, so one
        /// bad row does not stop the list.
        /// </summary>
        private static async Task<WebResid> LoadDataAsync(string contextGuid, IEnumerable<SanadStatusReportBusiness> statusReport, SqlDataReader dr)
        {
            var res = new WebResid(); ;
            try
            {
                // A new Guid is made on each read, so reading the same source row twice gives two
                // different receipts.
                res.Guid = Guid.NewGuid();
                res.Status = true;
                if (dr["Description"] != DBNull.Value)
                {


                    res.Description = dr["Description"].ToString();

                    // Bayane is added on a new line only when Description is not null. A numeric
                    // value is formatted with N0, which adds group separators and shows no
                    // decimals.
                    if (dr["Bayane"] != DBNull.Value)
                    {
                        res.Description += string.Format("\r\n {0:N0}", dr["Bayane"]);
                    }
                }
                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    res.TafsilGuid = (Guid)dr["TafsilGuid"];
                }

                // An empty Guid from the source is stored as null, so only real Tafsil links are
                // kept.
                if (res.TafsilGuid == Guid.Empty)
                {
                    res.TafsilGuid = null;
                }
                if (dr["DateM"] != DBNull.Value)
                {
                    res.DateM = (DateTime)dr["DateM"];
                }

                res.Modified = DateTime.Now;
                if (dr["Price"] != DBNull.Value)
                {
                    res.Price = (decimal)dr["Price"];
                }

                if (dr["ID2"] != DBNull.Value)
                {
                    res.ID2 = Utilities.ParseToLong(dr["ID2"].ToString());
                }

                if (dr["ProductGuid"] != DBNull.Value)
                {
                    res.PrdGuid = (Guid)dr["ProductGuid"];
                }
                if (dr["d2"] != DBNull.Value)
                {
                    res.Date2 = (DateTime)dr["d2"];
                }

                if (dr["d1"] != DBNull.Value)
                {
                    res.Date1 = (DateTime)dr["d1"];
                }

                if (dr["QT"] != DBNull.Value)
                {
                    res.Qt = Utilities.ParseToDecimal(dr["QT"].ToString());
                }

                if (dr["Problems"] != DBNull.Value)
                {
                    res.Problems = dr["Problems"].ToString();
                }

                if (dr["Darkhast"] != DBNull.Value)
                {
                    res.Darkhast = dr["Darkhast"].ToString();
                }

                if (dr["Mandeh"] != DBNull.Value)
                {
                    res.Mandeh = Utilities.ParseToDecimal(dr["Mandeh"].ToString());
                }

                // Without a product the unit is null. If the product lookup finds nothing, the
                // unit becomes Guid.Empty instead of null.
                if (res.PrdGuid == null)
                {
                    res.GuidVahed = null;
                }
                else
                {
                    var product = await ProductBusiness.GetAsync(contextGuid, res.PrdGuid.Value);
                    res.GuidVahed = product?.GuidVahed ?? Guid.Empty;
                }

                if (dr["PRDColor"] != DBNull.Value)
                {
                    res.PrdColor = dr["PRDColor"].ToString();
                }

                if (dr["PRDModel"] != DBNull.Value)
                {
                    res.PrdModel = dr["PRDModel"].ToString();
                }

                if (dr["PRDSerial"] != DBNull.Value)
                {
                    res.PrdSerial = dr["PRDSerial"].ToString();
                }

                if (dr["ST"] != DBNull.Value)
                {
                    // The cast needs ST to be a smallint; any other type throws and is caught
                    // below. Codes 1, 2 and 3 pick a status report entry by exact Name. Any other
                    // code, a null list or a missing name leaves StatusId unset.
                    var status = (short)dr["ST"];
                    if (status == 1)
                    {
                        var report = statusReport?.FirstOrDefault(q => q.Name == "در جریان");
                        if (report is not null)
                        {
                            res.StatusId = (short)report.Id;
                        }
                    }

                    if (status == 2)
                    {
                        var report = statusReport?.FirstOrDefault(q => q.Name == "تکمیل");
                        if (report is not null)
                        {
                            res.StatusId = (short)report.Id;
                        }
                    }

                    if (status == 3)
                    {
                        var report = statusReport?.FirstOrDefault(q => q.Name == "باطل شده");
                        if (report is not null)
                        {
                            res.StatusId = (short)report.Id;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return res;
        }
    }
}
