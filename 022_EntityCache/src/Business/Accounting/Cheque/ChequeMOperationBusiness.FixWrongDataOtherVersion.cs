/*
 * Checks and repairs a cheque's recorded list of state transitions, where each
 * ChequeMOperationVersion5 holds an OldState, a NewState, an Ordinal and a DateM. PreValidation
 * walks the list once and collects an error for each disallowed old-to-new pair. FixWrongData
 * looks for known bad patterns and repairs one at a time, either by inserting a synthetic
 * transition or by rewriting an existing one. After each repair it calls SetStatus on the
 * reordered list and recurses on the same list, so fixes build on each other. Both methods log any
 * exception and return it inside their result object instead of throwing.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : IChequeMOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext, ISyncFromClient2Server<ChequeMOperationBusiness>, IDeliverableEntity, IEditableDelivery
    {
        /// <summary>
        /// Works on the caller's list in place, adding and editing entries. Each repair ends in a
        /// recursive call with tryCount reduced by one, so nesting is bounded. With the default of
        /// 10, nine nested calls can happen. A tenth needed repair still adds its entry, then
        /// throws StackOverflowException, which the catch below records. An inner call's result
        /// object is returned as is, so only the deepest call's errors reach the caller.
        /// </summary>
        private static ReturnedSaveFuncInfoWithValue<List<ChequeMOperationVersion5>> FixWrongData(List<ChequeMOperationVersion5> lst, ENUMCheck finalStatus, short tryCount = 10)
        {
            var x = new ReturnedSaveFuncInfoWithValue<List<ChequeMOperationVersion5>>();
            try
            {
                if (lst == null || !lst.Any())
                {
                    throw new InvalidOperationException("lst is null or empty!");
                }
                // Iterates a snapshot from ToList because entries are added to lst inside the
                // loop. Every branch that adds an entry returns straight away, except
                // ReOrderItems, whose effect on lst is not shown.
                foreach (var item in lst.ToList())
                {
                    var oldStatus = item.OldState;

                    switch (item.NewState)
                    {
                        case ENUMCheck.Normal:

                            // A Warranted->Normal step needs an earlier Normal->Warranted step
                            // somewhere in the list. Items with any other old state, or lists that
                            // already have one, are left alone.
                            if (oldStatus != ENUMCheck.Warranted ||
                                lst?.FirstOrDefault(q => q.OldState == ENUMCheck.Normal && q.NewState == ENUMCheck.Warranted) != null)
                            {
                                continue;
                            }

                            // Inserts the missing Normal->Warranted step just before the item, one
                            // Ordinal and one second earlier. For example, Ordinal 3 at 10:00:05
                            // gives Ordinal 2 at 10:00:04. Unlike the other branches, SetStatus is
                            // not called before recursing.
                            var newFirst = new ChequeMOperationVersion5
                            {
                                ChequeGuid = item.ChequeGuid,
                                CashierGuid = item.CashierGuid,
                                AvalDoreTransfer = false,
                                Guid = Guid.NewGuid(),
                                NewState = ENUMCheck.Warranted,
                                OldState = ENUMCheck.Normal,
                                Ordinal = (short)(item.Ordinal - 1),
                                TafsilGuid = item.TafsilGuid,
                                DateM = item.DateM.AddSeconds(-1)
                            };
                            lst.Add(newFirst);
                            // The entry is already in lst when this throws, so the finally block
                            // still hands the enlarged list back to the caller.
                            if (tryCount <= 1)
                            {
                                throw new StackOverflowException();
                            }
                            return FixWrongData(lst, finalStatus, --tryCount);//repeat func

                        case ENUMCheck.Transferred:

                            // Only a direct Warranted->Transferred jump is rewritten. Other old
                            // states pass through unchanged.
                            if (oldStatus != ENUMCheck.Warranted)
                            {
                                continue;
                            }

                            // Splits the jump into two steps: this item becomes Warranted->Normal,
                            // and a new Normal->Transferred step follows at Ordinal + 1.
                            item.NewState = ENUMCheck.Normal;

                            // SingleOrDefault throws if more than one DoreVoid entry exists, and
                            // the catch then records that exception.
                            var malfollowed = lst?.SingleOrDefault(q => q.NewState == ENUMCheck.DoreVoid);
                            var newvf = new ChequeMOperationVersion5
                            {
                                ChequeGuid = item.ChequeGuid,
                                CashierGuid = item.CashierGuid,
                                AvalDoreTransfer = false,
                                Guid = Guid.NewGuid(),
                                NewState = ENUMCheck.Transferred,
                                OldState = ENUMCheck.Normal,
                                Ordinal = (short)(item.Ordinal + 1),
                                TafsilGuid = item.TafsilGuid
                            };

                            // The new Transferred step must come before any DoreVoid, so it is
                            // timed one second before that entry. Otherwise it is timed one second
                            // after the item.
                            if (malfollowed != null)
                            {
                                newvf.DateM = malfollowed.DateM.AddSeconds(-1);
                            }
                            else
                            {
                                newvf.DateM = item.DateM.AddSeconds(1);
                            }

                            // Keeps the item before its new follower. For example, an item at
                            // 10:00:05 with a DoreVoid at 10:00:03 gives Transferred at 10:00:02,
                            // and the item is then moved back to 10:00:01.
                            if (item.DateM > newvf.DateM)
                            {
                                item.DateM = newvf.DateM.AddSeconds(-1);
                            }
                            lst.Add(newvf);

                            SetStatus(lst.OrderBy(q => q.DateM));

                            if (tryCount <= 1)
                            {
                                throw new StackOverflowException();
                            }
                            return FixWrongData(lst, finalStatus, --tryCount);//repeat func
                        case ENUMCheck.DoreTransfer:

                            // For Transferred->DoreTransfer, the entry with the preceding Ordinal
                            // gets Guid.Empty and statuses are recomputed in Ordinal order. The
                            // loop then moves on without recursing.
                            if (item.OldState == ENUMCheck.Transferred)
                            {
                                var oPostdatedEqual1 = item.Ordinal - 1;
                                var next = lst.FirstOrDefault(q => q.Ordinal == oPostdatedEqual1);
                                if (next == null)
                                {
                                    continue;
                                }
                                next.Guid = Guid.Empty;
                                SetStatus(lst.OrderBy(q => q.Ordinal));
                                continue;
                            }

                            // A Warranted->DoreTransfer jump is split the same way as the
                            // Transferred case: item becomes Warranted->Normal, followed by
                            // Normal->DoreTransfer at Ordinal + 1 and one second later.
                            if (oldStatus != ENUMCheck.Warranted)
                            {
                                continue;
                            }

                            item.NewState = ENUMCheck.Normal;

                            var newd = new ChequeMOperationVersion5
                            {
                                ChequeGuid = item.ChequeGuid,
                                CashierGuid = item.CashierGuid,
                                AvalDoreTransfer = false,
                                Guid = Guid.NewGuid(),
                                NewState = ENUMCheck.DoreTransfer,
                                OldState = ENUMCheck.Normal,
                                Ordinal = (short)(item.Ordinal + 1),
                                TafsilGuid = item.TafsilGuid,
                                DateM = item.DateM.AddSeconds(1)
                            };
                            lst.Add(newd);

                            SetStatus(lst.OrderBy(q => q.Ordinal));

                            if (tryCount <= 1)
                            {
                                throw new StackOverflowException();
                            }
                            return FixWrongData(lst, finalStatus, --tryCount);//repeat func
                        case ENUMCheck.Warranted:
                            // Counts entries that end in Warranted, coming from either Normal or
                            // Warranted, to compare against the entries that leave Warranted.
                            var cc = lst?.Count(q => (q.OldState == ENUMCheck.Normal || q.OldState == ENUMCheck.Warranted) &&
                                                   q.NewState == ENUMCheck.Warranted) ?? 0;

                            if (cc > 1)
                            {
                                var cc2 = (lst?.Count(q => q.OldState == ENUMCheck.Warranted && q.NewState == ENUMCheck.Normal) ?? 0) +
                                          (lst?.Count(q => q.OldState == ENUMCheck.Warranted && q.NewState == ENUMCheck.ChequeTransfer) ?? 0);
                                // Every Warranted entry except the last must be left again, either
                                // to Normal or by ChequeTransfer. For example, two entries into
                                // Warranted and none out gives cc = 2 and cc2 = 0, which is less
                                // than 1, so a leave step is inserted.
                                if (cc2 < cc - 1)
                                {
                                    // Anchors the new Warranted->Normal step one second and one
                                    // Ordinal after the earliest Normal->Warranted entry. First
                                    // throws if no such entry exists, for example when cc counts
                                    // only Warranted->Warranted entries.
                                    var fs = lst?.OrderBy(q => q.DateM).First(q => q.OldState == ENUMCheck.Normal && q.NewState == ENUMCheck.Warranted);
                                    var first2 = new ChequeMOperationVersion5
                                    {
                                        ChequeGuid = item.ChequeGuid,
                                        CashierGuid = item.CashierGuid,
                                        AvalDoreTransfer = false,
                                        Guid = Guid.NewGuid(),
                                        NewState = ENUMCheck.Normal,
                                        OldState = ENUMCheck.Warranted,
                                        Ordinal = (short)(fs.Ordinal + 1),
                                        TafsilGuid = item.TafsilGuid,
                                        DateM = fs.DateM.AddSeconds(1)
                                    };
                                    lst.Add(first2);
                                    // The first Warranted->Warranted entry becomes
                                    // Normal->Warranted, matching the Warranted->Normal step just
                                    // added before it.
                                    var lw = lst.FirstOrDefault(q => q.OldState == ENUMCheck.Warranted && q.NewState == ENUMCheck.Warranted);
                                    if (lw != null)
                                    {
                                        lw.OldState = ENUMCheck.Normal;
                                    }
                                    SetStatus(lst.OrderBy(q => q.DateM));
                                    if (tryCount <= 1)
                                    {
                                        throw new StackOverflowException();
                                    }
                                    return FixWrongData(lst, finalStatus, --tryCount);//repeat func
                                }
                            }

                            // A single Warranted entry whose final status must be Normal gets a
                            // Normal->Warranted step appended after it, one Ordinal and one second
                            // later.
                            if (lst?.Count() == 1 && finalStatus == ENUMCheck.Normal)
                            {
                                var pre = new ChequeMOperationVersion5
                                {
                                    ChequeGuid = item.ChequeGuid,
                                    CashierGuid = item.CashierGuid,
                                    AvalDoreTransfer = false,
                                    Guid = Guid.NewGuid(),
                                    NewState = ENUMCheck.Warranted,
                                    OldState = ENUMCheck.Normal,
                                    Ordinal = (short)(lst.First().Ordinal + 1),
                                    TafsilGuid = item.TafsilGuid,
                                    DateM = lst.First().DateM.AddSeconds(1)
                                };
                                lst.Add(pre);
                                SetStatus(lst.OrderBy(q => q.DateM));
                                if (tryCount <= 1)
                                {
                                    throw new StackOverflowException();
                                }
                                return FixWrongData(lst, finalStatus, --tryCount);//repeat func
                            }

                            // A ChequeTransfer->Warranted entry becomes Normal->Warranted, and a
                            // ChequeTransfer->Normal step is inserted one Ordinal and one second
                            // before it.
                            if ((oldStatus == ENUMCheck.ChequeTransfer))
                            {
                                item.OldState = ENUMCheck.Normal;
                                var ab = new ChequeMOperationVersion5
                                {
                                    ChequeGuid = item.ChequeGuid,
                                    CashierGuid = item.CashierGuid,
                                    AvalDoreTransfer = false,
                                    Guid = Guid.NewGuid(),
                                    NewState = ENUMCheck.Normal,
                                    OldState = ENUMCheck.ChequeTransfer,
                                    Ordinal = (short)(item.Ordinal - 1),
                                    TafsilGuid = item.TafsilGuid,
                                    DateM = item.DateM.AddSeconds(-1)
                                };
                                lst.Add(ab);
                                SetStatus(lst.OrderBy(q => q.Ordinal));
                                if (tryCount <= 1)
                                {
                                    throw new StackOverflowException();
                                }
                                return FixWrongData(lst, finalStatus, --tryCount);//repeat func
                            }
                            break;

                        case ENUMCheck.DoreVoid:
                            // Transferred->DoreVoid is already a valid sequence and is skipped.
                            if (oldStatus == ENUMCheck.Transferred)
                            {
                                continue;
                            }

                            // Prefers the highest-Ordinal Transferred entry that comes after this
                            // DoreVoid item. Failing that, it takes the highest-Ordinal
                            // Transferred entry anywhere in the list.
                            var to = lst?.Where(q => q.NewState == ENUMCheck.Transferred && q.Ordinal > item.Ordinal).OrderByDescending(q => q.Ordinal).FirstOrDefault();
                            if (to == null)
                            {
                                to = lst?.Where(q => q.NewState == ENUMCheck.Transferred).OrderByDescending(q => q.Ordinal).FirstOrDefault();
                            }

                            // A DoreVoid with no Transferred entry at all cannot be repaired here.
                            // The exception carries a fixed message and is recorded by the catch.
                            if (to == null)
                            {
                                throw new NotImplementedException("این چک هیچ وقت به وضعیت واگذار شده نرفته است.");
                            }

                            // Does not recurse, so the loop continues with the snapshot's
                            // remaining items.
                            ReOrderItems(lst, item, to);
                            break;
                        // ChequeTransfer entries need no repair.
                        case ENUMCheck.ChequeTransfer:
                            continue;
                        // Any other NewState value aborts the whole pass through the catch.
                        default:
                            throw new NotImplementedException();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the repairs themselves and from the tryCount limit all end here.
                // They are logged and attached to the result rather than thrown.
                Log.Error(ex, "");
                x.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on success, failure and early return alike, so the result always carries
                // the list as far as it was modified.
                x.value = lst;
            }
            return x;
        }
        /// <summary>
        /// Checks each transition's OldState against the states allowed for its NewState. It does
        /// not stop at the first problem: every bad entry adds its own error, which includes both
        /// state display names and the ChequeGuid. It changes no list membership, only some Guid
        /// values.
        /// </summary>
        private static ReturnedSaveFuncInfo PreValidation(IEnumerable<ChequeMOperationVersion5> lst)
        {
            var x = new ReturnedSaveFuncInfo();
            try
            {
                if (lst == null || !lst.Any())
                {
                    throw new InvalidOperationException("lst is null or empty!");
                }

                // Enumerates lst directly; the loop only edits item properties and never adds or
                // removes entries.
                foreach (var item in lst)
                {
                    var oldStatus = item.OldState;
                    switch (item.NewState)
                    {
                        case ENUMCheck.ChequeTransfer:
                            // ChequeTransfer may follow Warranted, Normal or Transferred.
                            if (oldStatus != ENUMCheck.Warranted && oldStatus != ENUMCheck.Normal && oldStatus != ENUMCheck.Transferred)
                            {
                                x.AddError(
                                    "وضعیت قبلی :" + (oldStatus.GetDisplay()) +
                                    " \r\nوضعیت جدید :" + (item.NewState.GetDisplay()) + " \r\n" +
                                    string.Format("ChequeGuid :{0} \r\n", item.ChequeGuid) +
                                    "ایجاد حالت خطا در PreValidation عملیات چک اشخاص");
                            }
                            break;
                        case ENUMCheck.Transferred:
                            if (oldStatus != ENUMCheck.ChequeTransfer && oldStatus != ENUMCheck.Normal && oldStatus != ENUMCheck.DoreVoid)
                            {
                                // Transferred may follow ChequeTransfer, Normal or DoreVoid. A
                                // repeated Transferred->Transferred entry gets Guid.Empty instead
                                // of an error.
                                if (oldStatus == ENUMCheck.Transferred)
                                {
                                    item.Guid = Guid.Empty;
                                }
                                else
                                {
                                    x.AddError(
                                        "وضعیت قبلی :" + (oldStatus.GetDisplay()) +
                                        " \r\nوضعیت جدید :" + (item.NewState.GetDisplay()) + " \r\n" +
                                        string.Format("ChequeGuid :{0} \r\n", item.ChequeGuid) +
                                        "ایجاد حالت خطا در PreValidation عملیات چک اشخاص"
                                        );
                                }
                            }
                            break;
                        case ENUMCheck.DoreTransfer:
                            // DoreTransfer may follow only Normal.
                            if (oldStatus != ENUMCheck.Normal)
                            {
                                x.AddError(
                                    "وضعیت قبلی :" + (oldStatus.GetDisplay()) +
                                    " \r\nوضعیت جدید :" + (item.NewState.GetDisplay()) + " \r\n" +
                                    string.Format("ChequeGuid :{0} \r\n", item.ChequeGuid) +
                                    "ایجاد حالت خطا در PreValidation عملیات چک اشخاص"
                                    );
                            }
                            break;
                        case ENUMCheck.DoreVoid:
                            // DoreVoid may follow Transferred or Normal. A repeated
                            // DoreVoid->DoreVoid entry gets Guid.Empty instead of an error.
                            if (oldStatus != ENUMCheck.Transferred && oldStatus != ENUMCheck.Normal)
                            {
                                if (oldStatus == ENUMCheck.DoreVoid)
                                {
                                    item.Guid = Guid.Empty;
                                }
                                else
                                {

                                    x.AddError(
                                        "وضعیت قبلی :" + (oldStatus.GetDisplay()) +
                                        " \r\nوضعیت جدید :" + (item.NewState.GetDisplay()) + " \r\n" +
                                        string.Format("ChequeGuid :{0} \r\n", item.ChequeGuid) +
                                        "ایجاد حالت خطا در PreValidation عملیات چک اشخاص");
                                }
                            }
                            break;
                        // Normal and Warranted accept any previous state here.
                        case ENUMCheck.Normal:
                            break;
                        case ENUMCheck.Warranted:
                            break;
                        // An unlisted NewState stops validation, and the exception lands in the
                        // result through the catch.
                        default:
                            throw new NotImplementedException();
                    }
                }
            }
            catch (Exception ex)
            {
                // A null or empty list also ends here, through the InvalidOperationException
                // thrown at the start.
                Log.Error(ex, "");
                x.AddReturnedValue(ex);
            }
            return x;
        }
    }
}
