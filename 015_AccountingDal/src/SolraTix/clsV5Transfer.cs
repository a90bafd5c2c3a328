using JallaLio.AssistanceClasses;
using EntityCache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace SolraTix
{
    /// <summary>
    /// The flow that the version-5 readers added beside the first commit's ones share: one step of
    /// the transfer (skip when done, wait for the steps it needs, move, report, release its
    /// waiters) and the read of one version-5 table.
    /// </summary>
    internal static class clsV5Transfer
    {
        /// <summary>
        /// Runs one step. When <paramref name="done"/> is set only the waiter is released;
        /// otherwise it waits for <paramref name="after"/> (when given), runs
        /// <paramref name="move"/>, which returns its result and the count moved, and reports under
        /// the product group or, when <paramref name="productGroup"/> is false, the other group.
        /// Only a successful run makes later runs skip the step (<paramref name="setDone"/>); every
        /// exit releases <paramref name="step"/>'s waiters.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveStepAsync(TransferSqquestAggregator transferwaiter,
            TransferSqquestObject step, bool done, Action<bool> setDone, bool productGroup, string title, string unit,
            Func<Task<(ReturnedSaveFuncInfo Result, int? Count)>> move, Task after = null, string waitText = null)
        {
            Action<string> info = productGroup ? transferwaiter.AddProductInformation : transferwaiter.AddOtherInformation;
            Action<string> error = productGroup ? transferwaiter.AddProductError : transferwaiter.AddOtherError;
            Action<string> success = productGroup ? transferwaiter.AddProductSuccess : transferwaiter.AddOtherSuccess;
            var ret = new ReturnedSaveFuncInfo();
            if (done)
            {
                step.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
                return ret;
            }
            try
            {
                if (after != null)
                {
                    info(waitText);
                    await after;
                }
                using (new JaegerMonitor("SaveOnAccountingV5"))
                {
                    info("شروع عملیات انتقال " + title);
                    var (result, count) = await move();
                    ret.AddReturnedValue(result);
                    if (ret.HasError)
                    {
                        error("خطا در ذخیره سازی " + title + " " + ret.GetErrorMessage());
                        return ret;
                    }
                    success($"پایان عملیات انتقال {title} با انتقال {count ?? 0} {unit}");
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                error("خطا در انتقال " + title + " " + ex.Message);
            }
            finally
            {
                setDone(!ret.HasError);
                step.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }

        /// <summary>
        /// Every row of <paramref name="query"/> through <paramref name="load"/> (a null item is
        /// skipped). Returns null when <paramref name="table"/> is missing or the thread is aborted,
        /// and passes any other error on after logging it.
        /// </summary>
        public static async Task<List<T>> ReadTableAsync<T>(CancellationToken token, string connectionString, string table,
            string query, Func<SqlDataReader, T> load, [CallerMemberName] string caller = "")
        {
            using var monitor = new JaegerMonitor(caller);
            try
            {
                var tables = await SqlServerTableInformation.GetAllAsync(connectionString, new[] { table });
                if (tables?.Any() != true) return null;
                var lst = new List<T>();
                using (var con = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand(query, con))
                {
                    await con.OpenAsync(token);
                    using var dr = await cmd.ExecuteReaderAsync(token);
                    while (await dr.ReadAsync(token))
                    {
                        token.ThrowIfCancellationRequested();
                        var item = load(dr);
                        if (item != null)
                            lst.Add(item);
                    }
                }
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
    }
}
