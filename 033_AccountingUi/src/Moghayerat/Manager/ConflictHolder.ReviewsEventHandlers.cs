/*
 * Each handler shows a waiting indicator over Owner, loads one kind of review rows for
 * this.ContextGuid, then closes the indicator in finally and either shows a "no data" message or
 * opens the matching error form through ShowErrorForm. A thrown exception is logged through
 * WebErrorLog and sets a flag, so that finally block shows neither the message nor the form. All
 * five handlers follow this pattern and differ only in the loader, the row type and the form they
 * open. They need Owner to be a CacheBaseForm and read ContextGuid, and in two cases Access, from
 * the containing class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Moghayerat.DocumentError;
using AccountingUi.Moghayerat.HesabError;
using AccountingUi.Moghayerat.ProductError;
using DevComponents.DotNetBar;
using EntityCache.Business.Products;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser.Entities;

namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolder
    {
        /// <summary>
        /// Loads KolErrorView rows for EnSystem.Accounting and opens them in frmKolError.
        /// </summary>
        public async Task btnKol_OnClick(object sender, EventArgs e)
        {
            // Declared outside try so finally can dispose it; if the Waiter constructor throws, it
            // stays null and the null-conditional Dispose skips it.
            Waiter waiter = null;
            var forms = new List<KolErrorView>();
            // Keeps "the load threw" apart from "the load returned nothing"; without it, a failure
            // would also show the no-data message.
            var failed = false;
            try
            {
                waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), Owner, null);
                // Assigning .value replaces the empty list with the result.
                forms = (await KolErrorView.KolErrorViewAsync(this.ContextGuid, EnSystem.Accounting)).value;
            }
            catch (Exception exception)
            {
                // Exceptions are logged, and neither the message nor the form is shown.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                // Worked cases: a null or empty result makes forms?.Any() yield null or false, ??
                // turns that into false and the negation gives true, so the message shows; three
                // rows give true, negated to false, so the else branch opens the form. The cast
                // throws if Owner is not a CacheBaseForm, and that exception is raised from
                // finally and is not caught here.
                if (!failed && !(forms?.Any() ?? false))
                {
                    ((CacheBaseForm)Owner).ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم");
                }
                else if (!failed)
                {
                    // The tuple hands ShowErrorForm the new form together with
                    // (short)MinStateNeeded.Marked and ReturnedState.Write.
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(
                        new frmKolError(this.ContextGuid, forms),
                        (short)MinStateNeeded.Marked, ReturnedState.Write));
                }
            }
        }

        /// <summary>
        /// Same flow as btnKol_OnClick, but it loads MoeinErrorView rows and opens frmMoeinError.
        /// </summary>
        public async Task btnMoein_OnClick(object sender, EventArgs e)
        {
            Waiter waiter = null;
            var forms = new List<MoeinErrorView>();
            var failed = false;
            try
            {
                waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), Owner, null);
                forms = (await MoeinErrorView.MoeinErrorViewAsync(this.ContextGuid, EnSystem.Accounting)).value;
            }
            catch (Exception exception)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                if (!failed && !(forms?.Any() ?? false))
                {
                    ((CacheBaseForm)Owner).ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم");
                }
                else if (!failed)
                {
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(
                        new frmMoeinError(this.ContextGuid, forms),
                        (short)MinStateNeeded.Marked, ReturnedState.Write));
                }

            }
        }

        /// <summary>
        /// Same flow for DocumentWithoutSanadViewModel rows. Unlike the other loaders, GetAllAsync
        /// takes no EnSystem argument and returns the list directly, without a .value wrapper.
        /// </summary>
        public async Task btnDocumentError_OnClick(object sender, EventArgs e)
        {
            Waiter waiter = null;
            List<DocumentWithoutSanadViewModel> forms = new List<DocumentWithoutSanadViewModel>();
            var failed = false;
            try
            {
                waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), Owner, null);
                forms = await DocumentWithoutSanadViewModel.GetAllAsync(this.ContextGuid);
            }
            catch (Exception exception)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                if (!failed && !(forms?.Any() ?? false))
                {
                    ((CacheBaseForm)Owner).ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم");
                }
                else if (!failed)
                {
                    // Among the four public handlers, only this form also receives this.Access.
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(
                        new frmDocumentError(this.ContextGuid, forms, this.Access),
                        (short)MinStateNeeded.Marked, ReturnedState.Write));
                }
            }
        }

        /// <summary>
        /// Same flow for ProductAttributeErrorView rows, opened in frmProductAttributeError.
        /// </summary>
        public async Task btnProductAttribute_OnClick(object sender, EventArgs e)
        {
            Waiter waiter = null;
            var forms = new List<ProductAttributeErrorView>();
            var failed = false;
            try
            {
                waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), Owner, null);
                forms = (await ProductAttributeErrorView.ProductAttributeErrorViewAsync(this.ContextGuid, EnSystem.Accounting)).value;
            }
            catch (Exception exception)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                if (!failed && !(forms?.Any() ?? false))
                {
                    ((CacheBaseForm)Owner).ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم");
                }
                else if (!failed)
                {
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(
                        new frmProductAttributeError(this.ContextGuid, forms),
                        (short)MinStateNeeded.Marked, ReturnedState.Write));
                }
            }
        }

        /// <summary>
        /// Private handler that loads ProductMicroBusiness items from
        /// GetAllDiscountDateConflictAsync and, like the document handler, passes Access to its
        /// form.
        /// </summary>
        private async Task btn58_OnClick(object sender, EventArgs e)
        {
            Waiter waiter = null;
            // Starts as null, unlike the other handlers; the null-conditional in finally guards a
            // null result.
            IEnumerable<ProductMicroBusiness> forms = null;
            var failed = false;
            try
            {
                waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), Owner, null);
                forms = await ProductMicroBusiness.GetAllDiscountDateConflictAsync(this.ContextGuid);
            }
            catch (Exception exception)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                // A null result goes to the message branch here, the same as an empty one, so
                // later code never sees a null forms.
                if (!failed && !(forms?.Any()??false))
                {
                    ((CacheBaseForm)Owner).ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم");
                }
                else if (!failed)
                {
                    // ToList is reached only when forms is non-null and has at least one item,
                    // because the null and empty cases take the message branch.
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(
                        new frmMoghayerat58(this.ContextGuid, forms.ToList(), this.Access),
                        (short)MinStateNeeded.Marked, ReturnedState.Write));
                }
            }
        }

    }
}
