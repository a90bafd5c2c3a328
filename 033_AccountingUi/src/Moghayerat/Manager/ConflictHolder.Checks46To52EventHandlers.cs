/*
 * Runs seven data-consistency checks, one per button handler, each against the context identified
 * by ContextGuid. Every handler follows the same path. A Waiter tied to Owner stays up while the
 * query is awaited. An exception is logged and ends the handler silently. A null or empty result
 * shows a no-data notice on Owner. Otherwise a review form, wrapped in a Tuple with the short 1
 * and a ReturnedState, goes to ShowErrorForm. The handlers read ContextGuid and Owner, most also
 * read Access, and they need no call order among themselves.
 */
using AccountingUi.Moghayerat.Moghayerat46;
using AccountingUi.Moghayerat.Moghayerat47;
using AccountingUi.Moghayerat.Moghayerat49;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using FormCustom.Cache;
using FormCustom.Waiting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;
using PacketParser.Records.Kardex;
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
        /// Check 46 starts with an empty list that is replaced by whatever GetAllAsync returns,
        /// which may be null.
        /// </summary>
        private async Task btn46_OnClick(object sender, EventArgs args)
        {
            var conflicts = new List<clsMoghayerat46>();
            // In checks 46 to 51 the using block ends before the notice or form appears, so the
            // processing indicator is already closed when the user sees either.
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner))
            {
                try
                {
                    conflicts = await clsMoghayerat46.GetAllAsync(ContextGuid);
                }
                catch (Exception ex)
                {
                    // The exception is only logged and the user gets no message. The return leaves
                    // through the using block, so the Waiter is still disposed.
                    ex.StartLog();
                    return;
                }
            }

            // A null result and an empty result both land here.
            if (conflicts?.Any() != true)
            {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                return;
            }

            // The short 1 and ReturnedState.Resume go to ShowErrorForm unchanged. Checks 46 to 51
            // all pass Resume, while check 52 passes Show.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat46(ContextGuid, conflicts, Access), (short)1,
                ReturnedState.Resume));
        }

        /// <summary>
        /// Runs a check and opens its review form when it finds anything. The result starts as
        /// null, not an empty list.
        /// </summary>
        private async Task btn47_OnClick(object sender, EventArgs args)
        {
            IEnumerable<KardexConflictRecord> conflicts = null;
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner))
            {
                try
                {
                    // The call returns an IEnumerable that is walked by Any below and again by
                    // ToList when the form is built. A deferred sequence would therefore be
                    // evaluated twice.
                    conflicts = await KardexBusiness.GetAllConflictsAsync(ContextGuid);
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return;
                }
            }

            if (conflicts?.Any() != true)
            {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                return;
            }

            // ToList materializes the sequence before it is handed to frmMoghayerat47.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat47(ContextGuid, conflicts.ToList(), Access), (short)1,
                ReturnedState.Resume));
        }

        /// <summary>
        /// Same flow as check 46, with clsMoghayerat48 rows and frmMoghayerat48.
        /// </summary>
        private async Task btn48_OnClick(object sender, EventArgs args)
        {
            var conflicts = new List<clsMoghayerat48>();
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner))
            {
                try
                {
                    conflicts = await clsMoghayerat48.GetAllAsync(ContextGuid);
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return;
                }
            }

            if (conflicts?.Any() != true)
            {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                return;
            }

            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat48(ContextGuid, conflicts, Access), (short)1,
                ReturnedState.Resume));
        }

        /// <summary>
        /// Same flow as check 46, with clsMoghayerat49 rows and frmMoghayerat49.
        /// </summary>
        private async Task btn49_OnClick(object sender, EventArgs args)
        {
            var conflicts = new List<clsMoghayerat49>();
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner))
            {
                try
                {
                    conflicts = await clsMoghayerat49.GetAllAsync(ContextGuid);
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return;
                }
            }

            if (conflicts?.Any() != true)
            {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                return;
            }

            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat49(ContextGuid, conflicts, Access), (short)1,
                ReturnedState.Resume));
        }

        /// <summary>
        /// Check 50 gets its rows from OrderBusiness as OrderReportBusiness items rather than from
        /// a dedicated row class.
        /// </summary>
        private async Task btn50_OnClick(object sender, EventArgs args)
        {
            var conflicts = new List<OrderReportBusiness>();
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner))
            {
                try
                {
                    conflicts = await OrderBusiness.GetAllMoghayerat50Async(ContextGuid);
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return;
                }
            }

            if (conflicts?.Any() != true)
            {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                return;
            }

            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat50(ContextGuid, conflicts, Access), (short)1,
                ReturnedState.Resume));
        }

        private async Task btn51_OnClick(object sender, EventArgs args)
        {
            var conflicts = new List<KardexAndAccountConflictRecord>();
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner))
            {
                try
                {
                    // The null-conditional ToList keeps a null result null instead of throwing, so
                    // the emptiness test below reports it as no data.
                    conflicts = (await GlobalReportBusiness.GetAllKardexAndAccountConflictAsync(ContextGuid))
                        ?.ToList();
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return;
                }
            }

            if (conflicts?.Any() != true)
            {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                return;
            }

            // Unlike checks 46 to 50, this form is built without Access.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat51(ContextGuid, conflicts), (short)1,
                ReturnedState.Resume));
        }


        /// <summary>
        /// Check 52 puts the notice and the form call inside the using block, so the Waiter stays
        /// open until ShowErrorForm returns. It also wraps the whole flow in an outer try.
        /// </summary>
        private async Task btn52_OnClick(object sender, EventArgs args)
        {
            try
            {
                using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner))
                {
                    List<BarcodeModel> result = null;
                    try
                    {
                        // An exception here is logged and ends the check with neither the message
                        // nor the form.
                        result = (await ProductBusiness.GetIncorrectBarcodesAsync(ContextGuid))?.ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.StartLog();
                        return;
                    }

                    if (result?.Any() != true)
                    {
                        Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                        return;
                    }

                    // ReturnedState.Show is passed here, where the other six checks pass Resume,
                    // and Access is not given to the form.
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat52(ContextGuid, result?.ToList()), (short)1,
                        ReturnedState.Show));
                }
            }
            catch (Exception ex)
            {
                // This catches anything thrown outside the inner query, such as by the Waiter,
                // ShowMessage, the form constructor or ShowErrorForm, and only logs it.
                ex.StartLog();
            }
        }

    }
}
