/*
 * Seven click handlers, one for each discrepancy check from 34 to 40, share one shape. Each shows
 * a Waiter over Owner, awaits a static fetch of all rows for ContextGuid, and then either reports
 * that there is nothing to review or passes a new review form to ShowErrorForm. A local failed
 * flag is set only in the catch, so the finally block, which runs after success and failure alike,
 * can tell a logged fault apart from an empty result. Every tuple handed to ShowErrorForm holds
 * the form, the short value 1 and a ReturnedState. Only handlers 34 and 36 also pass Access to
 * their form.
 */
using AccountingUi.Moghayerat.Moghayerat34;
using AccountingUi.Moghayerat.Moghayerat35;
using AccountingUi.Moghayerat.Moghayerat36;
using AccountingUi.Moghayerat.Moghayerat37;
using AccountingUi.Moghayerat.Moghayerat38;
using AccountingUi.Moghayerat.Moghayerat39;
using AccountingUi.Moghayerat.Moghayerat40;
using EntityCache.Business.Accounting.Cheque;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolder
    {
        /// <summary>
        /// Loads cheque operations with discrepancies in sequence order and opens their review
        /// form. If there are none, the user gets the no-data message instead.
        /// Errors are logged and never rethrown, so the caller never sees a fault.
        /// </summary>
        private async Task btn34_OnClick(object sender, EventArgs e)
        {
            // The Waiter is created before the try, so the finally block disposes it whether the
            // fetch succeeds or throws, and that happens before any message or form is shown.
            Waiter waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner);
            // Start with an empty list, not null.
            List<ChequeMOperationBusiness> ChequeMs = new List<ChequeMOperationBusiness>();
            // failed stays false unless the catch runs. It is the only thing that keeps the
            // finally block from showing a result after a logged exception.
            var failed = false;
            try
            {
                // On success the fetched list replaces the empty placeholder, whatever its
                // contents.
                ChequeMs = await ChequeMOperationBusiness.GetAllMoghayeratInSequenceOrderAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                // The exception is logged here, and neither result is shown.
                WebErrorLog.Instance.StartLog(ex);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                // A fetch that threw skips both results. The null-conditional covers a fetch that
                // returns null.
                if (!failed && !(ChequeMs?.Any() ?? false))
                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                else if (!failed)
                    ShowErrorForm(new Tuple<System.Windows.Forms.Form, short, ReturnedState>(new frmMoghayerat34(ContextGuid, ChequeMs, Access), 1, ReturnedState.Modified));
            }
        }
        /// <summary>
        /// Same flow as btn34_OnClick, but it fetches clsMoghayerat35 rows and builds
        /// frmMoghayerat35 without Access.
        /// </summary>
        private async Task btn35_OnClick(object sender, EventArgs e)
        {
           
            Waiter waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner);
            List<clsMoghayerat35> chMs = new List<clsMoghayerat35>();
            var failed = false;
            try
            {
                chMs = await clsMoghayerat35.GetAllAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                // Worked cases: if the fetch throws, failed is true and neither branch runs; an
                // empty list makes Any() false, so the message shows; null gives null ?? false, so
                // the message shows; one or more rows skip the message and open the form.
                if (!failed && !(chMs?.Any() ?? false))
                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                else if (!failed)
                    ShowErrorForm(new Tuple<System.Windows.Forms.Form, short, ReturnedState>(new frmMoghayerat35(ContextGuid, chMs), 1, ReturnedState.Modified));
            }
            
        }
        /// <summary>
        /// Like btn34_OnClick this passes Access to its form, but its tuple carries
        /// ReturnedState.Changed rather than Modified.
        /// </summary>
        private async Task btn36_OnClick(object sender, EventArgs e)
        {
            Waiter waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner);
            List<clsMoghayerat36> mt36s = new List<clsMoghayerat36>();
            var failed = false;
            try
            {
                mt36s = await clsMoghayerat36.GetAllAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                // A thrown fetch leaves mt36s as the empty placeholder, which on its own would
                // trigger the no-data message; the failed test is what suppresses it.
                if (!failed && !(mt36s?.Any() ?? false))
                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                else if (!failed)
                    ShowErrorForm(new Tuple<System.Windows.Forms.Form, short, ReturnedState>(new frmMoghayerat36(ContextGuid, mt36s, Access), 1, ReturnedState.Changed));
            }
            
        }
        /// <summary>
        /// Same flow for clsMoghayerat37 rows, with no Access for the form and
        /// ReturnedState.Modified in the tuple.
        /// </summary>
        private async Task btn37_OnClick(object sender, EventArgs e)
        {
            Waiter waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner);
            List<clsMoghayerat37> m37 = new List<clsMoghayerat37>();
            var failed = false;
            try
            {
                m37 = await clsMoghayerat37.GetAllAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                // Logging is the only handling here. The finally block then shows neither the
                // message nor the form, so on this path the user sees only the waiter close.
                WebErrorLog.Instance.StartLog(ex);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                if (!failed && !(m37?.Any() ?? false))
                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                else if (!failed)
                    ShowErrorForm(new Tuple<System.Windows.Forms.Form, short, ReturnedState>(new frmMoghayerat37(ContextGuid,m37), 1, ReturnedState.Modified));
            }
        }
        /// <summary>
        /// This handler and btn36_OnClick are the ones whose tuple uses ReturnedState.Changed. This
        /// form, unlike frmMoghayerat36, gets no Access.
        /// </summary>
        private async Task btn38_OnClick(object sender, EventArgs e)
        {
            Waiter waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner);
            List<clsMoghayerat38> m38s = new List<clsMoghayerat38>();
            var failed = false;
            try
            {
                m38s = await clsMoghayerat38.GetAllAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                if (!failed && !(m38s?.Any() ?? false))
                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                else if (!failed)
                    ShowErrorForm(new Tuple<System.Windows.Forms.Form, short, ReturnedState>(new frmMoghayerat38(ContextGuid,m38s), 1, ReturnedState.Changed));
            }
        }
        /// <summary>
        /// Same flow for clsMoghayerat39 rows, with ReturnedState.Modified and no Access.
        /// </summary>
        private async Task btn39_OnClick(object sender, EventArgs e)
        {
            Waiter waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner);
            List<clsMoghayerat39> m39 = new List<clsMoghayerat39>();
            var failed = false;
            try
            {
                m39 = await clsMoghayerat39.GetAllAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                if (!failed && !(m39?.Any() ?? false))
                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                else if (!failed)
                    ShowErrorForm(new Tuple<System.Windows.Forms.Form, short, ReturnedState>(new frmMoghayerat39(ContextGuid,m39), 1, ReturnedState.Modified));
            }
        }
        /// <summary>
        /// Same flow for clsMoghayerat40 rows, with ReturnedState.Modified and no Access.
        /// </summary>
        private async Task btn40_OnClick(object sender, EventArgs e)
        {
            Waiter waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner);
            List<clsMoghayerat40> m40s = new List<clsMoghayerat40>();
            var failed = false;
            try
            {
                m40s = await clsMoghayerat40.GetAllAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                // The else-if repeats the !failed test, so a non-empty list opens the form only
                // when the fetch itself did not throw.
                if (!failed && !(m40s?.Any() ?? false))
                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                else if (!failed)
                    ShowErrorForm(new Tuple<System.Windows.Forms.Form, short, ReturnedState>(new frmMoghayerat40(ContextGuid, m40s), 1, ReturnedState.Modified));
            }
        }
    }
}
