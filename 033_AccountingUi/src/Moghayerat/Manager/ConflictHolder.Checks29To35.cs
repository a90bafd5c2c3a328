/*
 * Handlers for checks 29 to 34 share one flow: show a wait indicator over Owner, load the
 * discrepancy rows for ContextGuid, and then either show the no-data message or pass ShowErrorForm
 * a tuple of the review form, the value 1 and a ReturnedState. A thrown load is logged through
 * Serilog and the method returns early, so the user sees neither result. Unlike the event-handler
 * files, these methods take no sender or event arguments and need no failed flag, because the
 * early return does that flag's job.
 */
using AccountingDal.Fendador;
using AccountingUi.Hesab.ErrorForms;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using FormCustom.Waiting;
using Microsoft.Extensions.DependencyInjection;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolder
    {
        /// <summary>
        /// Loads rows through ChequeMOperationBusiness.GetAllAvalDoreMoghyerat and opens
        /// frmMoghayerat29 without an Access value.
        /// </summary>
        private async Task btn29_OnClick()
        {
            // The using declaration keeps the wait indicator up until the method returns, so it
            // stays shown while the message or review form call runs.
            using var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner);
            var rsl = new List<MoghayeratChequeAvalDoreModel>();
            try
            {
                // Passing default as the token means this load cannot be cancelled once started.
                rsl = await ChequeMOperationBusiness.GetAllAvalDoreMoghyerat(ContextGuid, ct: default);

            }
            catch (Exception exception)
            {
                // The failure is logged, and the check ends with neither the message nor the
                // form.
                Log.Error(exception, "");
                // Returning here still disposes the waiter, because the using declaration runs its
                // Dispose on every exit from the method.
                return;
            }

            // Null and empty both count as nothing to review, because null?.Any() yields null,
            // which is not equal to true.
            if (rsl?.Any() != true)
            {
                Owner.ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),"پیغام سیستم");
            }
            else
            {
                // The review form only ever receives a non-empty list.
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(
                    new frmMoghayerat29(ContextGuid, rsl), 1, ReturnedState.Moghayerat29Error));
            }
        }

        /// <summary>
        /// Loads rows through ViewSanadDetailBusiness.GetAllSanadOutOfFinancialPeriodAsync, which
        /// yields an IEnumerable rather than a list, so the result is copied into a list before the
        /// form gets it.
        /// </summary>
        private async Task btn30_OnClick()
        {
            using var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner);
            var rsl = new List<ViewSanadDetailBusiness>();
            try
            {
                IEnumerable<ViewSanadDetailBusiness> lst = await ViewSanadDetailBusiness.GetAllSanadOutOfFinancialPeriodAsync(ContextGuid, token: default);
                // A null sequence is kept as null rather than passed to ToList, and the check
                // below treats it as no data.
                rsl = lst != null ? lst.ToList() : null;

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return;
            }

            // For example, an empty list gives Any() false, and false != true holds, so the
            // message is shown; a list with one row gives true and the form opens.
            if (rsl?.Any() != true)
            {
                Owner.ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),"پیغام سیستم");
            }
            else
            {
                // This handler is the only one in this group that passes
                // ReturnedState.Moghayerat30Error; the handlers for forms 29 and 31 to 34 pass
                // Moghayerat29Error.
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(
                    new frmMoghayerat30(ContextGuid, rsl, Access), 1, ReturnedState.Moghayerat30Error));
            }
        }

        /// <summary>
        /// Loads order rows through clsMoghayeratOrder.GetAllAsync, which is called here with
        /// ContextGuid alone and no token argument.
        /// </summary>
        private async Task btn31_OnClick()
        {

            using var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner);
            var rsl = new List<clsMoghayeratOrder>();
            try
            {
                rsl = await clsMoghayeratOrder.GetAllAsync(ContextGuid);

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return;
            }

            if (rsl?.Any() != true)
            {
                Owner.ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),"پیغام سیستم");
            }
            else
            {
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(
                    new frmMoghayerat31(ContextGuid, rsl, Access), 1, ReturnedState.Moghayerat29Error));
            }
        }

        /// <summary>
        /// Form 32, like form 29, is built without Access; forms 30, 31, 33 and 34 receive it.
        /// </summary>
        private async Task btn32_OnClick()
        {

            using var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner);
            var rsl = new List<clsMoghayerat32>();
            try
            {
                rsl = await clsMoghayerat32.GetAllAsync(ContextGuid);

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return;
            }

            if (rsl?.Any() != true)
            {
                Owner.ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),"پیغام سیستم");
            }
            else
            {
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(
                    new frmMoghayerat32(ContextGuid, rsl), 1, ReturnedState.Moghayerat29Error));
            }
        }

        private async Task btn33_OnClick()
        {
            using var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner);
            // The list element type must match what GetAllMoghayeratInTypeAsync returns for the
            // assignment below to compile, and frmMoghayerat33 takes this same list.
            var rsl = new List<PrdAnbarGardaniReportBusiness>();
            try
            {
                // As in the other loaders, the default token leaves this query without
                // cancellation.
                rsl = await PrdAnbarGardaniBusiness.GetAllMoghayeratInTypeAsync(ContextGuid, token: default);

            }
            catch (Exception exception)
            {
                // The empty message template gives a log entry that carries only the exception and
                // no text of its own.
                Log.Error(exception, "");
                return;
            }

            if (rsl?.Any() != true)
            {
                Owner.ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
            }
            else
            {
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(
                    new frmMoghayerat33(ContextGuid, rsl, Access), 1, ReturnedState.Moghayerat29Error));
            }
        }


        /// <summary>
        /// Loads cheque operations through GetAllMoghayeratInSequenceOrderAsync and opens
        /// frmMoghayerat34 with Access.
        /// </summary>
        private async Task btn34_OnClick()
        {
            using var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner);
            var rsl = new List<ChequeMOperationBusiness>();
            try
            {
                rsl = await ChequeMOperationBusiness.GetAllMoghayeratInSequenceOrderAsync(ContextGuid, token: default);

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return;
            }

            // The same null-or-empty test as the other handlers, so frmMoghayerat34 is only
            // created when at least one row came back.
            if (rsl?.Any() != true)
            {
                Owner.ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),"پیغام سیستم");
            }
            else
            {
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(
                    new frmMoghayerat34(ContextGuid, rsl, Access), 1, ReturnedState.Moghayerat29Error));
            }
        }

        private async Task btn35_OnClick()
        {
            using var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner);
            var rsl = new List<clsMoghayerat35>();
        }

    }
}
