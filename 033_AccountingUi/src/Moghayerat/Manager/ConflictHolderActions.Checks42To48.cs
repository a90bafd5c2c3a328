using AccountingDal.Fendador;
using clsMoghayerat46 = AccountingDal.Fendador.clsMoghayerat46;
using clsMoghayerat48 = AccountingUi.Moghayerat.Moghayerat48.clsMoghayerat48;
using AccountingUi.Hesab.ErrorForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Classes;
using AccountingUi.Moghayerat.Moghayerat46;
using AccountingUi.Moghayerat.Moghayerat47;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Records.Kardex;

namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolderActions
    {

#if OTHER_VERSION // another version of check 42's action; the one built is ConflictHolderActions.Checks36To42.cs's
        /// <summary>
        /// Each handler runs one check: show a waiter, load the conflicts, then either mark the
        /// check passed or open the correction form. The handlers share this shape and differ only
        /// in the loader and the form they use.
        /// </summary>
        public async Task btn42_OnClick(ConflictHolder holder)
        {
            #region Wait
            // The null-forgiving operator only silences the compiler; a null holder still throws
            // here, before the waiter exists and outside the try.
            var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder!.Owner);
            #endregion
            // Starts as an empty list, so it stays non-null when the loader throws before
            // assigning.
            var list = new List<clsMoghayerat42>();
            var failed = false;
            try
            {
                list = await clsMoghayerat42.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception exception)
            {
                // A failed load is logged and ends the check with neither result shown.
                WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                // The waiter is disposed before either result UI opens, so it never stays over the
                // success notice or the correction form.
                waiter?.Dispose();
                // This is true for both a null and an empty result. A load that threw is skipped
                // here, so it is not reported as a pass.
                if (!failed && list?.Any() != true)
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed) ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmMoghayerat42(holder.ContextGuid, list), 1, ReturnedState.Conflict));
            }
        }
#endif
        public async Task btn43_OnClick(ConflictHolder holder)
        {
            #region Wait
            var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder!.Owner);
            #endregion
            var list = new List<ProductCompactBusiness>();
            var failed = false;
            try
            {
                // This loader takes no token, unlike the clsMoghayerat loaders, so holder.Token
                // cannot cancel it.
                list = await ProductCompactBusiness.GetAllAttributeConflictAsync(holder.ContextGuid);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                if (!failed && list?.Any() != true)
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed) ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmMoghayerat43(holder.ContextGuid, list), 1, ReturnedState.Conflict));
            }
        }
        public async Task btn44_OnClick(ConflictHolder holder)
        {
            #region Wait
            var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder!.Owner);
            #endregion
            var list = new List<clsMoghayerat44>();
            var failed = false;
            try
            {
                list = await clsMoghayerat44.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                if (!failed && list?.Any() != true)
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed) ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmMoghayerat44(holder.ContextGuid, list), 1, ReturnedState.Conflict));
            }
        }
        public async Task btn45_OnClick(ConflictHolder holder)
        {
            #region Wait
            var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder!.Owner);
            #endregion
            var list = new List<ProductCompactBusiness>();
            var failed = false;
            try
            {
                // Like the attribute-conflict loader, this one is not given holder.Token.
                list = await ProductCompactBusiness.GetAllAttributeRelationConflictAsync(holder.ContextGuid);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                if (!failed && list?.Any() != true)
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed) ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmMoghayerat45(holder.ContextGuid, list), 1, ReturnedState.Conflict));
            }
        }
        public async Task btn46_OnClick(ConflictHolder holder)
        {
            #region Wait
            var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder!.Owner);
            #endregion
            var list = new List<clsMoghayerat46>();
            var failed = false;
            try
            {
                list = await clsMoghayerat46.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                if (!failed && list?.Any() != true)
                {
                    // This form is also given holder.Access, so it opens with the user's access
                    // where the check needs it.
                    HandleSuccessAction(holder);
                }
                else if (!failed) ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmMoghayerat46(holder.ContextGuid, list, holder.Access), 1, ReturnedState.Conflict));
            }
        }
        public async Task btn47_OnClick(ConflictHolder holder)
        {
            #region Wait
            var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder!.Owner);
            #endregion
            // Starts as null rather than an empty list, because the loader returns an IEnumerable.
            // The null-conditional Any below covers a null result.
            IEnumerable<KardexConflictRecord> list = null;
            var failed = false;
            try
            {
                list = await KardexBusiness.GetAllConflictsAsync(holder.ContextGuid);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                // Any() may enumerate a lazy sequence once here, and ToList() below enumerates it
                // again.
                if (!failed && list?.Any() != true)
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed) ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmMoghayerat47(holder.ContextGuid, list.ToList(), holder.Access), 1, ReturnedState.Conflict));
            }
        }
        public async Task btn48_OnClick(ConflictHolder holder)
        {
            #region Wait
            var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder!.Owner);
            #endregion
            var list = new List<clsMoghayerat48>();
            var failed = false;
            try
            {
                list = await clsMoghayerat48.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                if (!failed && list?.Any() != true)
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed) ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmMoghayerat48(holder.ContextGuid, list), 1, ReturnedState.Conflict));
            }
        }
    }
}
