using AccountingDal.Fendador;
using AccountingUi.Hesab.ErrorForms;
using AccountingUi.Moghayerat.DocumentError;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Products;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DocumentWithoutSanadViewModel = AccountingUi.Moghayerat.DocumentError.DocumentWithoutSanadViewModel;
using frmMoghayerat60 = AccountingUi.Moghayerat.Moghayerat60.frmMoghayerat60;
using clsMoghayerat57 = AccountingUi.Moghayerat.Moghayerat57.clsMoghayerat57;
using MoghayeratTuple = System.Tuple<FormCustom.Cache.CacheBaseForm, short, PacketParser.Entities.ReturnedState>;

namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolderActions
    {
#if OTHER_VERSION // another version of check 54's action; the one built is ConflictHolderActions.Checks48To54.cs's
        /// <summary>
        /// Shared pattern for every check below: show a busy indicator, run the query, log any
        /// exception, then report success when nothing came back or open the conflict form with the
        /// rows.
        /// </summary>
        private async Task btn54_OnClick(ConflictHolder holder)
        {
            // The indicator is owned by holder.Owner and is disposed in finally, so it closes
            // whether the query finishes or throws.
            var wtr = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                holder.Owner);
            // Starts as an empty list, so the result check in finally always has a list to test.
            List<clsMoghayerat54> result = new List<clsMoghayerat54>();
            var failed = false;
            try
            {
                result = await clsMoghayerat54.GetAllAsync(holder.ContextGuid, holder.Token);

            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;

            }
            finally
            {
                // The indicator is disposed before the outcome is shown, so it never sits over the
                // success message or the conflict form.
                wtr?.Dispose();
                // "!= true" sends both null and an empty list to the success path; only a list
                // with at least one row opens the form.
                if (!failed && result?.Any() != true)
                {
                    this.HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    this.ShowErrorForm(new MoghayeratTuple(new frmMoghayerat54(holder.ContextGuid, result), 1, ReturnedState.ERROR));
                }
            }
        }
#endif

        private async Task btn55_OnClick(ConflictHolder holder)
        {
            var wtr = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                holder.Owner);
            // Starts as an empty list, like check 54.
            List<ProductGroupConflictModel> result = new List<ProductGroupConflictModel>();
            var failed = false;
            try
            {
                result = await ProductBusiness.GetAllProductGroupConflictAsync(holder.ContextGuid, holder.Token);

            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;

            }
            finally
            {
                wtr?.Dispose();
                if (!failed && result?.Any() != true)
                {
                    this.HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    this.ShowErrorForm(new MoghayeratTuple(new frmMoghayerat55(holder.ContextGuid, result,
                        holder.Access), 1, ReturnedState.ERROR));
                }
            }
        }

        private async Task btn56_OnClick(ConflictHolder holder)
        {
            var wtr = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                holder.Owner);
            // Starts as null; the null-conditional Any() in finally treats a null result the
            // same as one that found no conflicts.
            IEnumerable<ViewSanadDetailBusiness> result = null;
            var failed = false;
            try
            {
                result = await ViewSanadDetailBusiness.GetAllTafsilConflictAsync(holder.ContextGuid, holder.Token);

            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;

            }
            finally
            {
                wtr?.Dispose();
                if (!failed && result?.Any() != true)
                {
                    this.HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    this.ShowErrorForm(
                        new MoghayeratTuple(
                            new frmMoghayerat56(holder.ContextGuid, result?.ToList(),
                                holder.Access), 1, ReturnedState.ERROR
                        ));

                }
            }
        }

        private async Task btn57_OnClick(ConflictHolder holder)
        {
            var wtr = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                holder.Owner);
            IEnumerable<clsMoghayerat57> result = null;
            var failed = false;
            try
            {
                result = await clsMoghayerat57.GetAllAsync(holder.ContextGuid, holder.Token);

            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;

            }
            finally
            {
                wtr?.Dispose();
                if (!failed && result?.Any() != true)
                {
                    this.HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    this.ShowErrorForm(new MoghayeratTuple(new frmMoghayerat57(holder.ContextGuid, result?.ToList()), 1, ReturnedState.ERROR));
                }
            }
        }

        private async Task btn58_OnClick(ConflictHolder holder)
        {
            var wtr = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                holder.Owner);
            IEnumerable<ProductMicroBusiness> result = null;
            var failed = false;
            try
            {
                // Unlike the checks above, this query gets no cancellation token from holder.
                result = await ProductMicroBusiness.GetAllDiscountDateConflictAsync(holder.ContextGuid);

            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;

            }
            finally
            {
                wtr?.Dispose();
                if (!failed && result?.Any() != true)
                {
                    this.HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    this.ShowErrorForm(new MoghayeratTuple(new frmMoghayerat58(holder.ContextGuid, result?.ToList(), holder.Access), 1, ReturnedState.ERROR));
                }
            }
        }

        private async Task btn60_OnClick(ConflictHolder holder)
        {
            var wtr = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                holder.Owner);
            IEnumerable<ProductInvalidParentKardexModel> result = null;
            var failed = false;
            try
            {
                // Like check 58, this query gets no cancellation token from holder.
                result = await ProductMicroBusiness.GetInvalidParentProductKardexAsync(holder.ContextGuid);

            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;

            }
            finally
            {
                wtr?.Dispose();
                if (!failed && result?.Any() != true)
                {
                    this.HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    this.ShowErrorForm(new MoghayeratTuple(new frmMoghayerat60(holder.ContextGuid, result?.ToList(), holder.Access), 1, ReturnedState.ERROR));
                }
            }
        }

        private async Task DocumentWithoutSanad_OnClick(ConflictHolder holder)
        {
            // Here the indicator is owned by a using block rather than by finally, so it is
            // disposed only after finally has shown the success message or the error form.
            using (var wtr = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                holder.Owner))
            {
                List<DocumentWithoutSanadViewModel> result = new List<DocumentWithoutSanadViewModel>();
                var failed = false;
                try
                {
                    result = await DocumentWithoutSanadViewModel.GetAllDocumentWithoutSanadAsync(holder.ContextGuid, holder.Token);
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    failed = true;

                }
                finally
                {
                    // "== false" is true only for a list with no rows. A null result skips the
                    // success path and goes to the error form.
                    if (!failed && result?.Any() == false)
                    {
                        this.HandleSuccessAction(holder);
                    }
                    else if (!failed)
                    {
                        this.ShowErrorForm(new MoghayeratTuple(new AccountingUi.Moghayerat.DocumentError.frmDocumentError(holder.ContextGuid, result), 1, ReturnedState.ERROR));
                    }
                }
            }
        }

    }

}
