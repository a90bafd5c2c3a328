using AccountingDal.Fendador;
using clsMoghayerat49 = AccountingUi.Moghayerat.Moghayerat49.clsMoghayerat49;
using clsMoghayerat54 = AccountingUi.Moghayerat.Moghayerat54.clsMoghayerat54;
using AccountingUi.Hesab.ErrorForms;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolderActions
    {
#if OTHER_VERSION // another version of check 48's action; the one built is ConflictHolderActions.Checks42To48.cs's
        /// <summary>
        /// Shows the waiter, fetches the mismatches for the holder's context, and then either
        /// reports success or opens the listing form. Every check in this class follows this same
        /// sequence; only the fetch call and the form type differ.
        /// </summary>
        public async Task btn48_OnClick(ConflictHolder holder)
        {
            // The waiter is created outside the try, so it exists before the fetch starts. If its
            // constructor throws, finally never runs and nothing is logged.
            var myWaiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
            List<clsMoghayerat48> list = new();
            var failed = false;
            try
            {
                // The holder's token is passed here, so cancelling it ends the fetch through the
                // catch below. An exception of that kind is logged like any other failure, and
                // neither result is shown.
                list = await clsMoghayerat48.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                // The waiter is disposed before either outcome is shown, so the indicator never
                // stays over the success message or the mismatch form. This runs in finally, so it
                // is closed on failure too.
                myWaiter?.Dispose();

                // A null from the fetch counts as empty, so it reaches the success path and
                // reports no mismatches. A fetch that threw shows neither result.
                if (!failed && !(list?.Any() ?? false))
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    // Each form in this class is shown with the ErrorAndRequestedText tag and the
                    // Closed state, cast to short because the tuple holds a short.
                    ShowErrorForm(
                        new Tuple<CacheBaseForm, short, ReturnedState>(
                            new frmMoghayerat48(holder.ContextGuid, list, holder.Access),
                            (short)EnTagMessage.ErrorAndRequestedText, ReturnedState.Closed));
                }
            }
        }
#endif

        public async Task btn49_OnClick(ConflictHolder holder)
        {
            var myWaiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
            List<clsMoghayerat49> list = new List<clsMoghayerat49>();
            var failed = false;
            try
            {
                list = await clsMoghayerat49.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                myWaiter?.Dispose();

                if (!failed && !(list?.Any() ?? false))
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    ShowErrorForm(
                        new Tuple<CacheBaseForm, short, ReturnedState>(
                            new frmMoghayerat49(holder.ContextGuid, list, holder.Access),
                            (short)EnTagMessage.ErrorAndRequestedText, ReturnedState.Closed));
                }
            }
        }

        public async Task btn50_OnClick(ConflictHolder holder)
        {
            var myWaiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
            List<EntityCache.Business.OrderReportBusiness> list = new();
            var failed = false;
            try
            {
                list = await EntityCache.Business.OrderBusiness.GetAllMoghayerat50Async(holder.ContextGuid, holder.Token);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                myWaiter?.Dispose();

                if (!failed && !(list?.Any() ?? false))
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    ShowErrorForm(
                        new Tuple<CacheBaseForm, short, ReturnedState>(
                            new frmMoghayerat50(holder.ContextGuid, list, holder.Access),
                            (short)EnTagMessage.ErrorAndRequestedText, ReturnedState.Closed));
                }
            }
        }

        public async Task btn51_OnClick(ConflictHolder holder)
        {
            var myWaiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
            List<PacketParser.Records.Kardex.KardexAndAccountConflictRecord> list = new();
            var failed = false;
            try
            {
                // Unlike the 48, 49, 50 and 54 checks, this fetch is not given the holder's token,
                // so it cannot be cancelled through the holder.
                var fromResult = await EntityCache.Business.Report.GlobalReportBusiness
                    .GetAllKardexAndAccountConflictAsync(holder.ContextGuid);
                // ToList on a null result yields null rather than throwing, because of the
                // null-conditional; the empty test below treats that null as no mismatches.
                list = fromResult?.ToList();
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                myWaiter?.Dispose();

                if (!failed && !(list?.Any() ?? false))
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    ShowErrorForm(
                        new Tuple<CacheBaseForm, short, ReturnedState>(
                            new frmMoghayerat51(holder.ContextGuid, list),
                            (short)EnTagMessage.ErrorAndRequestedText, ReturnedState.Closed));
                }
            }
        }

        public async Task btn52_OnClick(ConflictHolder holder)
        {
            var myWaiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
            List<PacketParser.BusinessLayer.Models.Product.BarcodeModel> list = new();
            var failed = false;
            try
            {
                var fromResult = await EntityCache.Business.BarcodeBusiness
                    .GetAllConflictsAsync(holder.ContextGuid);
                list = fromResult?.ToList();
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                myWaiter?.Dispose();

                if (!failed && !(list?.Any() ?? false))
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    ShowErrorForm(
                        new Tuple<CacheBaseForm, short, ReturnedState>(
                            new frmMoghayerat52(holder.ContextGuid, list),
                            (short)EnTagMessage.ErrorAndRequestedText, ReturnedState.Closed));
                }
            }
        }

        public async Task btn53_OnClick(ConflictHolder holder)
        {
            var myWaiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
            List<PacketParser.Records.DocumentRoundMismatchRecord> list = new();
            var failed = false;
            try
            {
                var fromResult = await EntityCache.Business.Report.GlobalReportBusiness
                    .GetAllDocumentRoundMismatchAsync(holder.ContextGuid);
                list = fromResult?.ToList();
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                myWaiter?.Dispose();

                if (!failed && !(list?.Any() ?? false))
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    ShowErrorForm(
                        new Tuple<CacheBaseForm, short, ReturnedState>(
                            new frmMoghayerat53(holder.ContextGuid, list, holder.Access),
                            (short)EnTagMessage.ErrorAndRequestedText, ReturnedState.Closed));
                }
            }
        }

        public async Task btn54_OnClick(ConflictHolder holder)
        {
            var myWaiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
            List<clsMoghayerat54> list = new List<clsMoghayerat54>();
            var failed = false;
            try
            {
                list = await clsMoghayerat54.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                myWaiter?.Dispose();

                if (!failed && !(list?.Any() ?? false))
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    ShowErrorForm(
                        new Tuple<CacheBaseForm, short, ReturnedState>(
                            new frmMoghayerat54(holder.ContextGuid, list),
                            (short)EnTagMessage.ErrorAndRequestedText, ReturnedState.Closed));
                }
            }
        }
    }
}
