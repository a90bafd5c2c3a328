/*
 * Works out which document-status id a cashier's user should assign to an accounting document when
 * it is created, edited, imported by SMS or moved through a tax-submission step.
 * GetSanadStatusIdAsync resolves the cashier, then that cashier's user, then reads the source from
 * the context cache. It then picks one per-document-type section of the user's access settings.
 * The old status's own ChangeStatus flag decides whether the new default id replaces the old one
 * or the old id is kept. Two smaller helpers pass a minimum error time query through to the cached
 * repository and build an unsaved "not determined" status entity.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using Newtonsoft.Json;
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;


namespace EntityCache.Business.Report
{
    public partial class SanadStatusReportBusiness : BaseBusiness<SanadStatusReportBusiness>, IHasContext, ISanadStatusReport, IHasGuid, IHasModified, IHasStatus,
    IHasJustGuid, ISyncFromClient2Server<SanadStatusReportBusiness>, IDeliverableEntity, IEditableDelivery
    {
        #region Methodes
        /// <summary>
        /// Returns the status id to store on a document of type asType. Each switch arm reads two
        /// things from the same section of user.UserAccess. SanadStatusAccess is searched for
        /// oldStatusId to learn whether leaving it is allowed, and SanadStatusDefaultAccess
        /// supplies the candidate new id. A cashier or user that cannot be resolved gives 0, not an
        /// exception. Any exception thrown inside the method is logged and rethrown.
        /// </summary>
        internal static async Task<short> GetSanadStatusIdAsync(string contextGuid, Guid cashierGuid, Document asType, short oldStatusId,
            EntityChangeSt changeStatus, EnSystem system, CancellationToken token = default, string tranName = "",EnTaxResult? taxResult=null)
        {
            try
            {
                // An empty cashier guid short-circuits to 0 before any lookup, so a caller with no
                // cashier gets 0 whatever oldStatusId was.
                if (cashierGuid == Guid.Empty) return 0;
                // The cashier is loaded within the caller's context and transaction name, so the
                // lookup sees the same data as the surrounding operation.
                var chier =
                    await CashierBusiness.GetAsync(contextGuid, cashierGuid, token,tranName);
                if (chier == null) return 0;
                // The user's UserAccess carries every per-document status table used below, so
                // without a user there is nothing to choose from and 0 is returned.
                var user = await chier.GetUserAsync(token,tranName);
                if (user == null) return 0;
                // Source separates documents that arrive at the server (InsertFromAccounting) from
                // those created elsewhere (InsertFromClients) for the New case of most document
                // types.
                var source = ClsCache.GetCache(contextGuid).Source;
                // newId is an int and is narrowed to short only at the return, where the checked
                // cast guards the conversion.
                var newId = 0;
                BaseSanadStatusAccess curentStatus = null;
                // Defaults to false so that branches which never assign it return oldStatusId
                // unchanged. These are the Unknown* document types.
                var changeStatusTemp = false;
                switch (asType)
                {
                    case Document.ReceptionFactor:
                        // SingleOrDefault gives null when oldStatusId is not in the user's list
                        // and throws when two entries share that StatusId. Such a throw is logged
                        // and rethrown by the catch below.
                        curentStatus =
                            user.UserAccess.Reception.SanadStatusAccess.SingleOrDefault(q =>
                                q.StatusId == oldStatusId);
                        // An unknown old status (null) counts as changeable. A listed status
                        // allows replacement only if its ChangeStatus flag is set, for example old
                        // id 3 listed with ChangeStatus false keeps 3.
                        changeStatusTemp = curentStatus == null || curentStatus.ChangeStatus;
                        // For SMS-originated reception documents the SMS default is taken before
                        // changeStatus is looked at, so New and Edited both yield
                        // StatusFromSmsParser.
                        if (system == EnSystem.SmsManager)
                        {
                            newId = user.UserAccess.Reception.SanadStatusDefaultAccess.StatusFromSmsParser;
                            break;
                        }

                        // Only New and Edited assign a value, so any other EntityChangeSt leaves
                        // newId at 0. If the old status is changeable, 0 is then returned.
                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Server)
                                newId = user.UserAccess.Reception.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                newId = user.UserAccess.Reception.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                            newId = user.UserAccess.Reception.SanadStatusDefaultAccess.StatusAfterEdit;
                        break;
                    // Payment documents follow the same rules as reception ones, including the SMS
                    // override, but read the Pardakht section.
                    case Document.PayFaktor:
                        curentStatus =
                            user.UserAccess.Pardakht.SanadStatusAccess.SingleOrDefault(q =>
                                q.StatusId == oldStatusId);
                        changeStatusTemp = curentStatus == null || curentStatus.ChangeStatus;
                        if (system == EnSystem.SmsManager)
                        {
                            newId = user.UserAccess.Pardakht.SanadStatusDefaultAccess.StatusFromSmsParser;
                            break;
                        }

                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Server)
                                newId = user.UserAccess.Pardakht.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                newId = user.UserAccess.Pardakht.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                            newId = user.UserAccess.Pardakht.SanadStatusDefaultAccess.StatusAfterEdit;
                        break;
                    // Sell orders have no SMS override. A tax result takes the place of the usual
                    // New/Edited rule.
                    case Document.OrderSell:
                        curentStatus =
                            user.UserAccess.Sell.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);
                        changeStatusTemp = curentStatus == null || curentStatus.ChangeStatus;
                        // GetValueOrDefault turns a null taxResult into the enum's zero value. So
                        // both null and an explicit zero value fall through to the New/Edited
                        // branch.
                        if (taxResult.GetValueOrDefault() != default(EnTaxResult))
                        {
                            // A tax result other than Sending, Succeed or Fail matches no case and
                            // leaves newId at 0.
                            switch (taxResult)
                            {
                                case EnTaxResult.Sending:
                                    newId = user.UserAccess.Sell.SanadStatusDefaultAccess.TaxStatusAfterSend;
                                    break;
                                case EnTaxResult.Succeed:
                                    newId = user.UserAccess.Sell.SanadStatusDefaultAccess.TaxStatusAfterSuccess;
                                    break;
                                case EnTaxResult.Fail:
                                    newId = user.UserAccess.Sell.SanadStatusDefaultAccess.TaxStatusAfterFailed;
                                    break;
                            }
                        }
                        else
                        {
                            if (changeStatus == EntityChangeSt.New)
                            {
                                if (source == ENSource.Server)
                                    newId = user.UserAccess.Sell.SanadStatusDefaultAccess.InsertFromAccounting;
                                else
                                    newId = user.UserAccess.Sell.SanadStatusDefaultAccess.InsertFromClients;
                            }
                            else if (changeStatus == EntityChangeSt.Edited)
                                newId = user.UserAccess.Sell.SanadStatusDefaultAccess.StatusAfterEdit;
                        }
                        break;
                    // Buy, buy-return, sell-return, pre-invoice and pre-buy orders use the plain
                    // pattern. New picks by source, Edited picks StatusAfterEdit, and anything
                    // else gives 0.
                    case Document.OrderBuy:
                        curentStatus =
                            user.UserAccess.Buy.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);
                        changeStatusTemp = curentStatus == null || curentStatus.ChangeStatus;
                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Server)
                                newId = user.UserAccess.Buy.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                newId = user.UserAccess.Buy.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                            newId = user.UserAccess.Buy.SanadStatusDefaultAccess.StatusAfterEdit;
                        break;
                    case Document.OrderBack_Buy:
                        curentStatus =
                            user.UserAccess.BackBuy.SanadStatusAccess.SingleOrDefault(q =>
                                q.StatusId == oldStatusId);
                        changeStatusTemp = curentStatus == null || curentStatus.ChangeStatus;
                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Server)
                                newId = user.UserAccess.BackBuy.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                newId = user.UserAccess.BackBuy.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                            newId = user.UserAccess.BackBuy.SanadStatusDefaultAccess.StatusAfterEdit;

                        break;
                    case Document.OrderBack_Sell:
                        curentStatus =
                            user.UserAccess.BackSell.SanadStatusAccess.SingleOrDefault(q =>
                                q.StatusId == oldStatusId);
                        changeStatusTemp = curentStatus == null || curentStatus.ChangeStatus;
                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Server)
                                newId = user.UserAccess.BackSell.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                newId = user.UserAccess.BackSell.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                            newId = user.UserAccess.BackSell.SanadStatusDefaultAccess.StatusAfterEdit;
                        break;
                    case Document.PishFactor:
                        curentStatus =
                            user.UserAccess.PishFacotr.SanadStatusAccess.SingleOrDefault(q =>
                                q.StatusId == oldStatusId);

                        changeStatusTemp = curentStatus == null || curentStatus.ChangeStatus;
                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Server)
                                newId = user.UserAccess.PishFacotr.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                newId = user.UserAccess.PishFacotr.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                            newId = user.UserAccess.PishFacotr.SanadStatusDefaultAccess.StatusAfterEdit;
                        break;
                    // This document type reads its statuses from the Zayeat section of the user's
                    // access settings.
                    case Document.SefareshForosh:
                        curentStatus =
                            user.UserAccess.Zayeat.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);

                        changeStatusTemp = curentStatus == null || curentStatus.ChangeStatus;
                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Server)
                                newId = user.UserAccess.Zayeat.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                newId = user.UserAccess.Zayeat.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                            newId = user.UserAccess.Zayeat.SanadStatusDefaultAccess.StatusAfterEdit;

                        break;
                    case Document.GuaranteeDocument:
                        curentStatus =
                            user.UserAccess.AnbarGardani.SanadStatusAccess.SingleOrDefault(q =>
                                q.StatusId == oldStatusId);

                        changeStatusTemp = curentStatus == null || curentStatus.ChangeStatus;
                        // Here New ignores source and always takes InsertFromAccounting, whether
                        // the cache is on the server or a client.
                        if (changeStatus == EntityChangeSt.New)
                            newId = user.UserAccess.AnbarGardani.SanadStatusDefaultAccess.InsertFromAccounting;
                        else if (changeStatus == EntityChangeSt.Edited)
                            newId = user.UserAccess.AnbarGardani.SanadStatusDefaultAccess.StatusAfterEdit;
                        break;
                    // KhoroujAmani reads the AmaniVarede section and DaryaftAmani reads
                    // AmaniSadere. Both then apply the source-dependent New rule.
                    case Document.KhoroujAmani:
                        curentStatus =
                            user.UserAccess.AmaniVarede.SanadStatusAccess.SingleOrDefault(q =>
                                q.StatusId == oldStatusId);

                        changeStatusTemp = curentStatus == null || curentStatus.ChangeStatus;

                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Server)
                                newId = user.UserAccess.AmaniVarede.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                newId = user.UserAccess.AmaniVarede.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                            newId = user.UserAccess.AmaniVarede.SanadStatusDefaultAccess.StatusAfterEdit;
                        break;
                    case Document.DaryaftAmani:
                        curentStatus =
                            user.UserAccess.AmaniSadere.SanadStatusAccess.SingleOrDefault(q =>
                                q.StatusId == oldStatusId);

                        changeStatusTemp = curentStatus == null || curentStatus.ChangeStatus;

                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Server)
                                newId = user.UserAccess.AmaniSadere.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                newId = user.UserAccess.AmaniSadere.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                            newId = user.UserAccess.AmaniSadere.SanadStatusDefaultAccess.StatusAfterEdit;
                        break;
                    case Document.ManualSanad:
                        curentStatus =
                            user.UserAccess.ManualSanad.SanadStatusAccess.SingleOrDefault(q =>
                                q.StatusId == oldStatusId);

                        changeStatusTemp = curentStatus == null || curentStatus.ChangeStatus;

                        // Manual documents, like guarantee ones, take InsertFromAccounting for New
                        // regardless of source.
                        if (changeStatus == EntityChangeSt.New)
                            newId = user.UserAccess.ManualSanad.SanadStatusDefaultAccess.InsertFromAccounting;
                        else if (changeStatus == EntityChangeSt.Edited)
                            newId = user.UserAccess.ManualSanad.SanadStatusDefaultAccess.StatusAfterEdit;
                        break;
                    case Document.ChequeSanad:
                        curentStatus =
                            user.UserAccess.Check.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);

                        changeStatusTemp = curentStatus == null || curentStatus.ChangeStatus;

                        // Only New is handled for cheques. An Edited cheque whose old status is
                        // changeable or not listed gets newId 0, so the method returns 0 instead
                        // of the old id.
                        if (changeStatus == EntityChangeSt.New)
                            newId = user.UserAccess.Check.SanadStatusDefaultAccess.InsertFromAccounting;
                        break;
                    case Document.ResidFaktor:
                        curentStatus =
                            user.UserAccess.Resid.SanadStatusAccess.SingleOrDefault(q =>
                                q.StatusId == oldStatusId);

                        changeStatusTemp = curentStatus == null || curentStatus.ChangeStatus;

                        // Resid documents use the same fixed InsertFromAccounting/StatusAfterEdit
                        // pair as manual documents.
                        if (changeStatus == EntityChangeSt.New)
                            newId = user.UserAccess.Resid.SanadStatusDefaultAccess.InsertFromAccounting;
                        else if (changeStatus == EntityChangeSt.Edited)
                            newId = user.UserAccess.Resid.SanadStatusDefaultAccess.StatusAfterEdit;
                        break;
                    case Document.OrderPreBuy:
                        curentStatus =
                            user.UserAccess.PreBuy.SanadStatusAccess.SingleOrDefault(q =>
                                q.StatusId == oldStatusId);

                        changeStatusTemp = curentStatus == null || curentStatus.ChangeStatus;

                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Server)
                                newId = user.UserAccess.PreBuy.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                newId = user.UserAccess.PreBuy.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                            newId = user.UserAccess.PreBuy.SanadStatusDefaultAccess.StatusAfterEdit;
                        break;
                    case Document.SarNakh:
                        curentStatus =
                            user.UserAccess.SarNakh.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);

                        changeStatusTemp = curentStatus == null || curentStatus.ChangeStatus;

                        // SarNakh's default table names its fields Add and Edit, not
                        // InsertFromAccounting and StatusAfterEdit.
                        if (changeStatus == EntityChangeSt.New)
                            newId = user.UserAccess.SarNakh.SanadStatusDefaultAccess.Add;
                        else if (changeStatus == EntityChangeSt.Edited)
                            newId = user.UserAccess.SarNakh.SanadStatusDefaultAccess.Edit;
                        break;
                    // The Unknown* types neither look up a status nor set changeStatusTemp, so the
                    // method returns oldStatusId untouched. For example old id 7 yields 7.
                    case Document.UnknownBackFactorBuy:
                    case Document.UnknownBackFactorSell:
                    case Document.UnknownFactor:
                    case Document.UnknownOrderBuy:
                    case Document.UnknownOrderSell:
                        break;
                    default:
                        // Any Document value not listed above raises NotImplementedException. It
                        // reaches the catch, is logged and propagates to the caller.
                        throw new NotImplementedException();
                }

                // The checked cast throws OverflowException when newId is outside short's range
                // (−32768 to 32767). For example 40000 would throw, while 12 returns 12 when the
                // old status allows a change.
                return changeStatusTemp ? checked((short)newId) : oldStatusId;

            }
            catch (Exception e)
            {
                // The message text is empty, so the log entry carries only the exception. The bare
                // throw keeps the original stack trace for the caller.
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Passes straight through to the SanadStatusReport repository in the context's cache. No
        /// try/catch wraps it, so failures reach the caller as a faulted task.
        /// </summary>
        public static Task<int> GetMinErrorTimeAsync(string contextGuid, CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport.GetMinErrorTimeAsync(token, tranName);
        /// <summary>
        /// Builds a fresh in-memory status entity with the reserved NotDeterminedId, a new Guid,
        /// Status true and ChangeStatus New. It is returned through Task.FromResult, so the method
        /// completes synchronously and nothing here saves the entity.
        /// </summary>
        public static Task<SanadStatusReportBusiness> GenerateNotDeterminedAsync(string contextGuid)
        {
            try
            {
                // ChangeStatus New marks the object as not yet stored. Each call produces a
                // different Guid, so two calls never return equal-guid entities even though they
                // share the same Id.
                return Task.FromResult(new SanadStatusReportBusiness(contextGuid)
                {
                    ChangeStatus = EntityChangeSt.New, ContextGuid = contextGuid,
                    Guid = Guid.NewGuid(),
                    Id = NotDeterminedId,
                    Name = "تعیین وضعیت نشده (پیش فرض)", Status = true
                });
            }
            catch (Exception e)
            {
                // Only the constructor or the property setters could throw here. The error is
                // logged with an empty message and rethrown unchanged.
                Log.Error(e, "");
                throw;
            }
        }
        #endregion
    }
}
