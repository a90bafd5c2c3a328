/*
 * Moves payment documents from one accounting context into another, and holds SQL helpers for
 * payments saved from the web. TransferAsync waits for the reception transfer to finish and
 * fetches the ids not yet transferred. It runs TransferSingleAsync on them with a bounded number
 * in flight, folds each result into one ReturnedSaveFuncInfo, and starts UpdateOrderUiAsync for
 * progress without awaiting it. Completion is published through transferwaiter.Pardakht so later
 * steps can wait on it. FixPardakhtAsync fills missing user, bank and cash-box ids before a save,
 * while DeleteDetails, IdToGuid and GetDesc work directly on the Pardakht tables.
 */
using System;
using System.Linq;
using System.Threading;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.Assistance;
using EntityCache.Business;
using System.Collections.Generic;
using PacketParser.Filters;
using System.Data.SqlClient;
using System.Data;
using PacketParser.Settings;
using System.Threading.Tasks;
using Serilog;
using System.Windows.Forms;

namespace SolraTix
{
    class ClsPardakht
    {


        public static async Task<ReturnedSaveFuncInfo> TransferAsync(string contextGuid, string contextGuidVersion5, EntityCache.TransferSqquestAggregator transferwaiter, TransferSettings  sett,
            Action<PacketParser.EventArgs.PercenteCompletedEventArgs> percentCompleted, short paralellTasks = 10)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // When sett.Pardakht is already true the step is skipped and reported as
                // succeeded. The finally block still runs on this and every other return, so the
                // Pardakht task status is always completed and waiters are not left hanging.
                if (sett.Pardakht)
                {
                    transferwaiter.Pardakht.TaskStatus.TrySetResult(!res.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(res);
                    return res;
                }
                // The status message is posted, then the reception task is awaited, so payment
                // transfer never starts before reception transfer has completed.
                transferwaiter.AddAccountInformation("در انتظار تکمیل انتقال برگه های دریافت...");

                //حواله ها باید به عنوان صیاد(سند پرداخت) انتقال بیایند
                await transferwaiter.Reception.TaskStatus.Task;

                transferwaiter.AddAccountInformation("شروع عملیات انتقال اسناد پرداخت");
                var guidList =await EntityCache.Business.PardakhtBusiness.GetNotTransferedAsync(contextGuidVersion5);
                // A null or empty list returns at once with no error, which the finally block
                // records as success.
                if (guidList?.Any() != true)
                {
                    return res;
                }

                // Each submission cancels the previous token and makes a new one. A progress
                // update still waiting on the UI semaphore is then dropped once a newer one
                // exists, so only the latest progress is shown.
                CancellationTokenSource invokeToken = new CancellationTokenSource();

                int current = 0;
                var taskList = new List<Task<ReturnedSaveFuncInfoWithValue<PardakhtBusiness>>>();
                foreach (var PardakhtGuid in guidList)
                {
                    // current counts submitted documents, not finished ones, so reported progress
                    // runs ahead of actual completions.
                    current++;
                    {
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource();
                        var invokeTkn=invokeToken.Token;
                        taskList.Add(TransferSingleAsync(contextGuid,contextGuidVersion5, PardakhtGuid));
                        // Keeps at most paralellTasks transfers in flight. With the default 10 and
                        // 25 ids, the first nine are only queued; from the tenth on, each new one
                        // waits for any one to finish, and the last nine are drained below. A
                        // value of 0 or 1 makes the transfers run one by one.
                        if (taskList.Count >= paralellTasks)
                        { 
                            var completedTask = await Task.WhenAny(taskList);
                            taskList.Remove(completedTask);
                            var result = await completedTask;
                            res.AddReturnedValue(result);
                            // The progress update is not awaited, so a slow handler does not hold
                            // back transfers; its exceptions are caught and logged inside
                            // UpdateOrderUiAsync.
                            if (percentCompleted != null)
                                UpdateOrderUiAsync(percentCompleted, result.value, current, guidList.Count, invokeTkn);
                        }
                    }
                }
                // Drains the transfers still running after the last submission; current now equals
                // the total, so each report here shows the full count.
                while (taskList?.Any() == true)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource();
                    var invokeTkn = invokeToken.Token;
                    var completedTask = await Task.WhenAny(taskList);
                    taskList.Remove(completedTask);
                    var result = await completedTask;
                    res.AddReturnedValue(result);
                    if (percentCompleted != null)
                        UpdateOrderUiAsync(percentCompleted, result.value, current, guidList.Count, invokeTkn);
                }
                // The success count is the number of ids fetched, including documents
                // TransferSingleAsync skipped as already transferred or empty.
                if (res.HasError)
                {
                    transferwaiter.AddOtherError("خطا در انتقال اسناد پرداخت " + res.ErrorMessage);
                }
                else
                {
                    transferwaiter.AddAccountSuccess("پایان عملیات انتقال اسناد پرداخت" + string.Format(" با انتقال {0} سند", guidList?.Count ?? 0));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
                transferwaiter.AddAccountError("خطا در انتقال لیست اسناد پرداخت " + ex.Message);
            }
            finally
            {
                // sett.Pardakht becomes true only when the whole run had no error, which makes the
                // next run skip this step; after any failure it is set to false so the step runs
                // again.
                sett.Pardakht = !res.HasError;
                transferwaiter.Pardakht.TaskStatus.TrySetResult(!res.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(res);
            }
            return res;
        }

