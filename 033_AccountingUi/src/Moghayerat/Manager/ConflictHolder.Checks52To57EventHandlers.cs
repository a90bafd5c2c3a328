/*
 * Runs six conflict checks, numbered 52 to 57, each from its own async click handler on the shared
 * ConflictHolder. Each handler queries one kind of conflict record for the current ContextGuid
 * while a Waiter is shown over Owner. A failed query is logged through WebErrorLog and ends the
 * handler. A null or empty result shows a translated message instead. Otherwise the handler builds
 * that check's form and passes it to ShowErrorForm. The handlers share ContextGuid and Owner, and
 * checks 53, 55 and 56 also pass Access into their forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Moghayerat.AdvanceMoghayerat;
using AccountingUi.Moghayerat.Moghayerat52;
using AccountingUi.Moghayerat.Moghayerat53;
using AccountingUi.Moghayerat.Moghayerat54;
using AccountingUi.Moghayerat.Moghayerat55;
using AccountingUi.Moghayerat.Moghayerat56;
using AccountingUi.Moghayerat.Moghayerat57;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;
using PacketParser.Records;

namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolder
    {
        /// <summary>
        /// Each handler follows the same order: fetch under a waiter, log a failure and stop, else
        /// either report that there is nothing to review or open that check's form.
        /// </summary>
        private async Task btn52_OnClick(object sender, EventArgs e)
        {
            // The empty list is only a starting value, because the fetch below replaces it. When
            // the query itself returns null, the ?.ToList() turns that null into a null lst.
            var lst = new List<BarcodeModel>();
            // Disposing the waiter at the end of this block takes the wait indicator down before
            // any message or form appears. This also happens on the early return from the catch.
            using (var waiter =
                new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner))
            {
                // An exception from the query is logged and ends the check with neither the "no
                // data" message nor the window.
                try
                {
                    lst = (await EntityCache.Business.BarcodeBusiness.GetAllConflictsAsync(ContextGuid))
                        ?.ToList();
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    return;
                }
            }

            // Null-coalescing to true treats both a null list and an empty list as "nothing
            // found", so a null fetch shows the message instead of opening the window.
            if (!lst?.Any() ?? true)
            {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));

                return;
            }

            // The form is wrapped with the short value 1 and ReturnedState.LargeType, the same
            // pair every handler in this file uses, and ShowErrorForm takes it from there.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat52(ContextGuid, lst), 1,
                ReturnedState.LargeType));
        }

        private async Task btn53_OnClick(object sender, EventArgs e)
        {
            var lst = new List<DocumentRoundMismatchRecord>();
            using (var waiter =
                new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner))
            {
                try
                {
                    // The ?.ToList() keeps a null query result as null, so the check below reports
                    // it as having nothing to review.
                    lst = (await GlobalReportBusiness.GetAllDocumentRoundMismatchAsync(ContextGuid))?.ToList();
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    return;
                }
            }

            if (!lst?.Any() ?? true)
            {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));

                return;
            }

            // Unlike check 52, this form also receives Access alongside the context and the
            // records.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat53(ContextGuid, lst, Access), 1,
                ReturnedState.LargeType));
        }

        private async Task btn54_OnClick(object sender, EventArgs e)
        {
            var lst = new List<clsMoghayerat54>();
            using (var waiter =
                new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner))
            {
                try
                {
                    // The result is assigned without conversion, so GetAllAsync already yields a
                    // List here. A null result still reaches the check below as null.
                    lst = await clsMoghayerat54.GetAllAsync(ContextGuid);
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    return;
                }
            }

            // For example, with three records Any() is true, the negation is false and the ??
            // keeps false, so control goes on to open the form.
            if (!lst?.Any() ?? true)
            {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));

                return;
            }


            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat54(ContextGuid, lst), 1,
                ReturnedState.LargeType));
        }

        private async Task btn55_OnClick(object sender, EventArgs e)
        {
            var lst = new List<ProductGroupConflictModel>();
            using (var waiter =
                new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner))
            {
                try
                {
                    // As in check 54, the result is assigned directly as a List. Any exception
                    // from it is logged and the handler returns without showing anything.
                    lst = await ProductBusiness.GetAllProductGroupConflictAsync(ContextGuid);
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    return;
                }
            }

            if (!lst?.Any() ?? true)
            {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));

                return;
            }

            // Access is passed here too, as for checks 53 and 56.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(
                new frmMoghayerat55(ContextGuid, lst, Access), 1, ReturnedState.LargeType));
        }

        private async Task btn56_OnClick(object sender, EventArgs e)
        {
            // This starts as null rather than an empty list.
            IEnumerable<ViewSanadDetailBusiness> lst = null;
            using (var waiter =
                new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner))
            {
                try
                {
                    // The result is kept as a plain sequence and is turned into a list only when
                    // the form is built.
                    lst = await ViewSanadDetailBusiness.GetAllTafsilConflictAsync(ContextGuid);
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    return;
                }
            }

            if (!lst?.Any() ?? true)
            {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));

                return;
            }

            ShowErrorForm(new Tuple<Form, short, ReturnedState>(
                new frmMoghayerat56(ContextGuid, lst?.ToList(), Access), 1,
                ReturnedState.LargeType));
        }

        private async Task btn57_OnClick(object sender, EventArgs e)
        {
            IEnumerable<clsMoghayerat57> lst = null;
            using (var waiter =
                new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner))
            {
                try
                {
                    // As in check 56, the sequence stays unconverted until the form is built. This
                    // form, like those of checks 52 and 54, is built without Access.
                    lst = await clsMoghayerat57.GetAllAsync(ContextGuid);
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    return;
                }
            }

            if (!lst?.Any() ?? true)
            {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));

                return;
            }


            ShowErrorForm(new Tuple<Form, short, ReturnedState>(
                new frmMoghayerat57(ContextGuid, lst?.ToList()), 1, ReturnedState.LargeType));
        }

    }
}
