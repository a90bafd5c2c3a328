/*
 * Runs consistency checks 30 to 36. Each check queries one kind of record for the holder's context
 * and either reports a pass or opens a form listing the rows it found. Every method follows the
 * same path: it shows a waiting indicator on holder.Owner, awaits one static fetch, and then, in
 * the finally block, calls either HandleSuccessAction(holder) or ShowErrorForm. A null or empty
 * result counts as a pass. Any rows produce a form paired with the value 1 and
 * ReturnedState.AtLeastOneTransaction. A fetch that throws is logged through WebErrorLog and sets
 * a local failed flag, so neither outcome is shown.
 */
using AccountingDal.Fendador;
using clsMoghayeratOrder = AccountingDal.Fendador.clsMoghayeratOrder;
using AccountingUi.Hesab.ErrorForms;
using AccountingUi.Moghayerat.Moghayerat31;
using EntityCache.Business.Accounting;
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
        /// <summary>
        /// Check 30 fetches with the default token, so unlike checks 31, 32, 34, 35 and 36 it
        /// cannot be cancelled through holder.Token; only check 33 shares this.
        /// </summary>
        public async Task btn30_OnClick(ConflictHolder holder)
        {
            // The waiter lives for the whole using block, so it is still in place while
            // HandleSuccessAction or ShowErrorForm runs in the finally block, and it is disposed
            // only after they return.
            using (FormCustom.Waiting.Waiter waiter = new FormCustom.Waiting.Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), holder.Owner))
            {
                var data = new List<ViewSanadDetailBusiness>();
                var failed = false;

                // If the fetch throws, the exception is logged and the check ends with neither
                // result shown.
                try
                {
                    var _data = await ViewSanadDetailBusiness.GetAllSanadOutOfFinancialPeriodAsync(holder.ContextGuid, default);
                    // A null sequence stays null rather than becoming an empty list; the finally
                    // block treats both the same, as a pass. For example, a result of three rows
                    // is copied into a list and opens frmMoghayerat30 with those three rows.
                    data = _data != null ? _data.ToList() : null;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    // The flag is needed because finally runs after the catch; without it, the
                    // untouched empty list from the declaration would be reported as a pass.
                    failed = true;
                }
                finally
                {
                    // The failed test comes first, and Any() is reached only when data is not
                    // null, because || short-circuits on a null list.
                    if (!failed && (data == null || !data.Any()))
                    {
                        HandleSuccessAction(holder);
                    }
                    else if (!failed)
                    {
                        // The short value 1 is the same in every check.
                        ShowErrorForm(new Tuple<FormCustom.Cache.CacheBaseForm, short, ReturnedState>(
                          new frmMoghayerat30(holder.ContextGuid, data, holder.Access),
                          1, ReturnedState.AtLeastOneTransaction));
                    }
                }
            }
        }

        /// <summary>
        /// Check 31 awaits clsMoghayeratOrder.GetAllAsync, which uses the alias declared at the
        /// top, and hands the result to frmMoghayerat31 when it has rows.
        /// </summary>
        public async Task btn31_OnClick(ConflictHolder holder)
        {
            using (FormCustom.Waiting.Waiter waiter = new FormCustom.Waiting.Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), holder.Owner))
            {
                var data = new List<clsMoghayeratOrder>();
                var failed = false;

                try
                {
                    // Cancellation through holder.Token surfaces as an exception, which is caught
                    // and logged below; neither result is then shown.
                    var _data = await clsMoghayeratOrder.GetAllAsync(holder.ContextGuid, holder.Token);
                    // The fetched list is assigned as is, so the form gets the same list instance
                    // the query returned.
                    data = _data;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    failed = true;
                }
                finally
                {
                    if (!failed && (data == null || !data.Any()))
                    {
                        HandleSuccessAction(holder);
                    }
                    else if (!failed)
                    {
                        // The form receives the context GUID, the rows and holder.Access; the
                        // tuple's third item records that at least one row was found.
                        ShowErrorForm(new Tuple<FormCustom.Cache.CacheBaseForm, short, ReturnedState>(
                          new frmMoghayerat31(holder.ContextGuid, data, holder.Access),
                          1, ReturnedState.AtLeastOneTransaction));
                    }
                }
            }
        }

        /// <summary>
        /// Check 32 differs from most checks in that its form is built without holder.Access; check
        /// 35 is the only other such case.
        /// </summary>
        public async Task btn32_OnClick(ConflictHolder holder)
        {
            using (FormCustom.Waiting.Waiter waiter = new FormCustom.Waiting.Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), holder.Owner))
            {
                var data = new List<clsMoghayerat32>();
                var failed = false;

                try
                {
                    // Passes holder.Token, so a cancelled run ends in the catch block, is logged,
                    // and shows neither a pass nor a form.
                    var _data = await clsMoghayerat32.GetAllAsync(holder.ContextGuid, holder.Token);
                    data = _data;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    failed = true;
                }
                finally
                {
                    // With one row or more, the second branch builds frmMoghayerat32 from just the
                    // context and the rows.
                    if (!failed && (data == null || !data.Any()))
                    {
                        HandleSuccessAction(holder);
                    }
                    else if (!failed)
                    {
                        ShowErrorForm(new Tuple<FormCustom.Cache.CacheBaseForm, short, ReturnedState>(
                          new frmMoghayerat32(holder.ContextGuid, data), 1, ReturnedState.AtLeastOneTransaction));
                    }
                }
            }
        }

        /// <summary>
        /// Check 33 calls PrdAnbarGardaniBusiness but gets back PrdAnbarGardaniReportBusiness rows.
        /// Like check 30, it passes the default token instead of holder.Token.
        /// </summary>
        public async Task btn33_OnClick(ConflictHolder holder)
        {
            using (FormCustom.Waiting.Waiter waiter = new FormCustom.Waiting.Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), holder.Owner))
            {
                var data = new List<PrdAnbarGardaniReportBusiness>();
                var failed = false;

                try
                {
                    var _data = await PrdAnbarGardaniBusiness.GetAllMoghayeratInTypeAsync(holder.ContextGuid, default);
                    data = _data;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    // As in every check, a failed fetch leaves data as the empty list from its
                    // declaration, and only this flag stops it from counting as a pass.
                    failed = true;
                }
                finally
                {
                    // An empty report means the check passed; one or more rows open
                    // frmMoghayerat33 with holder.Access.
                    if (!failed && (data == null || !data.Any()))
                    {
                        HandleSuccessAction(holder);
                    }
                    else if (!failed)
                    {
                        ShowErrorForm(new Tuple<FormCustom.Cache.CacheBaseForm, short, ReturnedState>(
                          new frmMoghayerat33(holder.ContextGuid, data, holder.Access), 1, ReturnedState.AtLeastOneTransaction));
                    }
                }
            }
        }

        /// <summary>
        /// Check 34 runs GetAllMoghayeratInSequenceOrderAsync on ChequeMOperationBusiness and, when
        /// any rows come back, lists them in frmMoghayerat34 together with holder.Access.
        /// </summary>
        public async Task btn34_OnClick(ConflictHolder holder)
        {
            using (FormCustom.Waiting.Waiter waiter = new FormCustom.Waiting.Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), holder.Owner))
            {

                // The list type is written with its full namespace, so this check needs no using
                // directive for the cheque namespace.
                var data = new List<EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness>();
                var failed = false;

                try
                {
                    // The query runs with holder.Token, so it can be cancelled. A cancellation is
                    // logged and shows neither result.
                    var _data = await EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness.GetAllMoghayeratInSequenceOrderAsync(holder.ContextGuid, holder.Token);
                    data = _data;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    failed = true;
                }
                finally
                {
                    if (!failed && (data == null || !data.Any()))
                    {
                        HandleSuccessAction(holder);
                    }
                    else if (!failed)
                    {
                        // Builds the form with the cheque rows, then hands it to ShowErrorForm
                        // with the same 1 and AtLeastOneTransaction pair as the other checks.
                        ShowErrorForm(new Tuple<FormCustom.Cache.CacheBaseForm, short, ReturnedState>(
                          new frmMoghayerat34(holder.ContextGuid, data, holder.Access), 1, ReturnedState.AtLeastOneTransaction));
                    }
                }
            }
        }

        /// <summary>
        /// Check 35 has the same fetch-then-decide shape; its form, like check 32's, takes only the
        /// context and the rows.
        /// </summary>
        public async Task btn35_OnClick(ConflictHolder holder)
        {
            using (FormCustom.Waiting.Waiter waiter = new FormCustom.Waiting.Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), holder.Owner))
            {
                var data = new List<clsMoghayerat35>();
                var failed = false;
                try
                {
                    // A cancellation through holder.Token throws here and is handled by the catch
                    // below.
                    var _data = await clsMoghayerat35.GetAllAsync(holder.ContextGuid, holder.Token);
                    data = _data;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    failed = true;
                }
                finally
                {
                    // Same rule as the other checks: an empty or null result calls
                    // HandleSuccessAction. Any rows open the check-35 form.
                    if (!failed && (data == null || !data.Any()))
                        HandleSuccessAction(holder);
                    else if (!failed)
                        ShowErrorForm(new Tuple<FormCustom.Cache.CacheBaseForm, short, ReturnedState>(
                        new frmMoghayerat35(holder.ContextGuid, data), 1, ReturnedState.AtLeastOneTransaction));
                }
            }
        }

        /// <summary>
        /// Check 36 fetches clsMoghayerat36 rows with holder.Token and, unlike check 35, passes
        /// holder.Access to its form.
        /// </summary>
        public async Task btn36_OnClick(ConflictHolder holder)
        {
            using (FormCustom.Waiting.Waiter waiter = new FormCustom.Waiting.Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), holder.Owner))
            {
                var data = new List<clsMoghayerat36>();
                var failed = false;
                try
                {
                    var _data = await clsMoghayerat36.GetAllAsync(holder.ContextGuid, holder.Token);
                    // A null from GetAllAsync is kept as null and is later reported as a pass, the
                    // same as an empty list.
                    data = _data;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    // Marking the failure keeps the finally block from calling HandleSuccessAction
                    // on the empty list left over from the declaration.
                    failed = true;
                }
                finally
                {
                    // Same rule as the other checks: an empty or null result is reported
                    // as passed. Otherwise the rows go to the check-36 form along with the
                    // holder's access.
                    if (!failed && (data == null || !data.Any()))
                        HandleSuccessAction(holder);
                    else if (!failed)
                        ShowErrorForm(new Tuple<FormCustom.Cache.CacheBaseForm, short, ReturnedState>(
                      new frmMoghayerat36(holder.ContextGuid, data, holder.Access),
                      1, ReturnedState.AtLeastOneTransaction));
                }
            }
        }
    }
}
