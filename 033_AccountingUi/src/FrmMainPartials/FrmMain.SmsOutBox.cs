/*
 * Handles three main-form jobs: turning queued text messages into SMS outbox records, starting the
 * data repair and consistency-check tasks and then showing an aggregator form, and refreshing the
 * header (title, logo, user) before restarting modem polling. SendSmsOutBox reads and then empties
 * the shared NewSanadOutBox list, so each queued entry turns into one outbox record.
 * BazsazyDataAsync gives one cancellation token from _refreshToken to its background tasks and
 * checks that token again on the UI thread before building any form. RefreshUserAsync replaces
 * _refreshModemToken on every call, cancelling the previous source so an earlier modem refresh is
 * signalled to stop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Bazsazi;
using AccountingUi.Common;
using AccountingUi.Common.Interface;
using AccountingUi.Hesab.ErrorForms;
using AccountingUi.Moghayerat.DocumentError;
using AccountingUi.Moghayerat.HesabError;
using AccountingUi.Moghayerat.Moghayerat17;
using AccountingUi.Moghayerat.Moghayerat19;
using AccountingUi.Moghayerat.Moghayerat20;
using AccountingUi.Moghayerat.Moghayerat21;
using AccountingUi.Moghayerat.Moghayerat22;
using AccountingUi.Moghayerat.Moghayerat23;
using AccountingUi.Moghayerat.Moghayerat24;
using AccountingUi.Moghayerat.Moghayerat25;
using AccountingUi.Moghayerat.Moghayerat27;
using AccountingUi.Moghayerat.Moghayerat28;
using AccountingUi.Moghayerat.Moghayerat31;
using AccountingUi.Moghayerat.Moghayerat32;
using AccountingUi.Moghayerat.Moghayerat35;
using AccountingUi.Moghayerat.Moghayerat36;
using AccountingUi.Moghayerat.Moghayerat37;
using AccountingUi.Moghayerat.Moghayerat38;
using AccountingUi.Moghayerat.Moghayerat39;
using AccountingUi.Moghayerat.Moghayerat40;
using AccountingUi.Moghayerat.Moghayerat41;
using AccountingUi.Moghayerat.Moghayerat42;
using AccountingUi.Moghayerat.Moghayerat44;
using AccountingUi.Moghayerat.Moghayerat46;
using AccountingUi.Moghayerat.Moghayerat48;
using AccountingUi.Moghayerat.Moghayerat49;
using AccountingUi.Moghayerat.Moghayerat54;
using AccountingUi.Moghayerat.Moghayerat57;
using AccountingUi.Moghayerat.ProductError;
using AccountingUi.Moghayerat.SanadError;
using AccountingUi.Setting;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Customers;
using EntityCache.Business.Products;
using EntityCache.Business.Report;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using PacketParser.Records;
using PayamakUi;
using Utilities = PacketParser.Utilities;

#pragma warning disable CS0108, CS0114, CS0649

namespace AccountingUi.FrmMainPartials
{
    public partial class FrmMain : AccountingBaseForm, IMasterBaseForm
    {
        /// <summary>
        /// Turns every queued entry in NewSanadOutBox into a BaseSmsOutBox record tied to the given
        /// SMS account, adds the records to the payamak service context, and raises the send flag.
        /// </summary>
        private void SendSmsOutBox(ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount> account)
        {
            // Without an account there is no sender number or account id, so the method returns
            // before touching the queue. Queued entries stay in NewSanadOutBox for a later call.
            if (account?.value == null) return;

            // Each record copies the queued text and recipient. The recipient number is stored as
            // its string form, and DateM is the local time at the moment of queuing. Rstr5 keeps
            // the queued item's reference guid as text, so the outbox row can be traced back to
            // the item that produced it.
            var outBoxes = NewSanadOutBox.Select(q => new BaseSmsOutBox()
            {
                AccountId = account.value.Id,
                DateM = DateTime.Now,
                Message = q.SmsText,
                Number = q.Reciever.ToString(),
                SenderNumber = account.value.SenderNumber,
                Rstr5 = q.RefrenceGuid.ToString()
            }).ToList();

            foreach (var s in outBoxes)
            {
                // Records are only added to the context here. Nothing in this method saves them.
                Cache.Db.PayamakDb.ServiceContext.BaseSmsOutBox.Add(s);
                // The flag is set from a background task once per record, so with three records it
                // is set true three times. All of these writes store the same value.
                Task.Factory.StartNew(() => { Cache.IsSendSMSWorking = true; });
            }

            // Clearing happens after all records are built and added. Because the Select is
            // materialised with ToList before this line, the records no longer depend on the list
            // being cleared.
            NewSanadOutBox.Clear();
        }

        /// <summary>
        /// Starts the schema update, the data fixes and the many conflict lookups as parallel
        /// Task.Run calls without awaiting them. It then marshals to the UI thread to show the
        /// aggregator form. The form is opened at once, not after the checks finish.
        /// </summary>
        private async Task BazsazyDataAsync(bool system)
        {
            try
            {
                // One token snapshot is shared by every task below that accepts a token.
                // Cancelling _refreshToken therefore signals all of them together, and it also
                // stops the UI step at the end.
                var token = _refreshToken.Token;

                // The schema update runs with its three boolean options set to true and receives
                // the instance field system. It is not awaited, so it can still be running while
                // the other tasks start.
                var bazsazi = Task.Run(() =>
                    BazsaziDataAccounting.GetBazsaziInstance(this.ContextGuid).UpdateDatabaseSchemaAsync(
                        true,
                        true, true, this.system));

                var _externalTask =
                    Task.Run(() => ChequeMOperationBusiness.FixDataAsync(this.ContextGuid, this.system, token));
                var _externalTask1 = Task.Run(() => ChequeShOperationBusiness.FixDataAsync(this.ContextGuid, this.system, token));
                var _VisitorController = Task.Run(() => KolErrorView.KolErrorViewAsync(this.ContextGuid, this.system, token));

                // Collects (form, code, state) entries for frmParentAggregator. It is filled only
                // inside the Invoke block below.
                List<Tuple<Form, short, ReturnedState>> list = new List<Tuple<Form, short, ReturnedState>>();
                var _externalTask2 = Task.Run(() => MoeinErrorView.MoeinErrorViewAsync(this.ContextGuid, this.system, token));
                var _externalTask3 = Task.Run(() => TafsilErrorView.TafsilErrorViewAsync(this.ContextGuid, token));
                var _externalTask4 =
                    Task.Run(() => TafsilGroupErrorView.TafsilGroupErrorViewAsync(this.ContextGuid, this.system, token));

                var _externalTask5 = Task.Run(() => ProductAttributeErrorView.ProductAttributeErrorViewAsync(this.ContextGuid
                    , this.system
                    , token));

                var _externalTask6 = Task.Run(() => SanadStatusReportErrorView.GetAllErrorViewAsync(this.ContextGuid, this.system, token));
                var _externalTask7 = Task.Run(() => ProductBusiness.UpdateParentChildCategoryMismatchAsync(this.ContextGuid, token));
                var documentWithoutSanad = Task.Run(() => DocumentWithoutSanadViewModel.GetAllAsync(this.ContextGuid));
                var sanadWithoutDocument = Task.Run(() => SanadWithoutDocumentViewModel.GetAllAsync(this.ContextGuid));

                var remain17 = Task.Run(() => clsMoghayerat17.GetAllAsync(this.ContextGuid));
                var customerRoleConflicts = Task.Run(() => CustomerRoleBusiness.GetAllMoghayeratAsync(this.ContextGuid));
                var remain19 = Task.Run(() => clsMoghayerat19.GetAllAsync(this.ContextGuid));
                var remain20 = Task.Run(() => clsMoghayerat20.GetAllAsync(this.ContextGuid));
                var remain21 = Task.Run(() => clsMoghayerat21.HasMoghayeratAsync(this.ContextGuid));
                var remain22 = Task.Run(() => clsMoghayerat22.GetAllAsync(this.ContextGuid));
                var remain23 = Task.Run(() => clsMoghayerat23.GetAllAsync(this.ContextGuid));
                var remain24 = Task.Run(() => clsMoghayerat24.GetAllAsync(this.ContextGuid));
                var remain25 = Task.Run(() => clsMoghayerat25.GetAllAsync(this.ContextGuid));
                var remain27 = Task.Run(() => clsMoghayerat27.GetAllAsync(this.ContextGuid));
                var remain28 = Task.Run(() => clsMoghayerat28.GetAllAsync(this.ContextGuid));
                // Like several lookups below, this one takes the shared token and an empty string
                // as its third argument. The clsMoghayeratNN lookups take only the context guid,
                // so cancellation does not reach them.
                var chequeAvalDoreConflicts = Task.Run(() => ChequeMOperationBusiness.GetAllAvalDoreMoghyerat(this.ContextGuid, token, ""));
                var sanadOutOfFinancialPeriod = Task.Run(() => ViewSanadDetailBusiness.GetAllSanadOutOfFinancialPeriodAsync(this.ContextGuid, token, ""));
                var orderConflicts = Task.Run(() => clsMoghayeratOrder.GetAllAsync(this.ContextGuid));
                var remain32 = Task.Run(() => clsMoghayerat32.GetAllAsync(this.ContextGuid));
                var anbarGardaniTypeConflicts = Task.Run(() => PrdAnbarGardaniBusiness.GetAllMoghayeratInTypeAsync(this.ContextGuid, token, ""));
                var remain35 = Task.Run(() => clsMoghayerat35.GetAllAsync(this.ContextGuid));
                var remain36 = Task.Run(() => clsMoghayerat36.GetAllAsync(this.ContextGuid));
                var remain37 = Task.Run(() => clsMoghayerat37.GetAllAsync(this.ContextGuid));
                var remain38 = Task.Run(() => clsMoghayerat38.GetAllAsync(this.ContextGuid));
                var remain39 = Task.Run(() => clsMoghayerat39.GetAllAsync(this.ContextGuid));
                var remain40 = Task.Run(() => clsMoghayerat40.GetAllAsync(this.ContextGuid));
                var remain41 = Task.Run(() => clsMoghayerat41.GetAllAsync(this.ContextGuid));
                var remain42 = Task.Run(() => clsMoghayerat42.GetAllAsync(this.ContextGuid));
                var attributeConflicts = Task.Run(() => ProductCompactBusiness.GetAllAttributeConflictAsync(this.ContextGuid, token, ""));
                var remain44 = Task.Run(() => clsMoghayerat44.GetAllAsync(this.ContextGuid));
                var attributeRelationConflicts = Task.Run(() => ProductCompactBusiness.GetAllAttributeRelationConflictAsync(this.ContextGuid, token, ""));
                var remain46 = Task.Run(() => clsMoghayerat46.GetAllAsync(this.ContextGuid));
                var kardexConflicts = Task.Run(() => KardexBusiness.GetAllConflictsAsync(this.ContextGuid, token, ""));
                var remain48 = Task.Run(() => clsMoghayerat48.GetAllAsync(this.ContextGuid));
                var remain49 = Task.Run(() => clsMoghayerat49.GetAllAsync(this.ContextGuid));
                var orderMoghayerat = Task.Run(() => OrderBusiness.GetAllMoghayerat50Async(this.ContextGuid, token, ""));
                var kardexAndAccountConflicts = Task.Run(() => GlobalReportBusiness.GetAllKardexAndAccountConflictAsync(this.ContextGuid, token, ""));
                var barcodeConflicts = Task.Run(() => BarcodeBusiness.GetAllConflictsAsync(this.ContextGuid, token, ""));
                var documentRoundMismatches = Task.Run(() => GlobalReportBusiness.GetAllDocumentRoundMismatchAsync(this.ContextGuid, token, ""));
                var remain54 = Task.Run(() => clsMoghayerat54.GetAllAsync(this.ContextGuid));
                var productGroupConflicts = Task.Run(() => ProductBusiness.GetAllProductGroupConflictAsync(this.ContextGuid, token, ""));
                var tafsilConflicts = Task.Run(() => ViewSanadDetailBusiness.GetAllTafsilConflictAsync(this.ContextGuid, token, ""));
                var remain57 = Task.Run(() => clsMoghayerat57.GetAllAsync(this.ContextGuid));
                var discountDateConflicts = Task.Run(() => ProductMicroBusiness.GetAllDiscountDateConflictAsync(this.ContextGuid, token, ""));
                var chequeSequenceConflicts = Task.Run(() => ChequeMOperationBusiness.GetAllMoghayeratInSequenceOrderAsync(this.ContextGuid, token));

                // Invoke runs on the UI thread and blocks until the delegate finishes. Failures
                // inside the tasks started above remain inside those tasks and do not reach either
                // catch block here.
                Invoke(new MethodInvoker(() =>
                {
                    // Skips showing forms if the main form has been closed or the refresh was
                    // cancelled in the meantime. Creating child forms on a disposed owner would
                    // fail.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // Adds the success form with code 52 and state Continue as an entry for
                        // the aggregator.
                        list.Add(new Tuple<Form, short, ReturnedState>(new FrmSucess(ContextGuid), 52, ReturnedState.Continue));
                       
                        // The aggregator is shown as an owned window of this form, so it stays
                        // above the main form.
                        Form frm = new frmParentAggregator(ContextGuid, list);
                        frm.Show(this);
                    }
                    catch (Exception ex)
                    {
                        // Logged here so that a failure while building the forms does not
                        // propagate back through Invoke.
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                // Catches failures in the setup itself, for example reading the token or starting
                // the tasks.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Despite its name this method runs synchronously. It updates the title, logo and user
        /// labels from the cached settings and cashier data, then restarts the modem refresh with a
        /// fresh 60-second token.
        /// </summary>
        private void RefreshUserAsync()
        {
            try
            {
                if (this.IsDisposed) return;
                // A null or empty company title falls back to showing only the year.
                if (_Setting.CompanyInfo.CompanyTitle != null && _Setting.CompanyInfo.CompanyTitle.Length > 0)
                {
                    // The year is appended only when the title does not already contain it. For
                    // example, title Shop with year 1402 gives Shop/1402, while a title of Shop
                    // 1402 is shown unchanged.
                    if (!_Setting.CompanyInfo.CompanyTitle.Contains(year.ToString()))
                        LBLTitle.Text =
                            $"{_Setting.CompanyInfo.CompanyTitle}/{year}";
                    else
                        LBLTitle.Text = $"{_Setting.CompanyInfo.CompanyTitle}";
                }
                else
                {
                    LBLTitle.Text = $"{year}";
                }

                // The logo bytes are decoded through a MemoryStream. A missing cashier or missing
                // bytes clears the picture box instead of leaving the previous logo.
                if (cashierLogo?.FileContent != null)
                {
                    using var ms = new MemoryStream(cashierLogo.FileContent);
                    PICLogo.Image = Image.FromStream(ms);
                }
                else
                {
                    PICLogo.Image = null;
                }

                // A null cashier yields an empty name, which is still passed through the
                // translator.
                lblUser.Text = $"{Utilities.GetTranslate("کاربر")}:{Utilities.GetTranslate(cashier?.Name ?? "")}";
                {
                    // Cancelling the old source signals any modem refresh still running from an
                    // earlier call before the new one starts. The null-conditional call covers the
                    // first run, when no source exists yet.
                    this._refreshModemToken?.Cancel();

                    // The new source cancels itself after 60000 ms (60 seconds), which bounds how
                    // long this modem refresh can run even if the method is never called again.
                    this._refreshModemToken = new CancellationTokenSource(60000);

                    var token = this._refreshModemToken.Token;
                    // The call is not awaited, so the header update finishes immediately. Its
                    // outcome is governed only by the token passed here.
                    this.RefreshModemAsync(
                        EntityCachConfigBaje.GetCacheInstance(this.ContextGuid).Context,
                        token);
                }
            }
            catch (Exception ex)
            {
                // Any failure while updating labels, decoding the logo or starting the modem
                // refresh is logged and does not propagate.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