        /// <summary>
        /// Shared by all calls: UpdateOrderUiAsync takes one semaphore from it, keyed by the
        /// payment document type, so progress callbacks run one at a time.
        /// </summary>
        private static BaseLocks _uiUpdateLock = new BaseLocks(60);

        /// <summary>
        /// Reports one finished document through percentCompleted after the semaphore is held. It
        /// does so only if no newer submission has cancelled the token and the document is not
        /// null, since skipped documents carry no value. The message joins the document display
        /// name, its Id2, the party's full name and the sum with group separators and no decimals.
        /// Failures are logged and swallowed, and the semaphore is always released.
        /// </summary>
        private static async Task UpdateOrderUiAsync(Action<PacketParser.EventArgs.PercenteCompletedEventArgs> percentCompleted, PardakhtBusiness pardakht, int current, int ordersCount, CancellationToken token)
        {
            var semaphore = await _uiUpdateLock.GetSemaphoreAsync(Document.Pardakht.ToString());
            await semaphore.WaitAsync();
            try
            {
                if (token.IsCancellationRequested)
                { return; }
                if (pardakht is null)
                {
                    return;
                }
                int id2 = await pardakht.GetId2Async(token);
                decimal sum=pardakht.Sum;
                string FullName = await pardakht.GetFullNameAsync(EnSystem.Accounting);
                var message=string.Format("{0} شماره ({1}) {2} جمع: {3:N0}", PacketParser.Utilities.GetDisplay(Document.Pardakht), id2, FullName, sum);
                percentCompleted(new PacketParser.EventArgs.PercenteCompletedEventArgs
                    (ordersCount, current,
                message, default));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Transfers one payment document and returns it as value so the caller can report
        /// progress. Missing documents, ones already transferred (TransferDate set) and ones with
        /// no bank, cash, check-M or check-SH rows return an empty result with no error and no
        /// value.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfoWithValue<PardakhtBusiness>> TransferSingleAsync(string contextGuid,
            string contextGuidVersion5, Guid PardakhtGuid)
        {
            ReturnedSaveFuncInfoWithValue<PardakhtBusiness> ret = new ReturnedSaveFuncInfoWithValue<PardakhtBusiness>();
            try
            {
                var Pardakht =await PardakhtBusiness.GetAsync(contextGuidVersion5, PardakhtGuid);
                if ((Pardakht is null) || (Pardakht.TransferDate.HasValue))
                {
                    return ret;
                }
                if ((Pardakht.BankCount == 0) && (Pardakht.NaghdCount == 0) && (Pardakht.CheckMCount == 0) && (Pardakht.EnteghalCount == 0) && !(Pardakht.CheckSh?.Any() == true))
                {
                    return ret;
                }

                ret.value = Pardakht;

                // The sanad number is read from the source document and passed to SaveAsync on the
                // mapped copy, which the mapper builds as a new PardakhtBusiness bound to
                // contextGuid.
                int oldSanadNo = await Pardakht.GetSanadNumberAsync(default);
                var tr = await EntityCache.Mapping.BusinessMappers.PardakhtMapper.Instance.MapAsync(contextGuid, Pardakht, new PardakhtBusiness(contextGuid));
                ret.AddReturnedValue(await tr.SaveAsync(EnSystem.Accounting, oldSanadNo));
                var filter = new OperationTransfer
                {
                    ObjectGuid = Pardakht.Guid,
                    ObjectType = Document.Pardakht,
                    TransferDate = DateTime.Now
                };
                var ordId2 = await Pardakht.GetId2Async();
                // On a save error the transfer date is not written, so the TransferDate check
                // above will not skip this document on a later run.
                if (ret.HasError)
                { return ret; }
                // The transfer date is stamped in the source context (contextGuidVersion5), which
                // is the one the TransferDate check above reads.
                ret.AddReturnedValue(await EntityCache.Business.PardakhtBusiness.UpdateTransferDateAsync(contextGuidVersion5, filter));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Fills missing ids on a web payment in place before it is saved. The returned result only
        /// carries an exception if a lookup fails, and the object may be partly updated by then.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixPardakhtAsync(string contextGuid, WebPardakht pardakht, ClientHub.Buffer buffer,string connectionString)
        {
            ReturnedSaveFuncInfo back = new ReturnedSaveFuncInfo();
            try
            {
                // With no user id and no user guid the id is set to 1000. With a guid it is looked
                // up, falling back to 0 when no user is found; the last check below then retries
                // through clsUserACC.
                if (pardakht.IdUser <= 0 && pardakht.UserGuid == Guid.Empty)
                {
                    pardakht.IdUser = 1000;
                }
                else if (pardakht.IdUser <= 0 && pardakht.UserGuid != Guid.Empty)
                {
                    pardakht.IdUser =(await UserAccHelper.GetAsync(connectionString, pardakht.UserGuid))?.Id??0;
                }
                if (pardakht?.Bank?.Count > 0)
                {
                    foreach (var itm in pardakht.Bank)
                    {
                        // Only rows with BankId 0 or less are resolved, from the row's TafsilGuid
                        // through HesabTreeHelper.HId cast to short; a null HId gives 0.
                        if (itm.BankId <= 0)
                        {
                            itm.BankId = (short)(new HesabTreeHelper(itm.TafsilGuid, connectionString)?.HId ?? 0);
                        }
                    }
                }
                if (pardakht?.Naghd?.Count > 0)
                {
                    foreach (var itm in pardakht.Naghd)
                    {
                        // Same resolution for cash rows, filling IdSandogh from the row's
                        // TafsilGuid when it is 0 or less.
                        if (itm.IdSandogh <= 0)
                        {
                            itm.IdSandogh = new HesabTreeHelper(itm.TafsilGuid, connectionString)?.HId ?? 0;
                        }
                    }
                }
                if (pardakht?.CheckSh?.Count > 0)
                {
                    foreach (var itm in pardakht.CheckSh)
                    {
                        if (itm.Idbank <= 0)
                        {
                            // Check rows resolve their bank from BankTafsilGuid, not TafsilGuid.
                            itm.Idbank = new HesabTreeHelper(itm.BankTafsilGuid, connectionString)?.HId ?? 0;
                        }
                    }
                }
                // Runs after the lookups above, so it only fires when the UserAccHelper lookup
                // left the id at 0 or less.
                if (pardakht.IdUser <= 0)
                {
                    pardakht.IdUser = await clsUserACC.GetIdAsync(contextGuid, pardakht.UserGuid);
                }
            }
            catch (Exception ex)
            {
                back.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            return back; 
        }




        /// <summary>
        /// Removes a payment's cash, bank, check-M and check-SH rows, all keyed by its DeliveryId,
        /// inside the caller's transaction so they roll back with it. One command is reused, with
        /// parameters cleared and the type switched to Text for the two inline deletes. Errors are
        /// logged and rethrown.
        /// </summary>
        public static void DeleteDetails(WebPardakht pardakh, SqlTransaction tr)
        {
            using (new JaegerMonitor("DeleteDetails"))
            {
                try
                {
                    using (var cmdd = new SqlCommand("sp_PardakhtNaghd_DeleteRowBySanadID", tr.Connection, tr))
                    {
                        cmdd.CommandType = CommandType.StoredProcedure;
                        cmdd.Parameters.AddWithValue("@ID", pardakh.DeliveryId);
                        cmdd.ExecuteNonQuery();

                        cmdd.CommandText = "sp_PardakhtBank_DeleteRows";
                        cmdd.Parameters.Clear();
                        cmdd.Parameters.AddWithValue("PardakhtID", pardakh.DeliveryId);
                        cmdd.ExecuteNonQuery();


                        cmdd.CommandText = "Delete from PardakhtCheckM where IDSanad=@ID";
                        cmdd.Parameters.Clear();
                        cmdd.CommandType = System.Data.CommandType.Text;
                        cmdd.Parameters.AddWithValue("@ID", pardakh.DeliveryId);
                        cmdd.ExecuteNonQuery();

                        // Only check-SH rows with Statuse 101 are deleted; rows in any other
                        // status are kept.
                        cmdd.CommandText = "Delete from PardakhtCheckSH where IDSanad=@ID and Statuse=101";
                        cmdd.Parameters.Clear();
                        cmdd.CommandType = CommandType.Text;
                        cmdd.Parameters.AddWithValue("@ID", pardakh.DeliveryId);
                        cmdd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }

        }
        /// <summary>
        /// Looks up the guid of a Pardakht row by its integer id on a new connection. No row, a
        /// NULL Guid column and any exception all return Guid.Empty, so callers cannot tell these
        /// cases apart.
        /// </summary>
        public static Guid IdToGuid(int itemPardakhtId, string connectionString)
        {
            try
	        {
                using (var sqlcnn = new SqlConnection(connectionString))
                {
                    using (var cmd = new SqlCommand("Select Guid from Pardakht where Id=@Id", sqlcnn))
                    {
                        cmd.Parameters.AddWithValue("Id", itemPardakhtId);
                        sqlcnn.Open();
                        using (SqlDataReader drw = cmd.ExecuteReader())
                        {
                            if (drw.Read())
                            {
                                if (drw["Guid"] != DBNull.Value)
                                {
                                    return (Guid)drw["Guid"];
                                }
                            }
                            sqlcnn.Close();
                            return Guid.Empty;
                        }
                    }
                }
            }
	        catch (Exception ex)
	        {
                Log.Error(ex, "");
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Builds a one-line description of the party name, Id2 and sum, with the sum as currency
        /// without decimals in the current culture; any error returns an empty string.
        /// </summary>
        public static string GetDesc(WebPardakht item, string connectionString)
        {
            try
            {
                var Tafsil = new HesabTreeHelper(item.TafsilGuid, connectionString);
                return "طرف حساب: " + (Tafsil?.Name ?? " ") + " شماره :" + (item?.Id2.ToString() ?? " ") + " به مبلغ: " + (item?.Sum.ToString("C0") ?? " ");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return "";
            }
        }
    }
}
