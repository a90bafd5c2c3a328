/*
 * Reads the document statuses for one context from its cache and, when a document type is given,
 * narrows them to the ids the current cashier's user may use for the requested action. Control
 * runs from the cache query, through a cashier lookup and a user lookup, to a switch that picks
 * the user's access group for the document type. The cached list is then filtered by the status
 * ids allowed for Add, Edit or Show. The cancellation token is checked between these stages, and a
 * cancelled call yields null rather than a partial list. Any exception is logged and rethrown
 * unchanged.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;
using Serilog;
using System.Linq;

namespace EntityCache.Business.Report
{
    public partial class SanadStatusReportBusiness : BaseBusiness<SanadStatusReportBusiness>, IHasContext, ISanadStatusReport
    {
        /// <summary>
        /// Returns the statuses for the document type, narrowed to those the current cashier's user
        /// may use for the action. The status argument is passed straight to the cache query.
        /// </summary>
        public static async Task<IEnumerable<SanadStatusReportBusiness>> GetAllAsync(string contextGuid, Document? document, ENAction? action, bool? status, CancellationToken token = default, string tranName = "")
        {
            // Everything, including the cache and cashier lookups, runs inside this try, so an
            // exception from any of them reaches the single log-and-rethrow handler.
            try
            {
                // The cache query runs before any access check, so the unfiltered list is
                // available for the early returns below.
                var _sanadList = await ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport.GetAllAsync(document, status, token, tranName);
                // Cancellation returns null instead of throwing, so callers must handle a null
                // result as well as an empty one.
                if (token.IsCancellationRequested)
                    return null;

                // A null document or a document value of 0 skips the access filtering, and the
                // full cached list is returned.
                if (document.GetValueOrDefault() != 0)
                {
                    // The rights come from the cashier this context resolves as current, not from
                    // any argument. Two contexts with different current cashiers can therefore get
                    // different lists for the same call.
                    var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName);
                    // With no current cashier, the list is returned without any access check.
                    if (cashier == null)
                        return _sanadList;
                    // Only this user's UserAccess groups are read below; the cashier plays no
                    // further part in the filter.
                    var user = await cashier.GetUserAsync(token, tranName);
                    // This is thrown inside the try, so it is logged below and rethrown to the
                    // caller.
                    if (user == null)
                        throw new ArgumentNullException("user");
                    // Checked again because two awaits have run since the last check. Stopping
                    // here skips both the switch and the filter.
                    if (token.IsCancellationRequested)
                        return null;

                    // A null value means no restriction. It remains null when the action is null
                    // or not Add, Edit or Show, and when the document has no case in the switch.
                    IEnumerable<int> accessStatus = null;
                    // hasRecords is kept apart from accessStatus because an empty accessStatus
                    // alone cannot tell a user with no records from a user whose records allow
                    // nothing. For example, three Reception records that all have Add false give
                    // hasRecords true and an empty accessStatus for Add, so every status is
                    // hidden. A user with no records at all gets hasRecords false, and nothing is
                    // hidden.
                    bool hasRecords = false;
                    // Each case reads exactly one access group and computes both values from it.
                    // Adding a document type means adding a case here; without one, that type is
                    // returned unfiltered.
                    switch (document)
                    {
                        // Reception sets the pattern that the other cases repeat with their own
                        // access group, apart from the differences noted on those cases.
                        case Document.Reception:
                            // ?.Count yields null when the list is null, and the lifted comparison
                            // null > 0 is false. So a missing list and an empty one both leave
                            // hasRecords false.
                            hasRecords = user.UserAccess.Reception.SanadStatusAccess?.Count > 0;
                            // Only one of the Add, Edit and Show flags is read, chosen by action.
                            // Where and Select are deferred, so the access list is scanned only
                            // when the returned sequence is enumerated, and any change to that
                            // list before then shows in the result.
                            if (action == ENAction.Add)
                                accessStatus = user.UserAccess.Reception.SanadStatusAccess?.Where(q => q.Add)?.Select(q => q.StatusId);
                            else if (action == ENAction.Edit)
                                accessStatus = user.UserAccess.Reception.SanadStatusAccess?.Where(q => q.Edit)?.Select(q => q.StatusId);
                            else if (action == ENAction.Show)
                                accessStatus = user.UserAccess.Reception.SanadStatusAccess?.Where(q => q.Show)?.Select(q => q.StatusId);
                            break;
                        case Document.Pardakht:
                            hasRecords = user.UserAccess.Pardakht.SanadStatusAccess?.Count > 0;
                            if (action == ENAction.Add)
                                accessStatus = user.UserAccess.Pardakht.SanadStatusAccess?.Where(q => q.Add)?.Select(q => q.StatusId);
                            else if (action == ENAction.Edit)
                                accessStatus = user.UserAccess.Pardakht.SanadStatusAccess?.Where(q => q.Edit)?.Select(q => q.StatusId);
                            else if (action == ENAction.Show)
                                accessStatus = user.UserAccess.Pardakht.SanadStatusAccess?.Where(q => q.Show)?.Select(q => q.StatusId);
                            break;
                        case Document.Sell:
                            hasRecords = user.UserAccess.Sell.SanadStatusAccess?.Count > 0;
                            if (action == ENAction.Add)
                                accessStatus = user.UserAccess.Sell.SanadStatusAccess?.Where(q => q.Add)?.Select(q => q.StatusId);
                            else if (action == ENAction.Edit)
                                accessStatus = user.UserAccess.Sell.SanadStatusAccess?.Where(q => q.Edit)?.Select(q => q.StatusId);
                            else if (action == ENAction.Show)
                                accessStatus = user.UserAccess.Sell.SanadStatusAccess?.Where(q => q.Show)?.Select(q => q.StatusId);
                            break;
                        case Document.Buy:
                            hasRecords = user.UserAccess.Buy.SanadStatusAccess?.Count > 0;
                            if (action == ENAction.Add)
                                accessStatus = user.UserAccess.Buy.SanadStatusAccess?.Where(q => q.Add)?.Select(q => q.StatusId);
                            else if (action == ENAction.Edit)
                                accessStatus = user.UserAccess.Buy.SanadStatusAccess?.Where(q => q.Edit)?.Select(q => q.StatusId);
                            else if (action == ENAction.Show)
                                accessStatus = user.UserAccess.Buy.SanadStatusAccess?.Where(q => q.Show)?.Select(q => q.StatusId);
                            break;
                        case Document.BackBuy:
                            hasRecords = user.UserAccess.BackBuy.SanadStatusAccess?.Count > 0;
                            if (action == ENAction.Add)
                                accessStatus = user.UserAccess.BackBuy.SanadStatusAccess?.Where(q => q.Add)?.Select(q => q.StatusId);
                            else if (action == ENAction.Edit)
                                accessStatus = user.UserAccess.BackBuy.SanadStatusAccess?.Where(q => q.Edit)?.Select(q => q.StatusId);
                            else if (action == ENAction.Show)
                                accessStatus = user.UserAccess.BackBuy.SanadStatusAccess?.Where(q => q.Show)?.Select(q => q.StatusId);
                            break;
                        case Document.BackSell:
                            hasRecords = user.UserAccess.BackSell.SanadStatusAccess?.Count > 0;
                            if (action == ENAction.Add)
                                accessStatus = user.UserAccess.BackSell.SanadStatusAccess?.Where(q => q.Add)?.Select(q => q.StatusId);
                            else if (action == ENAction.Edit)
                                accessStatus = user.UserAccess.BackSell.SanadStatusAccess?.Where(q => q.Edit)?.Select(q => q.StatusId);
                            else if (action == ENAction.Show)
                                accessStatus = user.UserAccess.BackSell.SanadStatusAccess?.Where(q => q.Show)?.Select(q => q.StatusId);
                            break;
                        case Document.PishFactor:
                            // PishFactor reads the group spelled PishFacotr; renaming either side
                            // must keep this pairing.
                            hasRecords = user.UserAccess.PishFacotr.SanadStatusAccess?.Count > 0;
                            if (action == ENAction.Add)
                                accessStatus = user.UserAccess.PishFacotr.SanadStatusAccess?.Where(q => q.Add)?.Select(q => q.StatusId);
                            else if (action == ENAction.Edit)
                                accessStatus = user.UserAccess.PishFacotr.SanadStatusAccess?.Where(q => q.Edit)?.Select(q => q.StatusId);
                            else if (action == ENAction.Show)
                                accessStatus = user.UserAccess.PishFacotr.SanadStatusAccess?.Where(q => q.Show)?.Select(q => q.StatusId);
                            break;
                        case Document.PreBuy:
                            hasRecords = user.UserAccess.PreBuy.SanadStatusAccess?.Count > 0;
                            if (action == ENAction.Add)
                                accessStatus = user.UserAccess.PreBuy.SanadStatusAccess?.Where(q => q.Add)?.Select(q => q.StatusId);
                            else if (action == ENAction.Edit)
                                accessStatus = user.UserAccess.PreBuy.SanadStatusAccess?.Where(q => q.Edit)?.Select(q => q.StatusId);
                            else if (action == ENAction.Show)
                                accessStatus = user.UserAccess.PreBuy.SanadStatusAccess?.Where(q => q.Show)?.Select(q => q.StatusId);
                            break;
                        case Document.Zayeat:
                            hasRecords = user.UserAccess.Zayeat.SanadStatusAccess?.Count > 0;
                            if (action == ENAction.Add)
                                accessStatus = user.UserAccess.Zayeat.SanadStatusAccess?.Where(q => q.Add)?.Select(q => q.StatusId);
                            else if (action == ENAction.Edit)
                                accessStatus = user.UserAccess.Zayeat.SanadStatusAccess?.Where(q => q.Edit)?.Select(q => q.StatusId);
                            else if (action == ENAction.Show)
                                accessStatus = user.UserAccess.Zayeat.SanadStatusAccess?.Where(q => q.Show)?.Select(q => q.StatusId);
                            break;
                        case Document.AnbarGardani:
                            hasRecords = user.UserAccess.AnbarGardani.SanadStatusAccess?.Count > 0;
                            if (action == ENAction.Add)
                                accessStatus = user.UserAccess.AnbarGardani.SanadStatusAccess?.Where(q => q.Add)?.Select(q => q.StatusId);
                            else if (action == ENAction.Edit)
                                accessStatus = user.UserAccess.AnbarGardani.SanadStatusAccess?.Where(q => q.Edit)?.Select(q => q.StatusId);
                            else if (action == ENAction.Show)
                                accessStatus = user.UserAccess.AnbarGardani.SanadStatusAccess?.Where(q => q.Show)?.Select(q => q.StatusId);
                            break;
                        // The enum member and the access property have different names here
                        // (AmaniVorod reads AmaniVarede). The pairing is kept only by this switch.
                        case Document.AmaniVorod:
                            hasRecords = user.UserAccess.AmaniVarede.SanadStatusAccess?.Count > 0;
                            if (action == ENAction.Add)
                                accessStatus = user.UserAccess.AmaniVarede.SanadStatusAccess?.Where(q => q.Add)?.Select(q => q.StatusId);
                            else if (action == ENAction.Edit)
                                accessStatus = user.UserAccess.AmaniVarede.SanadStatusAccess?.Where(q => q.Edit)?.Select(q => q.StatusId);
                            else if (action == ENAction.Show)
                                accessStatus = user.UserAccess.AmaniVarede.SanadStatusAccess?.Where(q => q.Show)?.Select(q => q.StatusId);
                            break;
                        // AmaniKhorooj reads its rights from AmaniSadere.
                        case Document.AmaniKhorooj:
                            hasRecords = user.UserAccess.AmaniSadere.SanadStatusAccess?.Count > 0;
                            if (action == ENAction.Add)
                                accessStatus = user.UserAccess.AmaniSadere.SanadStatusAccess?.Where(q => q.Add)?.Select(q => q.StatusId);
                            else if (action == ENAction.Edit)
                                accessStatus = user.UserAccess.AmaniSadere.SanadStatusAccess?.Where(q => q.Edit)?.Select(q => q.StatusId);
                            else if (action == ENAction.Show)
                                accessStatus = user.UserAccess.AmaniSadere.SanadStatusAccess?.Where(q => q.Show)?.Select(q => q.StatusId);
                            break;
                        // Manual reads its rights from ManualSanad.
                        case Document.Manual:
                            hasRecords = user.UserAccess.ManualSanad.SanadStatusAccess?.Count > 0;
                            if (action == ENAction.Add)
                                accessStatus = user.UserAccess.ManualSanad.SanadStatusAccess?.Where(q => q.Add)?.Select(q => q.StatusId);
                            else if (action == ENAction.Edit)
                                accessStatus = user.UserAccess.ManualSanad.SanadStatusAccess?.Where(q => q.Edit)?.Select(q => q.StatusId);
                            else if (action == ENAction.Show)
                                accessStatus = user.UserAccess.ManualSanad.SanadStatusAccess?.Where(q => q.Show)?.Select(q => q.StatusId);
                            break;
                        // Cheques check rights only for Add. For Edit or Show, accessStatus stays
                        // null and every status is returned.
                        case Document.Cheque:
                            // Cheque reads the group named Check, not one named after the enum
                            // member.
                            hasRecords = user.UserAccess.Check.SanadStatusAccess?.Count > 0;
                            if (action == ENAction.Add)
                                accessStatus = user.UserAccess.Check.SanadStatusAccess?.Where(q => q.Add)?.Select(q => q.StatusId);
                            break;
                        // Unlike Cheque just above, Resid checks all three actions.
                        case Document.Resid:
                            hasRecords = user.UserAccess.Resid.SanadStatusAccess?.Count > 0;
                            if (action == ENAction.Add)
                                accessStatus = user.UserAccess.Resid.SanadStatusAccess?.Where(q => q.Add)?.Select(q => q.StatusId);
                            else if (action == ENAction.Edit)
                                accessStatus = user.UserAccess.Resid.SanadStatusAccess?.Where(q => q.Edit)?.Select(q => q.StatusId);
                            else if (action == ENAction.Show)
                                accessStatus = user.UserAccess.Resid.SanadStatusAccess?.Where(q => q.Show)?.Select(q => q.StatusId);
                            break;
                        // SarNakh is the last case. A document value matched by no case leaves
                        // hasRecords false as well as accessStatus null.
                        case Document.SarNakh:
                            hasRecords = user.UserAccess.SarNakh.SanadStatusAccess?.Count > 0;
                            if (action == ENAction.Add)
                                accessStatus = user.UserAccess.SarNakh.SanadStatusAccess?.Where(q => q.Add)?.Select(q => q.StatusId);
                            else if (action == ENAction.Edit)
                                accessStatus = user.UserAccess.SarNakh.SanadStatusAccess?.Where(q => q.Edit)?.Select(q => q.StatusId);
                            else if (action == ENAction.Show)
                                accessStatus = user.UserAccess.SarNakh.SanadStatusAccess?.Where(q => q.Show)?.Select(q => q.StatusId);
                            break;
                    }

                    // The switch awaits nothing, so this check only catches a cancellation
                    // signalled while the switch ran. It still comes before the filter is
                    // attached.
                    if (token.IsCancellationRequested)
                        return null;

                    // A user with no status records for the document (SanadStatusAccess null or
                    // empty) is not restricted. Once the user has records, only the statuses they
                    // allow for the action are kept, so records that allow none hide every status.
                    // With allowed ids {2, 5} and statuses 1 to 5, only 2 and 5 are returned.
                    if (accessStatus != null && hasRecords)
                        _sanadList = _sanadList?.Where(q => accessStatus.Contains(q.Id));
                    // This check cannot stop the deferred filtering above. It only stops the
                    // already filtered sequence from being returned.
                    if (token.IsCancellationRequested)
                        return null;
                }

                // The result is the cached sequence as returned, a deferred Where over it, or null
                // if the cache query itself returned null, which the ?. above lets through. Each
                // enumeration of the filtered sequence reruns Contains, a linear scan of the
                // allowed ids for every status. For example, 20 statuses checked against 10 access
                // records cost up to 200 comparisons each time the caller walks the list.
                return _sanadList;
            }
            catch (Exception ex)
            {
                // The message template is empty, so the logged entry carries its detail only
                // through the exception object.
                Log.Error(ex, "");
                // A bare throw keeps the original stack trace for callers after logging.
                throw;
            }
        }
    }
}
