/*
 * Six button handlers, one for each review form from 28 to 33, follow the same pattern using the
 * partial class's Owner, ContextGuid and Access. Each handler shows a wait indicator, awaits one
 * loader for the current ContextGuid, and logs any loader exception instead of letting it escape.
 * Afterwards the indicator is disposed and at most one outcome follows: a "no data to review"
 * message, the matching frmMoghayerat form passed to ShowErrorForm, or nothing when loading
 * failed. Owner must be a CacheBaseForm, because the empty-data branch casts it to one.
 */
using AccountingUi.Comparison28;
using AccountingUi.Moghayerat.Manager;
using AccountingUi.Moghayerat.Moghayerat28;
using AccountingUi.Moghayerat.Moghayerat29;
using AccountingUi.Moghayerat.Moghayerat30;
using AccountingUi.Moghayerat.Moghayerat31;
using AccountingUi.Moghayerat.Moghayerat32;
using AccountingUi.Moghayerat.Moghayerat33;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Moghayerat.Moghayerat25;
using AccountingUi.Moghayerat.Moghayerat25A;
using AccountingUi.Moghayerat.Moghayerat25B;
using AccountingUi.Moghayerat.Moghayerat26;
using AccountingUi.Moghayerat.Moghayerat27;
using AccountingUi.NewManager;
using AccountingDal.Moghayerat.Moghayerat25A;
using DevComponents.DotNetBar;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using PacketParser.BusinessLayer.Accounting3.Cheque.Model.ChequeModels;
using PacketParser.BusinessLayer.Models;
using PacketParser.BusinessLayer.Models.Accounting3.Cheque.Model.ChequeModels;
using PacketParser.Entities;
using PacketParser.Entities.Accounting3.Hesabha.ChequeEntties.Entities;

namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolder
    {
        /// <summary>
        /// Loads discrepancy data for review form 28. When there are rows it opens frmMoghayerat28;
        /// when there are none, it tells the user there is nothing to review.
        /// </summary>
        public async Task btn28_OnClick(object sender, EventArgs e)
        {
            // The waiter is created before the awaited load so that it covers the whole fetch. Its
            // arguments are the translated processing text, the Owner form, then null, true and
            // default, and they are the same in every handler here.
            FormCustom.Waiting.Waiter waiter = new(
                PacketParser.Utilities.GetTranslate("درحال پردازش ..."),
                Owner,
                null,
                true,
                default
            );

            // The empty list is only a placeholder. A successful load replaces it, and on failure
            // the failed flag stops it from being read as "no data".
            List<clsMoghayerat28> people = new List<clsMoghayerat28>();
            // Without this flag, an exception would leave people as the empty placeholder, and the
            // finally block would then tell the user there is nothing to review.
            var failed = false;
            try
            {
                people = await clsMoghayerat28.GetAllAsync(ContextGuid);
            }
            catch (Exception exception)
            {
                // The exception is only logged and never rethrown. Since this method returns Task,
                // a rethrow would only reach a caller that awaits it; the finally block then shows
                // neither result.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                // Disposal happens in finally, so the wait indicator is released on success, on an
                // empty result and on an exception. It is always released before any message or
                // form is shown.
                waiter?.Dispose();

                // The null test covers a loader that returns null.
                if (!failed && (people == null || !people.Any()))
                {
                    ((FormCustom.Cache.CacheBaseForm)Owner).ShowMessage(
                    PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                    "پیغام سیستم");
                }
                else if (!failed)
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat28(ContextGuid, people, Access), 1, ReturnedState.ChequeChecks));
            }
        }

        /// <summary>
        /// Loads rows from ChequeMOperationBusiness.GetAllAvalDoreMoghyerat and opens
        /// frmMoghayerat29. Unlike form 28, it passes no Access value to the form; otherwise the
        /// flow matches btn28_OnClick.
        /// </summary>
        public async Task btn29_OnClick(object sender, EventArgs e)
        {
            FormCustom.Waiting.Waiter waiter = new(
                PacketParser.Utilities.GetTranslate("درحال پردازش ..."),
                Owner,
                null,
                true,
                default
            );

            List<MoghayeratChequeAvalDoreModel> people = new List<MoghayeratChequeAvalDoreModel>();
            var failed = false;
            try
            {
                people = await ChequeMOperationBusiness.GetAllAvalDoreMoghyerat(ContextGuid);
            }
            catch (Exception exception)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();

                // The failed check comes first in both conditions. A failed load therefore shows
                // nothing, a null or empty result shows the message, and any other result opens
                // the form.
                if (!failed && (people == null || !people.Any()))
                {
                    ((FormCustom.Cache.CacheBaseForm)Owner).ShowMessage(
                    PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                    "پیغام سیستم");
                }
                else if (!failed)
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat29(ContextGuid, people), 1, ReturnedState.ChequeChecks));
            }
        }

        /// <summary>
        /// Follows the same pattern over
        /// ViewSanadDetailBusiness.GetAllSanadOutOfFinancialPeriodAsync. The result is routed with
        /// ReturnedState.PardakhtReceives, while every other handler here uses ChequeChecks.
        /// </summary>
        public async Task btn30_OnClick(object sender, EventArgs e)
        {
            FormCustom.Waiting.Waiter waiter = new(
                PacketParser.Utilities.GetTranslate("درحال پردازش ..."),
                Owner,
                null,
                true,
                default
            );

            // The list is typed from ViewSanadDetailBusiness, but the loader's result is converted
            // below rather than assigned directly.
            var people = new List<ViewSanadDetailBusiness>();
            var failed = false;
            try
            {
                var data = await ViewSanadDetailBusiness.GetAllSanadOutOfFinancialPeriodAsync(ContextGuid);
                // The null-conditional leaves people null when the loader returns null, and the
                // finally block then reports that as no data. A non-null sequence is copied into a
                // list, so Any() and the form constructor get a materialized collection.
                people = data?.ToList();
            }
            catch (Exception exception)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();

                if (!failed && (people == null || !people.Any()))
                {
                    ((FormCustom.Cache.CacheBaseForm)Owner).ShowMessage(
                    PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                    "پیغام سیستم");
                }
                else if (!failed)
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat30(ContextGuid, people, Access), 1, ReturnedState.PardakhtReceives));
            }
        }

        /// <summary>
        /// Loads clsMoghayeratOrder rows and opens frmMoghayerat31 with Access, routed as
        /// ChequeChecks.
        /// </summary>
        public async Task btn31_OnClick(object sender, EventArgs e)
        {
            FormCustom.Waiting.Waiter waiter = new(
                PacketParser.Utilities.GetTranslate("درحال پردازش ..."),
                Owner,
                null,
                true,
                default
            );

            List<clsMoghayeratOrder> people = new List<clsMoghayeratOrder>();
            var failed = false;
            try
            {
                people = await clsMoghayeratOrder.GetAllAsync(ContextGuid);
            }
            catch (Exception exception)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();

                if (!failed && (people == null || !people.Any()))
                {
                    ((FormCustom.Cache.CacheBaseForm)Owner).ShowMessage(
                    PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                    "پیغام سیستم");
                }
                else if (!failed)
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat31(ContextGuid, people, Access), 1, ReturnedState.ChequeChecks));
            }
        }

        /// <summary>
        /// Loads clsMoghayerat32 rows and opens frmMoghayerat32 without Access, like btn29_OnClick.
        /// </summary>
        public async Task btn32_OnClick(object sender, EventArgs e)
        {
            FormCustom.Waiting.Waiter waiter = new(
                PacketParser.Utilities.GetTranslate("درحال پردازش ..."),
                Owner,
                null,
                true,
                default
            );

            List<clsMoghayerat32> people = new List<clsMoghayerat32>();
            var failed = false;
            try
            {
                people = await clsMoghayerat32.GetAllAsync(ContextGuid);
            }
            catch (Exception exception)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();

                if (!failed && (people == null || !people.Any()))
                {
                    ((FormCustom.Cache.CacheBaseForm)Owner).ShowMessage(
                    PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                    "پیغام سیستم");
                }
                else if (!failed)
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat32(ContextGuid, people), 1, ReturnedState.ChequeChecks));
            }
        }

        /// <summary>
        /// Loads PrdAnbarGardaniReportBusiness rows through
        /// PrdAnbarGardaniBusiness.GetAllMoghayeratInTypeAsync, so the loader sits on a different
        /// class from the item type it returns. The rows open frmMoghayerat33 with Access.
        /// </summary>
        public async Task btn33_OnClick(object sender, EventArgs e)
        {
            FormCustom.Waiting.Waiter waiter = new(
                PacketParser.Utilities.GetTranslate("درحال پردازش ..."),
                Owner,
                null,
                true,
                default
            );

            List<PrdAnbarGardaniReportBusiness> people = new List<PrdAnbarGardaniReportBusiness>();
            var failed = false;
            try
            {
                people = await PrdAnbarGardaniBusiness.GetAllMoghayeratInTypeAsync(ContextGuid);
            }
            catch (Exception exception)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();

                // Example: a load that returns zero rows leaves failed false and Any() false, so
                // the message is shown. A load that returns three rows goes to ShowErrorForm with
                // a tuple of the new form, the short value 1 and ReturnedState.ChequeChecks.
                if (!failed && (people == null || !people.Any()))
                {
                    ((FormCustom.Cache.CacheBaseForm)Owner).ShowMessage(
                    PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                    "پیغام سیستم");
                }
                else if (!failed)
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat33(ContextGuid, people, Access), 1, ReturnedState.ChequeChecks));
            }
        }
    }
}
