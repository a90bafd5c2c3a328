/*
 * Each loader in this part of the form handles one document kind (Sanad, Sanad cheque,
 * AnbarGardani, Resid, BackBuy, AmaniKhoroj, AmaniVorod, Reception, Pardakht). It filters a shared
 * list of status report rows down to that kind and reads the matching default-access record from
 * `_user`. It then waits until the form has a window handle and posts a single delegate to the UI
 * thread. In most loaders that delegate starts `InitAsync` on several child controls through
 * `Task.Run`, passing `ContextGuid`, one access value and the filtered status list. Errors are
 * logged through Serilog and never rethrown, so awaiting a loader always completes normally.
 */
using AccountingUi.Customer.Accounting;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;
using System.Windows.Forms;
using System.Data;
using PacketParser.Entities;
using EntityCache;

namespace AccountingUi.User
{
    public partial class frmUserNew : FormCustom.AccountingBaseForm
    {
        #region Sanad
 

        /// <summary>
        /// Splits `listStatus` into the Sanad and Sanad-cheque rows and starts three controls: two
        /// share the Sanad list and access record, and one uses the cheque list and cheque access.
        /// The controls are only started, not awaited, so the task returned here finishes once the
        /// delegate is posted, not when the controls finish loading.
        /// </summary>
        public async Task LoadSanad(System.Threading.CancellationToken token, IEnumerable<EntityCache.Business.Report.SanadStatusReportBusiness> listStatus)
        {
            try
            {
                // `ToList` takes a snapshot of the filtered rows now, so the controls see fixed
                // lists and `listStatus` is not enumerated again later. If `listStatus` is null,
                // the `?.` chain makes this list null rather than empty, and the null list is what
                // the controls receive.
                var sanadStatus = listStatus?.Where(q => q.AsType == PacketParser.Entities.Document.Sanad).ToList();
                var sanadChequeStatus = listStatus?.Where(q => q.AsType == PacketParser.Entities.Document.SanadCheque).ToList();
                // Any null along `_user.UserAccess.Sanad` makes this null, and the `?? 0` at each
                // call then passes 0. For example, a user with no Sanad access record starts both
                // `ucSanadInsert` and `ucSanadAfterEdit` with 0.
                var sanadAccess = _user?.UserAccess?.Sanad?.SanadStatusDefaultAccess;
                var sanadChequeAccess = _user?.UserAccess?.Sanad?.SanadChequeStatusDefaultAccess;
                // This loop only waits for a usable handle. Every path that reaches `BeginInvoke`
                // leaves through `break`, so the delegate is posted at most once per call.
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    // `BeginInvoke` needs the form's window handle. Until it exists, the method
                    // polls every 100 ms. If the form is disposed or the token is cancelled while
                    // waiting, the loop condition ends the method without posting anything.
                    if (!IsHandleCreated)
                    {
                        // The delay is not given `token`, so a cancellation is noticed only at the
                        // next check, up to about 100 ms later.
                        await Task.Delay(100);
                        continue;
                    }
                    // Checked again because the form may have been disposed or the token cancelled
                    // between the loop test and this point, for example during the awaited delay.
                    if (IsDisposed || token.IsCancellationRequested)
                        break;
                    // The delegate runs later on the UI thread, so the state it sees can differ
                    // from the state at posting time. It therefore repeats the disposal and
                    // cancellation check before touching any control.
                    BeginInvoke(new Action(() =>
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        try
                        {
                            // `Task.Run` moves each `InitAsync` call off the UI thread. The three
                            // calls run concurrently in no set order, and nothing here waits for
                            // them.
                            Task.Run(() => ucSanadInsert.InitAsync(ContextGuid, sanadAccess?.InsertFromAccounting ?? 0, sanadStatus));
                            Task.Run(() => ucSanadAfterEdit.InitAsync(ContextGuid, sanadAccess?.StatusAfterEdit ?? 0, sanadStatus));
                            Task.Run(() => ucSanadChequeInsert.InitAsync(ContextGuid, sanadChequeAccess?.InsertFromAccounting ?? 0, sanadChequeStatus));
                        }
                        catch (Exception ex)
                        {
                            // The exception is logged with an empty message template, so the
                            // exception itself is the only detail recorded.
                            Serilog.Log.Error(ex, "");
                        }
                    }));
                    break;
                }
            }
            catch (Exception ex)
            {
                // This outer handler covers the filtering, the access lookups, the waiting and the
                // posting. Nothing is rethrown to the caller.
                Serilog.Log.Error(ex, "");
            }


        }
        #endregion

        #region AnbarGardani And Resid
        /// <summary>
        /// Uses the same wait-then-post pattern for two kinds, each with its own status list and
        /// access record. Each kind starts an insert control and an after-edit control, four
        /// controls in all.
        /// </summary>
        public async Task LoadAnbarGardaniAndResid(System.Threading.CancellationToken token, IEnumerable<EntityCache.Business.Report.SanadStatusReportBusiness> listStatus)
        {
            try
            {
                var anbarGardaniStatus = listStatus?.Where(q => q.AsType == PacketParser.Entities.Document.AnbarGardani).ToList();
                var residStatus = listStatus?.Where(q => q.AsType == PacketParser.Entities.Document.Resid).ToList();
                // The two access records come from different branches of `UserAccess`. A missing
                // branch only zeroes the values for its own two controls.
                var anbarGardaniAccess = _user?.UserAccess?.AnbarGardani?.SanadStatusDefaultAccess;
                var residAccess = _user?.UserAccess?.Resid?.SanadStatusDefaultAccess;
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (!IsHandleCreated)
                    {
                        await Task.Delay(100);
                        continue;
                    }
                    if (IsDisposed || token.IsCancellationRequested)
                        break;
                    // Posted once, after the handle exists. The guard inside repeats the disposal
                    // and cancellation check for the moment the UI thread actually runs it.
                    BeginInvoke(new Action(() =>
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        try
                        {
                            // Both AnbarGardani controls receive the same list instance. One gets
                            // `InsertFromAccounting` and the other `StatusAfterEdit` from the same
                            // access record.
                            Task.Run(() => ucAnbarGardaniInsert.InitAsync(ContextGuid, anbarGardaniAccess?.InsertFromAccounting ?? 0, anbarGardaniStatus));
                            Task.Run(() => ucAnbarGardaniAfterEdit.InitAsync(ContextGuid, anbarGardaniAccess?.StatusAfterEdit ?? 0, anbarGardaniStatus));
                            Task.Run(() => ucResidInsert.InitAsync(ContextGuid, residAccess?.InsertFromAccounting ?? 0, residStatus));
                            Task.Run(() => ucResidAfterEdit.InitAsync(ContextGuid, residAccess?.StatusAfterEdit ?? 0, residStatus));
                        }
                        catch (Exception ex)
                        {
                            Serilog.Log.Error(ex, "");
                        }
                    }));
                    break;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }


        }
        #endregion
        #region BackBuy
        /// <summary>
        /// Filters the BackBuy rows and reads the BackBuy access record, then goes through the same
        /// handle wait and single post as the other loaders.
        /// </summary>
        public async Task LoadBackBuy(System.Threading.CancellationToken token, IEnumerable<EntityCache.Business.Report.SanadStatusReportBusiness> listStatus)
        {
            try
            {
                var backBuyStatus = listStatus?.Where(q => q.AsType == PacketParser.Entities.Document.BackBuy).ToList();
                var backBuyAccess = _user?.UserAccess?.BackBuy?.SanadStatusDefaultAccess;
                // The loop ends after at most one post. Cancellation or disposal before the handle
                // exists ends it with nothing posted.
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (!IsHandleCreated)
                    {
                        await Task.Delay(100);
                        continue;
                    }
                    if (IsDisposed || token.IsCancellationRequested)
                        break;
                    BeginInvoke(new Action(() =>
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                    }));
                    break;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }


        }
        #endregion
        #region AmaniKhoroj
        /// <summary>
        /// Starts three AmaniKhoroj controls that share one filtered list. The access record is
        /// read from the `AmaniSadere` branch of `UserAccess`.
        /// </summary>
        public async Task LoadAmaniKhoroj(System.Threading.CancellationToken token, IEnumerable<EntityCache.Business.Report.SanadStatusReportBusiness> listStatus)
        {
            try
            {
                var amaniKhorojStatus = listStatus?.Where(q => q.AsType == PacketParser.Entities.Document.OrderAmaniKhoroj).ToList();
                // Besides `InsertFromAccounting` and `StatusAfterEdit`, this record also supplies
                // `InsertFromClients`, each defaulting to 0 when the record is missing.
                var amaniKhorojAccess = _user?.UserAccess?.AmaniSadere?.SanadStatusDefaultAccess;
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (!IsHandleCreated)
                    {
                        await Task.Delay(100);
                        continue;
                    }
                    if (IsDisposed || token.IsCancellationRequested)
                        break;
                    BeginInvoke(new Action(() =>
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        try
                        {
                            // The three controls differ only in which access field they receive.
                            // All get `ContextGuid` and the same `amaniKhorojStatus` list.
                            Task.Run(() => ucAmaniKhorojFromAccounting.InitAsync(ContextGuid, amaniKhorojAccess?.InsertFromAccounting ?? 0, amaniKhorojStatus));
                            Task.Run(() => ucAmaniKhorojFromClients.InitAsync(ContextGuid, amaniKhorojAccess?.InsertFromClients ?? 0, amaniKhorojStatus));
                            Task.Run(() => ucAmaniKhorojAfterEdit.InitAsync(ContextGuid, amaniKhorojAccess?.StatusAfterEdit ?? 0, amaniKhorojStatus));
                        }
                        catch (Exception ex)
                        {
                            Serilog.Log.Error(ex, "");
                        }
                    }));
                    break;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }


        }
        #endregion
        #region AmaniVorod
        /// <summary>
        /// Starts two AmaniVorod controls, with access read from the `AmaniVarede` branch. Only the
        /// from-clients and after-edit values are used here.
        /// </summary>
        public async Task LoadAmaniVorod(System.Threading.CancellationToken token, IEnumerable<EntityCache.Business.Report.SanadStatusReportBusiness> listStatus)
        {
            try
            {
                var amaniVorodStatus = listStatus?.Where(q => q.AsType == PacketParser.Entities.Document.OrderAmaniVorod).ToList();
                var amaniVorodAccess = _user?.UserAccess?.AmaniVarede?.SanadStatusDefaultAccess;
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (!IsHandleCreated)
                    {
                        await Task.Delay(100);
                        continue;
                    }
                    if (IsDisposed || token.IsCancellationRequested)
                        break;
                    BeginInvoke(new Action(() =>
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        try
                        {
                            // `InsertFromClients` and `StatusAfterEdit` each fall back to 0
                            // independently, so a missing record starts both controls with 0.
                            Task.Run(() => ucAmaniVorodFromClients.InitAsync(ContextGuid, amaniVorodAccess?.InsertFromClients ?? 0, amaniVorodStatus));
                            Task.Run(() => ucAmaniVorodAfterEdit.InitAsync(ContextGuid, amaniVorodAccess?.StatusAfterEdit ?? 0, amaniVorodStatus));
                        }
                        catch (Exception ex)
                        {
                            Serilog.Log.Error(ex, "");
                        }
                    }));
                    break;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }


        }
        #endregion
        #region Reception
        /// <summary>
        /// Starts four Reception controls from one filtered list and one access record. This adds a
        /// fourth value, `StatusFromSmsParser`, to the insert and after-edit values.
        /// </summary>
        public async Task LoadReception(System.Threading.CancellationToken token, IEnumerable<EntityCache.Business.Report.SanadStatusReportBusiness> listStatus)
        {
            try
            {
                var receptionStatus = listStatus?.Where(q => q.AsType == PacketParser.Entities.Document.Reception).ToList();
                var receptionAccess = _user?.UserAccess?.Reception?.SanadStatusDefaultAccess;
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (!IsHandleCreated)
                    {
                        await Task.Delay(100);
                        continue;
                    }
                    if (IsDisposed || token.IsCancellationRequested)
                        break;
                    BeginInvoke(new Action(() =>
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        try
                        {
                            // The four calls are started together and may finish in any order.
                            // Each control gets its own field from `receptionAccess`, or 0 if that
                            // record is null.
                            Task.Run(() => ucReceptionFromAccounting.InitAsync(ContextGuid, receptionAccess?.InsertFromAccounting ?? 0, receptionStatus));
                            Task.Run(() => ucReceptionFromClients.InitAsync(ContextGuid, receptionAccess?.InsertFromClients ?? 0, receptionStatus));
                            Task.Run(() => ucReceptionAfterEdit.InitAsync(ContextGuid, receptionAccess?.StatusAfterEdit ?? 0, receptionStatus));
                            Task.Run(() => ucReceptionSmsParser.InitAsync(ContextGuid, receptionAccess?.StatusFromSmsParser ?? 0, receptionStatus));
                        }
                        catch (Exception ex)
                        {
                            // Only exceptions raised while this delegate runs on the UI thread
                            // reach this handler.
                            Serilog.Log.Error(ex, "");
                        }
                    }));
                    break;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }


        }
        #endregion
        #region Pardakht
        /// <summary>
        /// Same layout as `LoadReception`, applied to the Pardakht rows and the `Pardakht` access
        /// record, starting four controls.
        /// </summary>
        public async Task LoadPardakht(System.Threading.CancellationToken token, IEnumerable<EntityCache.Business.Report.SanadStatusReportBusiness> listStatus)
        {
            try
            {
                // If no row has `AsType` equal to `Document.Pardakht`, this is an empty list, not
                // null. It is null only when `listStatus` itself is null.
                var pardakhtStatus = listStatus?.Where(q => q.AsType == PacketParser.Entities.Document.Pardakht).ToList();
                var pardakhtAccess = _user?.UserAccess?.Pardakht?.SanadStatusDefaultAccess;
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (!IsHandleCreated)
                    {
                        await Task.Delay(100);
                        continue;
                    }
                    if (IsDisposed || token.IsCancellationRequested)
                        break;
                    BeginInvoke(new Action(() =>
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        try
                        {
                            // As in the other loaders, each control receives `ContextGuid`, one
                            // field of `pardakhtAccess` (0 when absent) and the shared
                            // `pardakhtStatus` list.
                            Task.Run(() => ucPardakhtFromAccounting.InitAsync(ContextGuid, pardakhtAccess?.InsertFromAccounting ?? 0, pardakhtStatus));
                            Task.Run(() => ucPardakhtFromClients.InitAsync(ContextGuid, pardakhtAccess?.InsertFromClients ?? 0, pardakhtStatus));
                            Task.Run(() => ucPardakhtAfterEdit.InitAsync(ContextGuid, pardakhtAccess?.StatusAfterEdit ?? 0, pardakhtStatus));
                            Task.Run(() => ucPardakhtSmsParser.InitAsync(ContextGuid, pardakhtAccess?.StatusFromSmsParser ?? 0, pardakhtStatus));
                        }
                        catch (Exception ex)
                        {
                            Serilog.Log.Error(ex, "");
                        }
                    }));

                    // Ends the wait loop right after posting, so repeated calls post one delegate
                    // each and can start the same controls more than once.
                    break;
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed, so the caller's await completes normally even when
                // filtering or posting fails.
                Serilog.Log.Error(ex, "");
            }


        }
        #endregion
    }
}
