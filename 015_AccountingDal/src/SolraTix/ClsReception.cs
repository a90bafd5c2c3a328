/*
 * Moves reception (receipt) documents into accounting in two ways, and saves receptions that
 * arrive from the web into the SQL database. TransferAsync lists the receptions not yet
 * transferred and runs TransferSingleAsync on several at once, with a bounded number in flight.
 * Each finished document produces a progress report through UpdateOrderUiAsync, and these reports
 * are serialized by a shared lock. The public SaveAsync first calls FixReceptionAsync, which fills
 * in user and account ids in place. It then runs the transactional SaveAsync, which writes the
 * header and the detail rows and then calls SaveSanad and LinkReceptionToOrder, all in one
 * transaction that is committed or rolled back. Database writes from the public SaveAsync are
 * gated by the shared Locks.DbSemaphore.
 */
using BackUpDLL.Assistance;
using EntityCache;
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SolraTix
{
    public class ClsReception
    {
        /// <summary>
        /// Shared by every UpdateOrderUiAsync call. It hands out a semaphore by key, and each
        /// progress report is run while that semaphore is held.
        /// </summary>
        private static BaseLocks _uiUpdateLock = new BaseLocks(60);

        /// <summary>
        /// Returns the combined result of every single transfer. On each exit, including the early
        /// ones and the exception path, the finally block stores success in sett.Reception,
        /// completes transferwaiter.Reception.TaskStatus and adds the result to
        /// transferwaiter.ReturnedResult, so anything awaiting that task is released even when the
        /// transfer fails.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> TransferAsync(string contextGuid, string contextGuidVersion5, TransferSqquestAggregator transferwaiter, PacketParser.Settings.Accounting.TransferSettings sett, Action<PacketParser.EventArgs.PercenteCompletedEventArgs> percentCompleted, short paralellTasks = 10)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // When sett.Reception is already true, the step is reported as finished without
                // loading any document.
                if (sett.Reception)
                {
                    transferwaiter.Reception.TaskStatus.TrySetResult(!res.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(res);
                    return res;
                }

                transferwaiter.AddAccountInformation("شروع عملیات انتقال اسناد دریافت");

                List<Guid> guidList = await ReceptionBusiness.GetNotTransferedAsync(contextGuidVersion5);
                // An empty or null list returns an error-free result. The finally block still
                // marks the step as done.
                if (guidList == null || !guidList.Any())
                    return res;

                // Each new progress report cancels the token of the previous one. A queued report
                // that only gets the lock after a newer report was scheduled sees its token
                // cancelled and is dropped.
                CancellationTokenSource invokeToken = new CancellationTokenSource();
                int current = 0;
                var taskList = new List<Task<ReturnedSaveFuncInfoWithValue<ReceptionBusiness>>>();

                // When no progress callback is supplied an empty one is used, so the progress
                // updates below have one to call; every document is still transferred.
                if (percentCompleted == null)
                    percentCompleted = _ => { };

                foreach (var currentGuid in guidList)
                {
                    // Counts documents queued, not documents finished. With 25 documents and a
                    // window of 10, the first report is made when the tenth is queued, with
                    // current equal to 10.
                    current++;

                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource();
                    var invokeTkn = invokeToken.Token;

                    // The transfer starts at once; taskList holds only the transfers still in
                    // flight.
                    taskList.Add(TransferSingleAsync(contextGuid, contextGuidVersion5, currentGuid));
                    // This is a sliding window: once paralellTasks transfers are in flight, the
                    // loop waits for any one of them to finish before queuing the next. With the
                    // default of 10, the eleventh document starts only after one of the first ten
                    // completes. A value of zero or less makes the condition true every time, so
                    // documents run one at a time.
                    if (taskList.Count >= paralellTasks)
                    {
                        var t = await Task.WhenAny(taskList);
                        taskList.Remove(t);
                        // The task has already completed, so this only unwraps its result.
                        // TransferSingleAsync catches its own exceptions, so failures arrive here
                        // as errors inside the result rather than as thrown exceptions.
                        var x = await t;
                        res.AddReturnedValue(x);
                        // Not awaited, so a slow progress callback does not hold up the transfers.
                        _ = UpdateOrderUiAsync(percentCompleted, x.value, current, guidList.Count, invokeTkn);
                    }

                }

                // Drains the transfers left in the window after every document has been queued.
                // Here current already equals the full count.
                while (taskList.Any())
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource();
                    var invokeTkn = invokeToken.Token;
                    var t = await Task.WhenAny(taskList);
                    taskList.Remove(t);
                    var x = await t;
                    res.AddReturnedValue(x);
                    _ = UpdateOrderUiAsync(percentCompleted, x.value, current, guidList.Count, invokeTkn);
                }

                // The success message reports the number of guids fetched, and that number
                // includes documents TransferSingleAsync skipped.
                if (res.HasError)
                    transferwaiter.AddOtherError("خطا در انتقال اسناد دریافت " + res.ErrorMessage);
                else
                    transferwaiter.AddAccountSuccess(string.Format("پایان عملیات انتقال اسناد دریافت با انتقال {0} سند", guidList?.Count ?? 0));
                return res;
            }
            catch (Exception exc)
            {
                // Errors thrown outside the single transfers, such as while fetching the list, end
                // up here. They still reach transferwaiter through the finally block.
                Log.Error(exc, "");
                res.AddReturnedValue(exc);
                transferwaiter.AddAccountError("خطا در انتقال لیست اسناد پرداخت " + exc.Message);
            }
            finally
            {
                sett.Reception = !res.HasError;
                transferwaiter.Reception.TaskStatus.TrySetResult(!res.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(res);
            }
            return res;
        }

        /// <summary>
        /// Builds one progress line for a finished reception and passes it, with the total and the
        /// current count, to percentCompleted. For a reception with Id2 12 and Sum 1500000, the
        /// line carries 12 and the sum formatted with N0, for example 1,500,000 in a culture that
        /// uses commas.
        /// </summary>
        private static async Task UpdateOrderUiAsync(Action<PacketParser.EventArgs.PercenteCompletedEventArgs> percentCompleted, ReceptionBusiness rec, int current, int ordersCount, CancellationToken token)
        {
            // The semaphore is fetched under the name of Document.Payment, and every reception
            // report uses that same key.
            var semaphore = await _uiUpdateLock.GetSemaphoreAsync(PacketParser.Entities.Document.Payment.ToString());
            await semaphore.WaitAsync();
            try
            {
                // Checked only after the lock is acquired, so a report made stale while waiting is
                // dropped.
                if (token.IsCancellationRequested)
                    return;
                // A null rec means TransferSingleAsync skipped or failed to load the document, so
                // nothing is reported.
                if (rec == null)
                    return;
                int Id2 = await rec.GetId2Async(default);
                decimal sum = rec.Sum;
                string tafsilName = await rec.GetFullNameAsync(EnSystem.Accounting);
                string uiupdate = string.Format("{0} شماره ({1}) {2} جمع: {3:N0}", Document.Reception.GetDisplay(), Id2, tafsilName, sum);
                percentCompleted.Invoke(new PacketParser.EventArgs.PercenteCompletedEventArgs(ordersCount, current, uiupdate, default));
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
            finally
            {
                // The early returns are inside the try, so the semaphore is released on those
                // paths too.
                semaphore.Release();
            }
        }

        /// <summary>
        /// Transfers one reception and returns it in value only when it was actually attempted. A
        /// document is skipped if it is missing, already has a TransferDate, or has no bank, cash,
        /// check or transfer lines.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfoWithValue<ReceptionBusiness>> TransferSingleAsync(string contextGuid, string contextGuidVersion5, Guid receptionGuid)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<ReceptionBusiness>();
            try
            {
                var rec = await ReceptionBusiness.GetAsync(contextGuidVersion5, receptionGuid, EnSystem.Accounting);

                if (rec == null || rec.TransferDate.HasValue)
                    return ret;

                if (rec.CountBank == 0 && rec.CountNaghd == 0 && rec.ListCheck?.Any() != true && rec.CountEnteghal == 0)
                    return ret;

                ret.value = rec;

                // The old document number is read from the source before mapping and is passed to
                // the save, which receives it as oldSanadNo.
                var oldSanadNo = await rec.GetSanadNumberAsync(default);
                // Maps the source reception onto a new ReceptionBusiness built for contextGuid,
                // the accounting target.
                var accTrans = await ReceptionMapper.Instance.MapAsync(contextGuid, rec, new ReceptionBusiness(contextGuid));
                ret.AddReturnedValue(await accTrans.SaveAsync(EnSystem.Accounting, oldSanadNo));
                var od = new OperationTransfer
                {
                    ObjectGuid = rec.Guid,
                    ObjectType = Document.Reception,
                    TransferDate = DateTime.Now
                };

                // The transfer date is written only after a successful save. A failed document
                // therefore stays in the not-transferred list and is picked up again on the next
                // run.
                if (ret.HasError)
                    return ret;

                ret.AddReturnedValue(await ReceptionBusiness.UpdateTransferDateAsync(contextGuidVersion5, od));
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
            }
            return ret;
        }

        /// <summary>
        /// Runs FixReceptionAsync and validation first. It then takes Locks.DbSemaphore, opens a
        /// connection, begins a transaction, runs the inner save and commits only if no error was
        /// returned. On an exception, the reception's delivery fields are set to a failure with the
        /// exception message, and the exception is rethrown after the rollback and close in the
        /// outer finally block.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(string contextGuid, PacketParser.Entities.WebReception reception, ClientHub.Buffer buffer, string connectionString)
        {
            using (var monitorLog1 = new JaegerMonitor("SaveAsync"))
            {
                SqlTransaction tr = null;
                SqlConnection cn = null;
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var hesab = await FixReceptionAsync(contextGuid, reception, buffer, connectionString);
                    // Validation runs after FixReceptionAsync because that method fills in IdUser
                    // and the bank and cash ids that the check may inspect.
                    ret.AddReturnedValue(reception.CheckValidation());
                    if (ret.HasError)
                        return ret;

                    try
                    {
                        // The semaphore is taken before the connection is opened, so waiting
                        // callers do not hold open connections.
                        await Locks.DbSemaphore.WaitAsync();
                        cn = new SqlConnection(connectionString);
                        await cn.OpenAsync();
                        tr = cn.BeginTransaction();

                        ret.AddReturnedValue(await SaveAsync(reception, tr, hesab.Item1, hesab.Item2));
                        // Returning here skips Commit; the outer finally then rolls the
                        // transaction back because ret has an error.
                        if (ret.HasError)
                            return ret;
                        tr.Commit();
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                }
                catch (Exception exc)
                {
                    ret.AddReturnedValue(exc);
                    reception.DeliveryId = 0;
                    reception.DeliveryStatus = false;
                    reception.DeliveryMessage = exc.Message;
                    reception.DeliveryShortMessage = exc.Message;
                    reception.DeliveryDate = DateTime.Now;
                    WebErrorLog.ErrorLogInstance.StartLog(exc, reception.ToString(false));
                    throw;
                }
                finally
                {
                    // Rollback is attempted only on error, because a successful path has already
                    // committed.
                    if (ret.HasError)
                        ret.AddReturnedValue(tr?.RollBackTran());

                    ret.AddReturnedValue(cn?.CloseConnection());
                }
                return ret;
            }
        }

        /// <summary>
        /// Fills in missing values on the reception in place and returns the party's account type
        /// and id. IdUser falls back to 1000 when there is no user and no user guid. Otherwise it
        /// is looked up by guid, first through UserAccHelper and then through clsUserACC when the
        /// first lookup yields 0 or less.
        /// </summary>
        public static async Task<Tuple<short, int>> FixReceptionAsync(string contextGuid, PacketParser.Entities.WebReception reception, ClientHub.Buffer buffer, string connectionString)
        {
            try
            {
                reception.Description = reception.Description ?? "";
                if (reception.IdUser <= 0 && reception.UserGuid == Guid.Empty)
                    reception.IdUser = 1000;
                if (reception.IdUser <= 0 && reception.UserGuid != Guid.Empty)
                    reception.IdUser = (await UserAccHelper.GetAsync(connectionString, reception.UserGuid))?.Id ?? 0;

                if (reception.IdUser <= 0)
                    reception.IdUser = await clsUserACC.GetIdAsync(contextGuid, reception.UserGuid);


                // Bank and cash lines without an id get the HId of the tree node found from their
                // TafsilGuid.
                if (reception.ListBank?.Count > 0)
                {
                    foreach (var item in reception.ListBank)
                    {
                        if (item.IdBank <= 0)
                            item.IdBank = new HesabTreeHelper(item.TafsilGuid, connectionString)?.HId ?? 0;
                    }
                }
                if (reception.ListNaghd?.Count > 0)
                {
                    foreach (var item in reception.ListNaghd)
                    {
                        if (item.IdSandogh <= 0)
                            item.IdSandogh = new HesabTreeHelper(item.TafsilGuid, connectionString)?.HId ?? 0;
                    }
                }

                HesabTreeHelper hesab = null;
                // A positive TafsilId takes precedence over TafsilGuid when locating the party.
                if (reception.TafsilId > 0)
                    hesab = new HesabTreeHelper(reception.TafsilId, connectionString);
                else
                    hesab = new HesabTreeHelper(reception.TafsilGuid, connectionString);

                var hType = (short)hesab.HType;
                var hId = hesab.HId;
                var check = reception.CheckValidation();
                // A validation failure is written to the delivery fields, but the tuple is still
                // returned; the caller runs its own validation check before saving.
                if (check.HasError)
                {
                    reception.DeliveryId = 0;
                    reception.DeliveryShortMessage = check.GetErrorMessage();
                    reception.DeliveryMessage = check.GetErrorMessage();
                    reception.DeliveryDate = DateTime.Now;
                    reception.DeliveryStatus = false;
                }
                return new Tuple<short, int>(hType, hId);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                // On any exception the method returns null instead of a tuple.
                return null;
            }
        }

        /// <summary>
        /// Writes one reception inside the caller's transaction. If a row with the same Guid
        /// already exists, that row's Id is reported as delivered and nothing is written, so a
        /// repeated send does not create a duplicate.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(PacketParser.Entities.WebReception reception, SqlTransaction tr, short HType, int HId, short tryCount = 10)
        {
            var ret = new ReturnedSaveFuncInfo();
            var headerSaved = false;
            try
            {
                using (var cm = new SqlCommand("", tr.Connection, tr))
                {
                    cm.CommandText = "Select Id from Reception where Guid=@Guid";
                    cm.CommandType = CommandType.Text;
                    cm.Parameters.Clear();
                    cm.Parameters.AddWithValue("@Guid", reception.Guid);
                    using (var dr = cm.ExecuteReader())
                    {
                        // A null Id is treated as no existing row.
                        if (dr.Read() && dr[0] != DBNull.Value)
                        {
                            reception.DeliveryId = (int)dr[0];
                            reception.DeliveryStatus = true;
                            reception.DeliveryMessage = "دریافتی با این GUID  در سیستم حسابداری موجود است";
                            reception.DeliveryShortMessage = "دریافتی با این GUID  در سیستم حسابداری موجود است";
                            reception.DeliveryDate = DateTime.Now;
                            dr.Close();
                            return ret;
                        }
                        dr.Close();
                        // Deletes detail rows for the current DeliveryId before the header is
                        // saved.
                        DeleteDetails(reception, tr);

                        cm.CommandType = CommandType.StoredProcedure;
                        cm.Parameters.Clear();
                        cm.CommandText = "sp_Reception_WebSave";
                        cm.Parameters.AddWithValue("@ID2", reception.Id2);
                        cm.Parameters.AddWithValue("@SanadST", reception.SanadSt);
                        cm.Parameters.AddWithValue("@SanadNO", reception.SanadNumber);
                        cm.Parameters.AddWithValue("@Type", HType);
                        cm.Parameters.AddWithValue("@IDCustomer", HId);
                        cm.Parameters.AddWithValue("@IDUser", reception.IdUser);
                        cm.Parameters.AddWithValue("@Description", reception.Description);
                        cm.Parameters.AddWithValue("@Date", reception.Date);
                        cm.Parameters.AddWithValue("@Status", true);
                        cm.Parameters.AddWithValue("@Sum", reception.Sum);
                        cm.Parameters.AddWithValue("@ServerID", reception.Id);
                        cm.Parameters.AddWithValue("@GUID", reception.Guid);
                        cm.Parameters.AddWithValue("@CPUServer", reception.CpuSerial ?? "");
                        cm.Parameters.AddWithValue("@HardServer", reception.HddSerial ?? "");
                        cm.Parameters.AddWithValue("@LKServer", reception.LkSerial ?? "");
                        var ServerSource2 = (short)((int)reception.Source);
                        // Two Android sources are stored under other source codes: SoftAndroidEMT
                        // becomes SoftAndroid and SoftAndroidMGR becomes SoftAndroidOprt; every
                        // other source keeps its own value.
                        if (reception.Source == ENSource.SoftAndroidEMT)
                            ServerSource2 = (int)ENSource.SoftAndroid;
                        else if (reception.Source == ENSource.SoftAndroidMGR)
                            ServerSource2 = (int)ENSource.SoftAndroidOprt;
                        cm.Parameters.AddWithValue("@ServerSource", ServerSource2);
                        cm.Parameters.AddWithValue("@AndroidIME", reception.AndroidIme ?? "");
                        cm.Parameters.AddWithValue("@IP", reception.Ip ?? "");
                        // Math.Round with no mode uses banker's rounding, so 1234.5 is stored as
                        // 1234 and 1235.5 as 1236.
                        cm.Parameters.AddWithValue("@Sum_Check", Math.Round(reception.SumCheck, 0));
                        cm.Parameters.AddWithValue("@Sum_Havale", Math.Round(reception.SumBank, 0));
                        cm.Parameters.AddWithValue("@Sum_Naghd", Math.Round(reception.SumNaghd, 0));
                        cm.Parameters.AddWithValue("@Sum_Enteghal", Math.Round(reception.SumEnteghal, 0));
                        cm.Parameters.AddWithValue("@SellDiscountMoeinGuid", MoeinCoding.CLSMoein20);
                        cm.Parameters.AddWithValue("@SellMoeinGuid", MoeinCoding.CLSMoein16);

                        // The procedure's scalar result is made positive before use, so -57
                        // becomes 57. That value becomes the header id the detail rows point to.
                        reception.DeliveryId = Math.Abs((int)cm.ExecuteScalar()); //شماره سند  برگردانده می شود
                        // Past this point a failure is no longer retried, because the header row
                        // already exists in the transaction.
                        headerSaved = true;
                        if (reception.ListCheck != null)
                        {
                            foreach (var item in reception.ListCheck)
                            {
                                ClsReceptionCheck.Save(item, reception.DeliveryId, tr);
                            }
                        }
                        if (reception.ListNaghd != null)
                        {
                            foreach (var item in reception.ListNaghd)
                            {
                                ClsReceptionNaghd.Save(item, reception.DeliveryId, tr);
                            }
                        }
                        if (reception.ListBank != null)
                        {
                            foreach (var item in reception.ListBank)
                            {
                                ClsReceptionHavale.Save(item, reception.DeliveryId, tr);
                            }
                        }
                        // Runs after the header and all detail rows are written, since the
                        // procedure is given the header id.
                        SaveSanad(reception, tr);
                        reception.DeliveryStatus = true;
                        reception.DeliveryDate = DateTime.Now;
                        LinkReceptionToOrder(reception, tr);
                    }
                }
            }
            catch (Exception exc)
            {
                // Retries up to tryCount times, one second apart, on the same transaction, only
                // while the header row has not been written; commands that ran before the failure
                // are not undone between attempts.
                if (tryCount > 0 && !headerSaved)
                {
                    await Task.Delay(1000);
                    return await SaveAsync(reception, tr, HType, HId, --tryCount);
                }
                else
                {
                    ret.AddReturnedValue(exc);
                    Log.Error(exc, "");
                }
                return ret;
            }
            return ret;
        }

        /// <summary>
        /// Sets ReceptionId on sell orders and buy-back orders whose ReceptionGuid matches and
        /// whose ReceptionId is null or zero or less. Orders already linked are left unchanged.
        /// Both updates run as one batch in the caller's transaction, and errors are logged and
        /// rethrown.
        /// </summary>
        private static void LinkReceptionToOrder(PacketParser.Entities.WebReception reception, SqlTransaction tr)
        {
            using (new JaegerMonitor("LinkReceptionToOrder"))
            {
                try
                {
                    using (var cm = new SqlCommand("Update [order.sell] set ReceptionId=@ReceptionId where isnull(ReceptionId,0)<=0 and ReceptionGuid=@ReceptionGuid " +
                        " update [Order.Back.Buy] set ReceptionId=@ReceptionId where isnull(ReceptionId,0)<=0 and ReceptionGuid=@ReceptionGuid ",
                        tr.Connection, tr))
                    {
                        cm.Parameters.AddWithValue("@ReceptionGuid", reception.Guid);
                        cm.Parameters.AddWithValue("@ReceptionId", reception.DeliveryId);
                        cm.CommandType = CommandType.Text;
                        cm.ExecuteNonQuery();
                    }
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Calls the document update procedure for the saved header with ModifiedMode 1 and SanadNO
        /// 0. Failures are logged to WebErrorLog with the reception's text and rethrown so the
        /// caller's transaction can be rolled back.
        /// </summary>
        private static void SaveSanad(PacketParser.Entities.WebReception reception, SqlTransaction tr)
        {
            using (new JaegerMonitor("SaveSanad"))
            {
                try
                {
                    using (var cm = new SqlCommand("SP_Sanad_Update_1_Reception", tr.Connection, tr))
                    {
                        cm.Parameters.AddWithValue("@ModifiedMode", 1);
                        cm.Parameters.AddWithValue("@ID", reception.DeliveryId);
                        cm.Parameters.AddWithValue("@SanadNO", 0);
                        cm.CommandType = CommandType.StoredProcedure;
                        cm.ExecuteNonQuery();
                    }
                }
                catch (Exception exc)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exc, reception.ToString(false));
                    throw;
                }
            }
        }

        /// <summary>
        /// Removes the transfer and cash detail rows of the header, and only those check rows whose
        /// Status is 1 or 6; check rows with any other status stay.
        /// </summary>
        private static void DeleteDetails(PacketParser.Entities.WebReception reception, SqlTransaction tr)
        {
            using (new JaegerMonitor("DeleteDetails"))
            {
                try
                {
                    using (var cm = new SqlCommand(
                            "DELETE FROM [dbo].[ReceptionHavale] where IDSanad=@ID " +
                            "DELETE FROM [dbo].[ReceptionNaghd] where IDSanad=@ID " +
                            "DELETE FROM [dbo].[ReceptionCheck] where IDSanad=@ID and [Status] in (1,6)", tr.Connection, tr))
                    {
                        cm.Parameters.AddWithValue("@ID", reception.DeliveryId);
                        cm.CommandType = CommandType.Text;
                        cm.ExecuteNonQuery();
                    }
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds a one-line description from the party name found by TafsilGuid, the Id2 and the
        /// sum formatted as currency with no decimals. Any exception yields an empty string.
        /// </summary>
        public static string GetDesc(PacketParser.Entities.WebReception item, string connectionString)
        {
            try
            {
                var hesabt = new HesabTreeHelper(item.TafsilGuid, connectionString);
                return "طرف حساب: " + hesabt?.Name
                    + "شماره:" + item?.Id2 + " به مبلغ: " + item?.Sum.ToString("C0");
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                return "";
            }
        }
    }
}
