/*
 * Runs conflict checks 40 through 46 for the owning form. Each handler shows a wait indicator over
 * Owner while a static loader fetches conflict rows for ContextGuid. Checks 40 to 45 then either
 * report that there is nothing to review or pass a review form built from the rows to
 * ShowErrorForm; check 46 stops after the load. Load exceptions go to WebErrorLog. The handlers
 * use only Owner and ContextGuid from the rest of the partial class and need no call order among
 * themselves. Owner must be both a Form and a CacheBaseForm, because the handlers cast it to each
 * and a failed cast would throw.
 */
using AccountingDal.Fendador;
using clsMoghayerat46 = AccountingUi.Moghayerat.Moghayerat46.clsMoghayerat46;
using AccountingUi.Hesab.ErrorForms;
using AccountingUi.Moghayerat.Moghayerat40;
using AccountingUi.Moghayerat.Moghayerat46;
using EntityCache.Business;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolder
    {
        public async Task btn40_OnClick()
        {
            List<clsMoghayerat40> lstConflict;
            // The waiter lives only for the using block, so it is disposed before the message or
            // the review form appears. The return inside the catch also disposes it.
            using (var waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                // This empty default is overwritten when the load succeeds and is never read when
                // it fails, because the catch returns.
                lstConflict = new List<clsMoghayerat40>();
                try
                {
                    lstConflict = await clsMoghayerat40.GetAllAsync(ContextGuid);
                }
                catch (Exception exception)
                {
                    // Load errors are logged, and the check ends with neither the message nor
                    // the form.
                    WebErrorLog.Instance.StartLog(exception);
                    return;
                }
            }
            // Null or empty both take the message branch: a null result from the loader is caught
            // by the null-conditional, so the review form never opens with nothing in it.
            if (lstConflict?.Any() != true)
            {
                ((CacheBaseForm)Owner).ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
                return;
            }
            // The review form gets the same ContextGuid and the loaded list. The short value 1 and
            // the ReturnedState are handed on unchanged to ShowErrorForm.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat40(ContextGuid, lstConflict), 1,
                ReturnedState.eRefrence));
        }

        /// <summary>
        /// Same steps as check 40, but the review form is frmMoghayerat41 and the state passed on
        /// is eUnauthorizedPriceChangeException instead of eRefrence.
        /// </summary>
        public async Task btn41_OnClick()
        {
            List<clsMoghayerat41> lstConflict;
            using (var waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                lstConflict = new List<clsMoghayerat41>();
                try
                {
                    lstConflict = await clsMoghayerat41.GetAllAsync(ContextGuid);
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    return;
                }
            }
            if (lstConflict?.Any() != true)
            {
                ((CacheBaseForm)Owner).ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
                return;
            }
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat41(ContextGuid, lstConflict), 1,
                ReturnedState.eUnauthorizedPriceChangeException));
        }

        /// <summary>
        /// Follows check 40 step for step, with clsMoghayerat42 rows and frmMoghayerat42.
        /// </summary>
        public async Task btn42_OnClick()
        {
            List<clsMoghayerat42> lstConflict;
            using (var waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                lstConflict = new List<clsMoghayerat42>();
                try
                {
                    lstConflict = await clsMoghayerat42.GetAllAsync(ContextGuid);
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    return;
                }
            }
            if (lstConflict?.Any() != true)
            {
                ((CacheBaseForm)Owner).ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
                return;
            }
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat42(ContextGuid, lstConflict), 1,
                ReturnedState.eRefrence));
        }

        /// <summary>
        /// Check 43 has no row class of its own. It loads ProductCompactBusiness items through the
        /// attribute-conflict query and shows them in frmMoghayerat43.
        /// </summary>
        public async Task btn43_OnClick()
        {
            List<ProductCompactBusiness> lstConflict;
            using (var waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                lstConflict = new List<ProductCompactBusiness>();
                try
                {
                    lstConflict = await ProductCompactBusiness.GetAllAttributeConflictAsync(ContextGuid);
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    return;
                }
            }
            if (lstConflict?.Any() != true)
            {
                ((CacheBaseForm)Owner).ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
                return;
            }
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat43(ContextGuid, lstConflict), 1,
                ReturnedState.eRefrence));
        }

        /// <summary>
        /// Follows check 40 step for step, with clsMoghayerat44 rows and frmMoghayerat44.
        /// </summary>
        public async Task btn44_OnClick()
        {
            List<clsMoghayerat44> lstConflict;
            using (var waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                lstConflict = new List<clsMoghayerat44>();
                try
                {
                    lstConflict = await clsMoghayerat44.GetAllAsync(ContextGuid);
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    return;
                }
            }
            if (lstConflict?.Any() != true)
            {
                ((CacheBaseForm)Owner).ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
                return;
            }
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat44(ContextGuid, lstConflict), 1,
                ReturnedState.eRefrence));
        }

        /// <summary>
        /// Check 45 uses the same ProductCompactBusiness type as check 43, but fills it through the
        /// attribute-relation query and shows it in frmMoghayerat45.
        /// </summary>
        public async Task btn45_OnClick()
        {
            List<ProductCompactBusiness> lstConflict;
            using (var waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                lstConflict = new List<ProductCompactBusiness>();
                try
                {
                    lstConflict = await ProductCompactBusiness.GetAllAttributeRelationConflictAsync(ContextGuid);
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    return;
                }
            }
            if (lstConflict?.Any() != true)
            {
                ((CacheBaseForm)Owner).ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
                return;
            }
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat45(ContextGuid, lstConflict), 1,
                ReturnedState.eRefrence));
        }

        /// <summary>
        /// Check 46 runs its load under the waiter and logs any failure. It shows neither the
        /// empty-data message nor a review form.
        /// </summary>
        public async Task btn46_OnClick()
        {
            using (var waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                // The clsMoghayerat46 alias at the top of the file binds this name to the type in
                // the Moghayerat46 namespace. The list is scoped to the using block.
                List<clsMoghayerat46> result = new List<clsMoghayerat46>();
                try
                {
                    result = await clsMoghayerat46.GetAllAsync(ContextGuid);
                }
                catch (Exception exception)
                {
                    // With no return here, control leaves the using block the same way on success
                    // and on failure, and the waiter is disposed either way.
                    WebErrorLog.Instance.StartLog(exception);
                }
            }
        }
    }
}
