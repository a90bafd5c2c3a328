/*
 * Refreshes the user form's status panels for several document families, with one method per
 * family. Each method keeps the status report rows of its document type and reads the user's
 * default status access for that family. It then waits until the form has a window handle and
 * posts one delegate to the UI thread. That delegate starts each panel's InitAsync on the thread
 * pool with the context guid, an access value and the filtered rows. The methods share only _user,
 * ContextGuid and the panel fields, and none of them awaits the panel initialisations.
 */
using AccountingDal.Get;
using AccountingUi.Amani.UC;
using AccountingUi.Anbar.Others;
using AccountingUi.Anbar.Reports.ViewModels;
using AccountingUi.Anbar.UC;
using AccountingUi.Cheque.UC;
using AccountingUi.ClientSide;
using AccountingUi.General;
using AccountingUi.General.ChangePassword;
using AccountingUi.Khazane.UC;
using AccountingUi.Manage.UC;
using AccountingUi.Others;
using AccountingUi.PaymentOrder;
using AccountingUi.Print;
using AccountingUi.Reports.Document.UC;
using AccountingUi.Reports.Officiant.UC;
using AccountingUi.Sanad.Card.UC;
using AccountingUi.Sanad.Card.UC.SmsParser;
using AccountingUi.Sanad.Reports.UC;
using AccountingUi.Sanad.Search.UC;
using AccountingUi.Sanad.UC;
using AccountingUi.Sanad.UC.AfterEdit;
using AccountingUi.Sanad.UC.Add;
using AccountingUi.Sanad.UC.Khazane;
using AccountingUi.Test;
using AccountingUIBusiness.ClientSide;
using AccountingUIBusiness.ClientSide.Interface;
using EntityCache.Business.Report;
using FormCustom;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Access;
using PacketParser.Access.SanadStatusAccess.DefautAccess;
using PacketParser.Access.SanadStatusAccess.DefautAccess.Other;
using PacketParser.Dtos;
using PacketParser.Entities;
using static PacketParser.Packet;
using PacketParser.Packet.RecivePacket;
using PacketParser.Packet.SendPacket;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.User
{
    public partial class frmUserNew : AccountingBaseForm
    {
        /// <summary>
        /// Keeps the OrderPreBuy rows and feeds them to three panels: from accounting, from clients
        /// and after edit. Each panel gets its own access value, taken from
        /// SupplierDescussionPreCommitment's default access.
        /// </summary>
        private async Task UpdateNotifications(CancellationToken token,
            IEnumerable<SanadStatusReportBusiness> listStatus)
        {
            try
            {
                // If listStatus is null, the result is null and is passed as is to InitAsync.
                // Otherwise the rows are copied into a new List, so later changes to the source
                // are not seen. For example, five rows of which two are OrderPreBuy give a
                // two-item list, and that same list object goes to all three panels.
                var preBuyStatus =
                    listStatus?.Where(q => q.AsType == Document.OrderPreBuy).ToList();
                // Any null link in this chain makes preBuyAccess null, and each panel then
                // receives 0 through the ?? 0 below.
                var preBuyAccess = _user?.UserAccess?.SupplierDescussionPreCommitment?.SanadStatusDefaultAccess;

                // Checked before the wait loop so that a closed form or a cancelled refresh skips
                // the loop entirely.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle. Polling every 100 ms lets a call made before
                // the form is shown wait instead of failing.
                while (!this.IsHandleCreated)
                {
                    // The token is not passed to Task.Delay, so a cancellation is noticed only
                    // after the current 100 ms pause ends.
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // 🔥 UI update واحد
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // BeginInvoke only queues the delegate and returns. So this method, and any caller
                // awaiting it, finishes before the panels are initialised.
                BeginInvoke(new Action(() =>
                {
                    // The delegate runs later on the UI thread, and the form may have closed or
                    // the token been cancelled since posting, so the state is checked again.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    // The Task.Run calls are not awaited, so the panels initialise concurrently.
                    // This catch sees only exceptions raised while starting the tasks; an
                    // exception inside InitAsync stays in its discarded task.
                    try
                    {
                        // هر container را هندل کن
                        Task.Run(() => ucPreBuyFromAccounting.InitAsync(ContextGuid,
                            preBuyAccess?.InsertFromAccounting ?? 0, preBuyStatus));
                        Task.Run(() => ucPreBuyFromClients.InitAsync(ContextGuid,
                            preBuyAccess?.InsertFromClients ?? 0, preBuyStatus));
                        Task.Run(() => ucPreBuyAfterEdit.InitAsync(ContextGuid,
                            preBuyAccess?.StatusAfterEdit ?? 0, preBuyStatus));
                    }
                    catch (Exception e)
                    {
                        // The message is empty; the details come from the exception object.
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                // Catches failures before the post, such as in filtering or reading access.
                // Nothing is rethrown, so a caller awaiting this task sees it complete normally.
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Same flow as UpdateNotifications, applied to OrderZayeat rows with access from
        /// SupplierCommitment's default access. The rows go to the accounting, clients and
        /// after-edit panels.
        /// </summary>
        private async Task Zayeat(CancellationToken token, IEnumerable<SanadStatusReportBusiness> listStatus)
        {
            try
            {
                var zayeatStatus =
                    listStatus?.Where(q => q.AsType == Document.OrderZayeat).ToList();
                // A null user or any null link here gives 0 to each of the three panels.
                var zayeatAccess = _user?.UserAccess?.SupplierCommitment?.SanadStatusDefaultAccess;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Same handle wait as the other methods: a 100 ms poll that stops early when the
                // form is disposed or the token is cancelled.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // 🔥 UI update واحد
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // Posting to the UI thread ends this method's work; the panel tasks start only
                // when the UI thread runs the delegate.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // هر container را هندل کن
                        Task.Run(() => ucZayeatFromAccounting.InitAsync(ContextGuid,
                            zayeatAccess?.InsertFromAccounting ?? 0, zayeatStatus));
                        Task.Run(() => ucZayeatFromClients.InitAsync(ContextGuid,
                            zayeatAccess?.InsertFromClients ?? 0, zayeatStatus));
                        Task.Run(() => ucZayeatAfterEdit.InitAsync(ContextGuid,
                            zayeatAccess?.StatusAfterEdit ?? 0, zayeatStatus));
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Handles OrderAmaniVorod rows with the AmaniVorod default access, using the same
        /// wait-then-post sequence.
        /// </summary>
        private async Task AmaniVorod(CancellationToken token, IEnumerable<SanadStatusReportBusiness> listStatus)
        {
            try
            {
                // The filter compares the integer values of AsType and the Document member. A row
                // matches whenever the underlying numbers agree, whatever enum type AsType has.
                var amaniVorodStatus =
                    listStatus?.Where(q => (int)q.AsType == ((int)Document.OrderAmaniVorod)).ToList();
                var amaniVorodAccess = _user?.UserAccess?.AmaniVorod?.SanadStatusDefaultAccess;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // 🔥 UI update واحد
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // The three panels share one list instance, so a change one panel makes to it is
                // visible to the others.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // هر container را هندل کن
                        Task.Run(() => ucAmaniVorodFromAccounting.InitAsync(ContextGuid,
                            amaniVorodAccess?.InsertFromAccounting ?? 0, amaniVorodStatus));
                        Task.Run(() => ucAmaniVorodFromClients.InitAsync(ContextGuid,
                            amaniVorodAccess?.InsertFromClients ?? 0, amaniVorodStatus));
                        Task.Run(() => ucAmaniVorodAfterEdit.InitAsync(ContextGuid,
                            amaniVorodAccess?.StatusAfterEdit ?? 0, amaniVorodStatus));
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Handles OrderAmaniKhoroj rows. Its access comes from the AmaniSadere member of
        /// UserAccess, which is the path the code reads.
        /// </summary>
        private async Task AmaniKhoroj(CancellationToken token, IEnumerable<SanadStatusReportBusiness> listStatus)
        {
            try
            {
                var amaniKhorojStatus =
                    listStatus?.Where(q => (int)q.AsType == ((int)Document.OrderAmaniKhoroj)).ToList();
                // With no access object, each panel receives 0 rather than being skipped.
                var amaniKhorojAccess = _user?.UserAccess?.AmaniSadere?.SanadStatusDefaultAccess;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // 🔥 UI update واحد
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // One post carries all three panel starts, so they are queued together once the
                // handle exists.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // هر container را هندل کن
                        Task.Run(() => ucAmaniKhorojFromAccounting.InitAsync(ContextGuid,
                            amaniKhorojAccess?.InsertFromAccounting ?? 0, amaniKhorojStatus));
                        Task.Run(() => ucAmaniKhorojFromClients.InitAsync(ContextGuid,
                            amaniKhorojAccess?.InsertFromClients ?? 0, amaniKhorojStatus));
                        Task.Run(() => ucAmaniKhorojAfterEdit.InitAsync(ContextGuid,
                            amaniKhorojAccess?.StatusAfterEdit ?? 0, amaniKhorojStatus));
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Passes rows to four panels: the three usual ones plus an SMS-parser panel.
        /// </summary>
        private async Task Reception(CancellationToken token, IEnumerable<SanadStatusReportBusiness> listStatus)
        {
            try
            {
                // There is no AsType filter here, so the four panels get every row the caller
                // passes, of any document type. A null listStatus still gives each panel null.
                var receptionStatus = listStatus?.ToList();
                // Each of the four access fields falls back to 0 separately when the chain is
                // null.
                var receptionAccess = _user?.UserAccess?.Reception?.SanadStatusDefaultAccess;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // 🔥 UI update واحد
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // هر container را هندل کن
                        Task.Run(() => ucReceptionFromAccounting.InitAsync(ContextGuid,
                            receptionAccess?.InsertFromAccounting ?? 0, receptionStatus));
                        Task.Run(() => ucReceptionFromClients.InitAsync(ContextGuid,
                            receptionAccess?.InsertFromClients ?? 0, receptionStatus));
                        Task.Run(() => ucReceptionAfterEdit.InitAsync(ContextGuid,
                            receptionAccess?.StatusAfterEdit ?? 0, receptionStatus));
                        // The SMS-parser panel takes StatusFromSmsParser, a field the three-panel
                        // methods do not read.
                        Task.Run(() => ucReceptionSmsParser.InitAsync(ContextGuid,
                            receptionAccess?.StatusFromSmsParser ?? 0, receptionStatus));
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Same four-panel shape as Reception, using the Pardakht default access.
        /// </summary>
        private async Task UpdatePardakht(CancellationToken token, IEnumerable<SanadStatusReportBusiness> listStatus)
        {
            try
            {
                // Also unfiltered: every incoming row reaches all four Pardakht panels.
                var pardakhtStatus = listStatus?.ToList();
                var pardakhtAccess = _user?.UserAccess?.Pardakht?.SanadStatusDefaultAccess;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // 🔥 UI update واحد
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // هر container را هندل کن
                        Task.Run(() => ucPardakhtFromAccounting.InitAsync(ContextGuid,
                            pardakhtAccess?.InsertFromAccounting ?? 0, pardakhtStatus));
                        Task.Run(() => ucPardakhtFromClients.InitAsync(ContextGuid,
                            pardakhtAccess?.InsertFromClients ?? 0, pardakhtStatus));
                        Task.Run(() => ucPardakhtAfterEdit.InitAsync(ContextGuid,
                            pardakhtAccess?.StatusAfterEdit ?? 0, pardakhtStatus));
                        // The fourth panel reads StatusFromSmsParser, with 0 when access is
                        // missing.
                        Task.Run(() => ucPardakhtSmsParser.InitAsync(ContextGuid,
                            pardakhtAccess?.StatusFromSmsParser ?? 0, pardakhtStatus));
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Splits the rows into two lists, OrderManuelSanad and OrderSanadCheque, each with its own
        /// access. Manual sanad rows go to an insert panel and an after-edit panel; cheque rows go
        /// only to an insert panel.
        /// </summary>
        private async Task Sanad(CancellationToken token, IEnumerable<SanadStatusReportBusiness> listStatus)
        {
            try
            {
                var sanadStatus =
                    listStatus?.Where(q => (int)q.AsType == ((int)Document.OrderManuelSanad)).ToList();
                // Both lists come from the same source, so a row of either type lands in exactly
                // one list and rows of other types in neither. For example, rows typed
                // ManuelSanad, SanadCheque and Resid give lists of one and one.
                var sanadChequeStatus =
                    listStatus?.Where(q => (int)q.AsType == ((int)Document.OrderSanadCheque)).ToList();
                var sanadAccess = _user?.UserAccess?.ManuelSanad?.SanadStatusDefaultAccess;
                // The two access chains are read independently, so one can be 0 while the other
                // has a value.
                var sanadChequeAccess = _user?.UserAccess?.SanadCheque?.SanadStatusDefaultAccess;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // 🔥 UI update واحد
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // هر container را هندل کن
                        Task.Run(() => ucSanadInsert.InitAsync(ContextGuid,
                            sanadAccess?.InsertFromAccounting ?? 0, sanadStatus));
                        Task.Run(() => ucSanadAfterEdit.InitAsync(ContextGuid,
                            sanadAccess?.StatusAfterEdit ?? 0, sanadStatus));
                        // The cheque panel reads InsertFromAccounting from SanadCheque access, not
                        // from ManuelSanad.
                        Task.Run(() => ucSanadChequeInsert.InitAsync(ContextGuid,
                            sanadChequeAccess?.InsertFromAccounting ?? 0, sanadChequeStatus));
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Handles two document types, OrderAnbarGardani and OrderResid. Each type goes with its
        /// own access to an insert panel and an after-edit panel.
        /// </summary>
        private async Task UpdateAmani(CancellationToken token, IEnumerable<SanadStatusReportBusiness> listStatus)
        {
            try
            {
                var anbarGardaniStatus =
                    listStatus?.Where(q => (int)q.AsType == ((int)Document.OrderAnbarGardani)).ToList();
                // Filtered separately from the AnbarGardani rows. Four panels start, two per list.
                var residStatus =
                    listStatus?.Where(q => (int)q.AsType == ((int)Document.OrderResid)).ToList();
                var anbarGardaniAccess = _user?.UserAccess?.AnbarGardani?.SanadStatusDefaultAccess;
                var residAccess = _user?.UserAccess?.Resid?.SanadStatusDefaultAccess;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // 🔥 UI update واحد
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // هر container را هندل کن
                        Task.Run(() => ucAnbarGardaniInsert.InitAsync(ContextGuid,
                            anbarGardaniAccess?.InsertFromAccounting ?? 0, anbarGardaniStatus));
                        Task.Run(() => ucAnbarGardaniAfterEdit.InitAsync(ContextGuid,
                            anbarGardaniAccess?.StatusAfterEdit ?? 0, anbarGardaniStatus));
                        // The Resid panels take the Resid access and the residStatus list, not the
                        // AnbarGardani ones.
                        Task.Run(() => ucResidInsert.InitAsync(ContextGuid,
                            residAccess?.InsertFromAccounting ?? 0, residStatus));
                        Task.Run(() => ucResidAfterEdit.InitAsync(ContextGuid,
                            residAccess?.StatusAfterEdit ?? 0, residStatus));
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Handles OrderSarNakh rows with two panels. Their access values come from the Add and
        /// Edit fields of the default access under Other.SarNakh, instead of the insert and
        /// after-edit fields the other methods read.
        /// </summary>
        private async Task SarNakh(CancellationToken token, IEnumerable<SanadStatusReportBusiness> listStatus)
        {
            try
            {
                var sarNakhStatus =
                    listStatus?.Where(q => (int)q.AsType == ((int)Document.OrderSarNakh)).ToList();
                // The extra Other link means a null there also yields 0 for both panels.
                var sarNakhAccess = _user?.UserAccess?.Other?.SarNakh?.SanadStatusDefaultAccess;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // 🔥 UI update واحد
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // As in the other methods, the post returns at once and the two panel tasks are
                // never awaited.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // هر container را هندل کن
                        Task.Run(() => ucSarNakhAdd.InitAsync(ContextGuid,
                            sarNakhAccess?.Add ?? 0, sarNakhStatus));
                        // The Edit value goes to the edit panel; a missing access object makes it
                        // 0, the same as Add.
                        Task.Run(() => ucSarNakhEdit.InitAsync(ContextGuid,
                            sarNakhAccess?.Edit ?? 0, sarNakhStatus));
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
