using AccountingDal.Fendador;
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
#if OTHER_VERSION // another version of check 48's action; the one built is ConflictHolderActions.6.cs's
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
            try
            {
                // The holder's token is passed here, so cancelling it ends the fetch through the
                // catch below. An exception of that kind is logged and then reported as success
                // like any other failure.
                list = await clsMoghayerat48.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
            finally
            {
                // The waiter is disposed before either outcome is shown, so the indicator never
                // stays over the success message or the mismatch form. This runs in finally, so it
                // is closed on failure too.
                myWaiter?.Dispose();

                // A fetch that throws leaves the list at its initial empty value, and null from
                // the fetch also counts as empty, so either case reaches the success path and
                // reports no mismatches. Logging the exception is the only trace that the check
                // did not actually run.
                if (!(list?.Any() ?? false))
                {
                    HandleSuccessAction(holder);
                }
                else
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
            try
            {
                list = await clsMoghayerat49.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
            finally
            {
                myWaiter?.Dispose();

                if (!(list?.Any() ?? false))
                {
                    HandleSuccessAction(holder);
                }
                else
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
            try
            {
                list = await EntityCache.Business.OrderBusiness.GetAllMoghayerat50Async(holder.ContextGuid, holder.Token);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
            finally
            {
                myWaiter?.Dispose();

                if (!(list?.Any() ?? false))
                {
                    HandleSuccessAction(holder);
                }
                else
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
            }
            finally
            {
                myWaiter?.Dispose();

                if (!(list?.Any() ?? false))
                {
                    HandleSuccessAction(holder);
                }
                else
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
            try
            {
                var fromResult = await EntityCache.Business.BarcodeBusiness
                    .GetAllConflictsAsync(holder.ContextGuid);
                list = fromResult?.ToList();
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
            finally
            {
                myWaiter?.Dispose();

                if (!(list?.Any() ?? false))
                {
                    HandleSuccessAction(holder);
                }
                else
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
            try
            {
                var fromResult = await EntityCache.Business.Report.GlobalReportBusiness
                    .GetAllDocumentRoundMismatchAsync(holder.ContextGuid);
                list = fromResult?.ToList();
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
            finally
            {
                myWaiter?.Dispose();

                if (!(list?.Any() ?? false))
                {
                    HandleSuccessAction(holder);
                }
                else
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
            try
            {
                list = await clsMoghayerat54.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
            finally
            {
                myWaiter?.Dispose();

                if (!(list?.Any() ?? false))
                {
                    HandleSuccessAction(holder);
                }
                else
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
