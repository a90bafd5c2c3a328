/*
 * Repairs and checks a cheque's history of state changes, where each ChequeMOperationVersion5
 * entry records an OldState to NewState step with an Ordinal and a DateM. FixWrongData scans the
 * entries and handles the first gap it finds. It either adds the missing step or rewires an
 * existing one, calls SetStatus, and restarts the scan on the grown list, bounded by tryCount.
 * ReOrderItems moves a DeliversTo_Tafsilan step behind its signing step. PreValidation checks each
 * step against the states allowed before it and collects errors. Both public-facing methods catch
 * every exception and return it in their result instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Microsoft.AspNetCore.SignalR.Client;



using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using Ninject;
using Serilog;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : IChequeMOperation, ISyncFromClient2Server<ChequeMOperationBusiness>
    {
        #region private methods

        /// <summary>
        /// Moves item to stand right after the step it must follow, no earlier in time, then
        /// renumbers the history and chains each OldState to the NewState before it.
        /// </summary>
        private static void ReOrderItems(List<ChequeMOperationVersion5> lst, ChequeMOperationVersion5 item, ChequeMOperationVersion5 after)
        {
            // Builds a new list without nulls or item, sorted by Ordinal. lst itself is never
            // reordered; changes reach callers only through the shared entry objects.
            var ordered = lst.Where(q => q != null && q != item).OrderBy(q => q.Ordinal).ToList();
            // If after is not in the filtered list, IndexOf gives -1 and item goes to the front.
            // Example: A=1, S=2, C=3 with after=S puts item at index 2, giving A, S, item, C.
            ordered.Insert(ordered.IndexOf(after) + 1, item);
            // Keeps the moved step from predating the step it now follows. For example, after at
            // t+5s and item at t+2s puts item at t+6s. A later item date is kept as is.
            if (item.DateM < after.DateM)
                item.DateM = after.DateM.AddSeconds(1);
            // Renumbers in list order from 1, so the example becomes A=1, S=2, item=3, C=4 with no
            // gaps or ties.
            short ordinal = 1;
            foreach (var q in ordered)
                q.Ordinal = ordinal++;
            SetStatus(ordered.OrderBy(q => q.Ordinal));
        }

        /// <summary>
        /// Returns lst in value whether or not the repair finished. Any exception is logged and
        /// added to the result, including the deliberate StackOverflowException when tryCount runs
        /// out. Each repair that adds an entry restarts with tryCount one lower, so the default of
        /// 10 allows ten additions; the tenth is followed by the throw. finalStatus is read only in
        /// the single-entry Refused_WaitToAccept case.
        /// </summary>
        private static ReturnedSaveFuncInfoWithValue<List<ChequeMOperationVersion5>> FixWrongData(List<ChequeMOperationVersion5> lst, ENUMCheck finalStatus, short tryCount = 10)
        {
            var rslt = new ReturnedSaveFuncInfoWithValue<List<ChequeMOperationVersion5>>();
            try
            {
                // Null or empty input ends in the catch block, and value is set to that same null
                // or empty list.
                if (lst == null || !lst.Any())
                {
                    throw new System.InvalidOperationException("lst is null or empty!");
                }

                // Scans a copy because repairs add to lst. Every branch that adds returns right
                // afterwards.
                foreach (var item in lst.ToList())
                {
                    try
                    {


                        ENUMCheck? oldState = item.OldState;
                        switch (item.NewState)
                        {
                            case ENUMCheck.WaitToDeliverySepordnToOther:
                                {
                                    // A step leaving Refused_WaitToAccept for
                                    // WaitToDeliverySepordnToOther needs an entry somewhere in the
                                    // list that enters Refused_WaitToAccept from
                                    // WaitToDeliverySepordnToOther.
                                    if (oldState == ENUMCheck.Refused_WaitToAccept && lst?.FirstOrDefault(q => q.OldState == ENUMCheck.WaitToDeliverySepordnToOther && q.NewState == ENUMCheck.Refused_WaitToAccept) == null)
                                    {

                                        // The missing entry goes one ordinal and one second before
                                        // item. For example, item Ordinal 4 at t gives Ordinal 3
                                        // at t-1s.
                                        var newState = new ChequeMOperationVersion5()
                                        {
                                            ChequeGuid = item.ChequeGuid,
                                            CashierGuid = item.CashierGuid,

                                            AvalDoreTransfer = false,
                                            Guid = System.Guid.NewGuid(),
                                            NewState = ENUMCheck.Refused_WaitToAccept,
                                            OldState = ENUMCheck.WaitToDeliverySepordnToOther,
                                            Ordinal = (short)(item.Ordinal - 1),
                                            TafsilGuid = item.TafsilGuid,
                                            DateM = item.DateM.AddSeconds(-1),



                                        };

                                        // Unlike the other repairs, this one restarts without
                                        // calling SetStatus.
                                        lst.Add(newState);
                                        // The entry is already added when this throws. The catch
                                        // below in this same call handles it, so the caller gets
                                        // every entry added so far plus the error.
                                        if (tryCount <= 1)
                                        {
                                            throw new StackOverflowException();
                                        }
                                        // Restarts from the first entry so the added step is
                                        // checked too. The deeper call's result is passed back
                                        // unchanged.
                                        return FixWrongData(lst, finalStatus, --tryCount);
                                    }

                                    break;

                                }
                            case ENUMCheck.WaitToSignVoround:
                                {
                                    // A jump from Refused_WaitToAccept straight to
                                    // WaitToSignVoround is split in two. Item now exits to
                                    // WaitToDeliverySepordnToOther, and a new step goes on to
                                    // WaitToSignVoround at Ordinal+1.
                                    if (oldState == ENUMCheck.Refused_WaitToAccept)
                                    {
                                        item.NewState = ENUMCheck.WaitToDeliverySepordnToOther;
                                        // SingleOrDefault throws if more than one
                                        // DeliversTo_Tafsilan entry exists, which ends the repair
                                        // through the catch block.
                                        var lastAdminStatus = lst?.SingleOrDefault(q => q.NewState == ENUMCheck.DeliversTo_Tafsilan);
                                        var newState = new ChequeMOperationVersion5()
                                        {
                                            ChequeGuid = item.ChequeGuid,
                                            CashierGuid = item.CashierGuid,

                                            AvalDoreTransfer = false,
                                            Guid = System.Guid.NewGuid(),
                                            NewState = ENUMCheck.WaitToSignVoround,
                                            OldState = ENUMCheck.WaitToDeliverySepordnToOther,
                                            Ordinal = (short)(item.Ordinal + 1),
                                            TafsilGuid = item.TafsilGuid,



                                        };

                                        // The new signing step is dated one second before any
                                        // DeliversTo_Tafsilan entry; if there is none, it is dated
                                        // one second after item.
                                        if (lastAdminStatus != null)
                                        {
                                            newState.DateM = lastAdminStatus.DateM.AddSeconds(-1);
                                        }
                                        else
                                        {
                                            newState.DateM = item.DateM.AddSeconds(1);
                                        }

                                        // Keeps item before the new step. For example, item at
                                        // t+5s and a handover at t+3s put the new step at t+2s and
                                        // item at t+1s.
                                        if (item.DateM > newState.DateM)
                                        {
                                            item.DateM = newState.DateM.AddSeconds(-1);
                                        }

                                        lst.Add(newState);

                                        // Sorted by date here because Ordinal+1 can equal an
                                        // existing entry's Ordinal.
                                        SetStatus(lst.OrderBy(q => q.DateM));
                                        if (tryCount <= 1)
                                        {
                                            throw new StackOverflowException();
                                        }
                                        return FixWrongData(lst, finalStatus, --tryCount);

                                    }

                                    break;
                                }
                            case ENUMCheck.SendedToKhazaneh:
                                {
                                    if (item.OldState == ENUMCheck.WaitToSignVoround)
                                    {
                                        // Looks for the entry numbered directly before item. If no
                                        // entry has that Ordinal, nothing changes.
                                        var ordinal = item.Ordinal - 1;
                                        var model = lst?.FirstOrDefault(q => q.Ordinal == ordinal);
                                        if (model == null)
                                        {
                                            break;
                                        }
                                        // The predecessor stays in the list with its Guid cleared,
                                        // as PreValidation does for repeated steps. This branch
                                        // continues the scan without restarting.
                                        model.Guid = System.Guid.Empty;
                                        SetStatus(lst?.OrderBy(q => q.Ordinal));

                                    }
                                    else if (oldState == ENUMCheck.Refused_WaitToAccept)
                                    {

                                        // A jump from Refused_WaitToAccept to SendedToKhazaneh is
                                        // split the same way. Item exits to
                                        // WaitToDeliverySepordnToOther, and the new step follows
                                        // one ordinal and one second later.
                                        item.NewState = ENUMCheck.WaitToDeliverySepordnToOther;
                                        var newState = new ChequeMOperationVersion5()
                                        {
                                            ChequeGuid = item.ChequeGuid,
                                            CashierGuid = item.CashierGuid,

                                            AvalDoreTransfer = false,
                                            Guid = System.Guid.NewGuid(),
                                            NewState = ENUMCheck.SendedToKhazaneh,
                                            OldState = ENUMCheck.WaitToDeliverySepordnToOther,
                                            Ordinal = (short)(item.Ordinal + 1),
                                            TafsilGuid = item.TafsilGuid,
                                            DateM = item.DateM.AddSeconds(1),



                                        };

                                        lst.Add(newState);
                                        SetStatus(lst.OrderBy(q => q.Ordinal));
                                        if (tryCount <= 1)
                                        {
                                            throw new StackOverflowException();
                                        }
                                        return FixWrongData(lst, finalStatus, --tryCount);

                                    }

                                    break;
                                }
                            case ENUMCheck.Refused_WaitToAccept:
                                {

                                    // Counts entries into Refused_WaitToAccept from
                                    // WaitToDeliverySepordnToOther or from itself. The result is
                                    // an int?, and a null count fails the > 1 test.
                                    var itemCount = lst?.Count(q => (q.OldState == ENUMCheck.WaitToDeliverySepordnToOther || q.OldState == ENUMCheck.Refused_WaitToAccept) && q.NewState == ENUMCheck.Refused_WaitToAccept);
                                    if (itemCount > 1)
                                    {
                                        // After more than one entry into Refused_WaitToAccept,
                                        // each re-entry needs an earlier exit to
                                        // WaitToDeliverySepordnToOther or WaitToSuccessDelivery.
                                        // Three refusals, for example, need at least two exits.
                                        // Fewer exits trigger the repair.
                                        if (checked(lst?.Count(q => q.OldState == ENUMCheck.Refused_WaitToAccept && q.NewState == ENUMCheck.WaitToDeliverySepordnToOther) + lst?.Count(q => q.OldState == ENUMCheck.Refused_WaitToAccept && q.NewState == ENUMCheck.WaitToSuccessDelivery) < itemCount - 1))
                                        {
                                            // Anchors the added exit to the earliest
                                            // WaitToDeliverySepordnToOther to Refused_WaitToAccept
                                            // entry. First throws if there is none, and the catch
                                            // block records it.
                                            var accerptDate = lst?.OrderBy(q => q.DateM).First(q => q.OldState == ENUMCheck.WaitToDeliverySepordnToOther && q.NewState == ENUMCheck.Refused_WaitToAccept);
                                            var newState = new ChequeMOperationVersion5()
                                            {
                                                ChequeGuid = item.ChequeGuid,
                                                CashierGuid = item.CashierGuid,

                                                AvalDoreTransfer = false,
                                                Guid = System.Guid.NewGuid(),
                                                NewState = ENUMCheck.WaitToDeliverySepordnToOther,
                                                OldState = ENUMCheck.Refused_WaitToAccept,
                                                Ordinal = (short)(accerptDate.Ordinal + 1),
                                                TafsilGuid = item.TafsilGuid,
                                                DateM = accerptDate.DateM.AddSeconds(1),



                                            };

                                            lst.Add(newState);

                                            // Only the first Refused_WaitToAccept to
                                            // Refused_WaitToAccept entry is rewired per pass. It
                                            // now enters from WaitToDeliverySepordnToOther, the
                                            // state the added exit leads to.
                                            var needToEdit = lst.FirstOrDefault(q => q.OldState == ENUMCheck.Refused_WaitToAccept && q.NewState == ENUMCheck.Refused_WaitToAccept);
                                            if (needToEdit != null)
                                            {
                                                needToEdit.OldState = ENUMCheck.WaitToDeliverySepordnToOther;
                                            }
                                            SetStatus(lst.OrderBy(q => q.DateM));

                                            if (tryCount <= 1)
                                            {
                                                throw new StackOverflowException();
                                            }
                                            return FixWrongData(lst, finalStatus, --tryCount);


                                        }
                                    }



                                    // Applies to a history of exactly one entry whose expected
                                    // final status is WaitToDeliverySepordnToOther. It gets a
                                    // WaitToDeliverySepordnToOther to Refused_WaitToAccept step
                                    // one ordinal and one second after that entry.
                                    var item1 = lst != null && lst.Count == 1 && finalStatus == ENUMCheck.WaitToDeliverySepordnToOther ? new ChequeMOperationVersion5()
                                    {
                                        ChequeGuid = item.ChequeGuid,
                                        CashierGuid = item.CashierGuid,

                                        AvalDoreTransfer = false,
                                        Guid = System.Guid.NewGuid(),
                                        NewState = ENUMCheck.Refused_WaitToAccept,
                                        OldState = ENUMCheck.WaitToDeliverySepordnToOther,
                                        Ordinal = (short)(lst.First().Ordinal + 1),
                                        TafsilGuid = item.TafsilGuid,
                                        DateM = lst.First().DateM.AddSeconds(1),



                                    } : null;
                                    if (item1 != null)
                                    {
                                        lst.Add(item1);
                                        SetStatus(lst.OrderBy(q => q.DateM));
                                        if (tryCount <= 1)
                                        {
                                            throw new StackOverflowException();
                                        }
                                        return FixWrongData(lst, finalStatus, --tryCount);
                                    }

                                    // An entry arriving from WaitToSuccessDelivery is rewired to
                                    // arrive from WaitToDeliverySepordnToOther. The
                                    // WaitToSuccessDelivery to WaitToDeliverySepordnToOther step
                                    // is added one ordinal and one second before it.
                                    if (oldState == ENUMCheck.WaitToSuccessDelivery)
                                    {

                                        item.OldState = ENUMCheck.WaitToDeliverySepordnToOther;
                                        var newState = new ChequeMOperationVersion5()
                                        {
                                            ChequeGuid = item.ChequeGuid,
                                            CashierGuid = item.CashierGuid,

                                            AvalDoreTransfer = false,
                                            Guid = System.Guid.NewGuid(),
                                            NewState = ENUMCheck.WaitToDeliverySepordnToOther,
                                            OldState = ENUMCheck.WaitToSuccessDelivery,
                                            Ordinal = (short)(item.Ordinal - 1),
                                            TafsilGuid = item.TafsilGuid,
                                            DateM = item.DateM.AddSeconds(-1),



                                        };

                                        lst.Add(newState);


                                        SetStatus(lst.OrderBy(q => q.Ordinal));
                                        if (tryCount <= 1)
                                        {
                                            throw new StackOverflowException();
                                        }
                                        return FixWrongData(lst, finalStatus, --tryCount);

                                    }

                                    break;
                                }
                            case ENUMCheck.DeliversTo_Tafsilan:
                                {
                                    // A handover that comes straight from the signing step is
                                    // already in order.
                                    if (oldState == ENUMCheck.WaitToSignVoround)
                                    {
                                        break;
                                    }


                                    // Prefers the latest WaitToSignVoround entry numbered after
                                    // item. If none is later, it falls back to the latest signing
                                    // step overall.
                                    var signItem = lst.Where(x => x.NewState == ENUMCheck.WaitToSignVoround && x.Ordinal > item.Ordinal).OrderByDescending(p => p.Ordinal).FirstOrDefault();
                                    if (signItem == null)
                                    {
                                        signItem = lst.Where(x => x.NewState == ENUMCheck.WaitToSignVoround).OrderByDescending(p => p.Ordinal).FirstOrDefault();
                                    }
                                    if (signItem == null)
                                    {
                                        // With no signing step at all, the handover cannot be
                                        // placed, and the exception ends the repair.
                                        throw new System.NotImplementedException("این چک هیچ وقت به وضعیت واگذار شده نرفته است.");
                                    }
                                    // Changes Ordinal, DateM and states in place but adds nothing,
                                    // so the scan continues without a restart.
                                    ReOrderItems(lst, item, signItem);
                                    break;

                                }
                            // A state without a case here aborts the repair and returns the list
                            // as it stood.
                            default:
                                throw new System.NotImplementedException();
                            // WaitToSuccessDelivery entries are never repaired.
                            case ENUMCheck.WaitToSuccessDelivery:
                                break;

                        }
                    }
                    finally
                    {
                    }
                }
            }
            catch (Exception exc)
            {
                // Logged with an empty message; the exception itself goes back in the result.
                Log.Error(exc, "");
                rslt.AddReturnedValue(exc);
            }
            finally
            {
                // Runs on success and failure alike, so value always holds lst with the entries
                // added before the stop.
                rslt.value = lst;
            }


            return rslt;

        }
        /// <summary>
        /// Checks each entry's NewState against the OldStates allowed before it and records one
        /// error per bad step instead of stopping. A WaitToSignVoround or DeliversTo_Tafsilan step
        /// repeated from the same state is not reported; its Guid is cleared instead. Null or empty
        /// input, or an unlisted NewState, ends in the catch block.
        /// </summary>
        private static ReturnedSaveFuncInfo PreValidation(IEnumerable<ChequeMOperationVersion5> lst)
        {
            var rslt = new ReturnedSaveFuncInfo();
            try
            {
                if (lst == null || !lst.Any())
                {
                    throw new System.InvalidOperationException("lst is null or empty!");
                }

                foreach (var item in lst)
                {
                    ENUMCheck oldState = item.OldState;
                    switch (item.NewState)
                    {
                        case ENUMCheck.WaitToSuccessDelivery:
                            {
                                // WaitToSuccessDelivery may follow Refused_WaitToAccept,
                                // WaitToDeliverySepordnToOther or WaitToSignVoround. The error
                                // text combines the display names of both states and the cheque
                                // Guid.
                                if (oldState != ENUMCheck.Refused_WaitToAccept && oldState != ENUMCheck.WaitToDeliverySepordnToOther && oldState != ENUMCheck.WaitToSignVoround)
                                {
                                    rslt.AddError("وضعیت قبلی :" + oldState.GetDisplay() + " \r\nوضعیت جدید :" + item.NewState.GetDisplay() + " \r\n" + $"ChequeGuid :{item.ChequeGuid} \r\n" + "ایجاد حالت خطا در PreValidation عملیات چک اشخاص");

                                }

                                break;

                            }
                        case ENUMCheck.WaitToSignVoround:
                            {
                                if (oldState != ENUMCheck.WaitToSuccessDelivery && oldState != ENUMCheck.WaitToDeliverySepordnToOther && oldState != ENUMCheck.DeliversTo_Tafsilan)
                                {
                                    // A signing step repeated from itself is marked rather than
                                    // reported.
                                    if (oldState == ENUMCheck.WaitToSignVoround)
                                    {
                                        item.Guid = System.Guid.Empty;
                                    }
                                    else
                                    {
                                        rslt.AddError("وضعیت قبلی :" + oldState.GetDisplay() + " \r\nوضعیت جدید :" + item.NewState.GetDisplay() + " \r\n" + $"ChequeGuid :{item.ChequeGuid} \r\n" + "ایجاد حالت خطا در PreValidation عملیات چک اشخاص");
                                    }

                                }

                                break;
                            }
                        case ENUMCheck.SendedToKhazaneh:
                            {
                                // SendedToKhazaneh may follow only WaitToDeliverySepordnToOther,
                                // the shape FixWrongData's SendedToKhazaneh repair produces.
                                if (oldState != ENUMCheck.WaitToDeliverySepordnToOther)
                                {
                                    rslt.AddError("وضعیت قبلی :" + oldState.GetDisplay() + " \r\nوضعیت جدید :" + item.NewState.GetDisplay() + " \r\n" + $"ChequeGuid :{item.ChequeGuid} \r\n" + "ایجاد حالت خطا در PreValidation عملیات چک اشخاص");

                                }

                                break;
                            }
                        case ENUMCheck.DeliversTo_Tafsilan:
                            {
                                // DeliversTo_Tafsilan may follow WaitToSignVoround or
                                // WaitToDeliverySepordnToOther; a repeat from itself is marked
                                // instead.
                                if (oldState != ENUMCheck.WaitToSignVoround && oldState != ENUMCheck.WaitToDeliverySepordnToOther)
                                {
                                    if (oldState == ENUMCheck.DeliversTo_Tafsilan)
                                    {
                                        item.Guid = System.Guid.Empty;
                                    }
                                    else
                                    {
                                        rslt.AddError("وضعیت قبلی :" + oldState.GetDisplay() + " \r\nوضعیت جدید :" + item.NewState.GetDisplay() + " \r\n" + $"ChequeGuid :{item.ChequeGuid} \r\n" + "ایجاد حالت خطا در PreValidation عملیات چک اشخاص");
                                    }

                                }

                                break;
                            }
                        // An unlisted NewState throws and skips the remaining entries. Errors
                        // already added stay in the result.
                        default:
                            throw new System.NotImplementedException();
                        // These two states accept any previous state.
                        case ENUMCheck.WaitToDeliverySepordnToOther:
                        case ENUMCheck.Refused_WaitToAccept:
                            break;

                    }

                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                rslt.AddReturnedValue(exc);
            }
            return rslt;

        }

        #endregion
    }
}
