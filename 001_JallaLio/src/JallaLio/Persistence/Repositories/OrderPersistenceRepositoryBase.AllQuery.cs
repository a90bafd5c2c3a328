/*
 * Builds a deferred Entity Framework Core query over orders from an OrderFilter and returns it
 * unexecuted, so the caller decides how to page or materialize it. Each filter field that is set
 * appends its own Where clause, so all active conditions combine with AND. Only the customer
 * mobile filter runs queries here: two helper lookups whose order guids then narrow the query.
 * Cancellation is rethrown, two specific connection and cancel messages are turned into
 * OperationCanceledException, and any other error is logged and rethrown.
 */
using EntityCache;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using EntityCache.Core.Repository;
using PacketParser.Entities.Interfaces;
using System.Threading;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using static PacketParser.Filters.OrderFilter;
using EntityCache.Business;
using SignalRCoreConnectionCore;
using System.Data.SqlClient;
using Microsoft.EntityFrameworkCore.Query;
using PacketParser.Entities.Accounting;

namespace JallaLio.Persistence.Repositories
{


    #region OrderRepository
    internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository
    {

        #region Get
        public async Task<IQueryable<Order>> GetAllQueryAsync
            (JallaLio.Model.Acc_ModelContext _Context, OrderFilter filter, CancellationToken token)
        {
            // Declared with using var, so the monitor is disposed when the method exits, whether
            // it returns or throws.
            using var monitor = new JaegerMonitor(nameof(GetAllQueryAsync));
            try
            {
                // The cleaned description is written back into the filter, so the caller's object
                // changes too. A null description becomes an empty string. The character list
                // passed in holds digits, Latin letters, a few symbols, and Persian and Georgian
                // letters.
                filter.Description = (filter.Description?.FixString())?.RemoveCharactersForLinkSearch("(" +
                    "1234567890" +
                    "abcdefghijklmnopqrstuvwxyz" +
                    "ABCDEFGHIJKLMNOPQRSTUVWXYZ" +
                    "/-+()×@#_[].$&" +
                    "ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ" +
                    ",აბგდევზთიკლმნოპრსტუფქღყშჩცძწჭხჯჰ") ?? "";

                // These includes make each returned order carry its TafsilItem and TaxOrderLog
                // when the query is later run.
                IQueryable<Order> Result = _Context.Order.Include(q => q.TafsilItem)
                                            .Include(q => q.TaxOrderLog);

                List<long> numbers = new List<long>();
                // Numbers is split on spaces and punctuation and duplicates are dropped. Only
                // tokens whose ParseToLong value is above zero are kept, so "12, 15 12" yields
                // [12, 15].
                foreach (var number in filter?.Numbers?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:")?.Distinct() ?? new List<string>())
                {
                    if (!string.IsNullOrEmpty(number))
                        if (number.ParseToLong() > 0)
                            numbers.Add(number.ParseToLong());
                }


                // An empty list adds no condition. A non-empty list becomes an Id2 membership
                // test.
                if (numbers?.Any() ?? false)
                {
                    Result = Result.Where(p => numbers.Contains(p.Id2));


                }

                // Unlike the other conditions, FactorType is always applied, even when the filter
                // leaves it at its default.
                Result = Result.Where(q => q.FactorType == filter.FactorType);


                // For this and the other guid filters, both null and Guid.Empty mean the condition
                // is skipped.
                if (filter.TafsilGuid != null && filter.TafsilGuid != Guid.Empty)
                    Result = Result.Where(q => q.TafsilGuid == filter.TafsilGuid);

                if (filter.MoeinGuid != null && filter.MoeinGuid != Guid.Empty)
                    Result = Result.Where(q => q.MoeinGuid == filter.MoeinGuid);


                // Both date bounds are inclusive, and either one can be given without the other.
                if (filter.DateFrom != null)
                {
                    Result = Result.Where(q => q.Date >= filter.DateFrom);
                }

                if (filter.DateTo != null)
                {
                    Result = Result.Where(q => q.Date <= filter.DateTo);
                }

                if (filter.IsSent != null)
                {
                    // An order counts as sent when HostRefrenced is not the empty string.
                    Result = filter.IsSent.Value ? Result.Where(q => q.HostRefrenced != "") : Result.Where(q => q.HostRefrenced == "");

                }

                // The sum, discount, tax and fare ranges all use inclusive bounds, and each bound
                // is optional.
                if (filter.SumFrom != null)
                {
                    Result = Result.Where(q => q.Sum >= filter.SumFrom);
                }

                if (filter.SumTo != null)
                {
                    Result = Result.Where(q => q.Sum <= filter.SumTo);
                }
                if (filter.DiscountFrom != null)
                {
                    Result = Result.Where(q => q.Discount >= filter.DiscountFrom.Value);
                }

                if (filter.DiscountTo != null)
                {
                    Result = Result.Where(q => q.Discount <= filter.DiscountTo.Value);
                }
                if (filter.TaxFrom != null)
                {
                    Result = Result.Where(q => q.Tax >= filter.TaxFrom.Value);
                }

                if (filter.TaxTo != null)
                {
                    Result = Result.Where(q => q.Tax <= filter.TaxTo.Value);
                }
                if (filter.FareFrom != null)
                {
                    Result = Result.Where(q => q.Keraye >= filter.FareFrom.Value);
                }

                if (filter.FareTo != null)
                {
                    Result = Result.Where(q => q.Keraye <= filter.FareTo.Value);
                }
                if (filter.SelectedOrdersGuid != null)
                    Result = Result?.Where(q => filter.SelectedOrdersGuid.Contains(q.Guid));


                // Each distinct word adds its own LIKE condition, so every word must appear
                // somewhere in the description, in any order. For example, "red box" requires both
                // %red% and %box% to match.
                foreach (var word in filter.Description?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:")?.Distinct() ?? new List<string>())
                {
                    if (!string.IsNullOrEmpty(word))
                        Result = Result.Where(p => EF.Functions.Like(p.Description, $"%{word}%"));
                }

                if (filter.IsTemp != null)
                {
                    Result = Result.Where(q => q.IsTemp == filter.IsTemp);
                }

                if (filter.Status != null)
                {
                    Result = Result.Where(q => q.Status == filter.Status);
                }

                if (filter.Id2From != null)
                {
                    // Id2 is cast to decimal for the comparison. The range is inclusive at both
                    // ends.
                    Result = Result.Where(q => (decimal)q.Id2 >= filter.Id2From);
                }

                if (filter.Id2To != null)
                {

                    Result = Result.Where(q => (decimal)q.Id2 <= filter.Id2To);
                }

                // Unlike the nullable bounds above, a visitor price bound is applied only when it
                // is greater than zero, so zero means no bound.
                if (filter.VisitorPriceFrom > 0)
                {
                    Result = Result.Where(q => q.TotalBazaryab >= filter.VisitorPriceFrom);
                }

                if (filter.VisitorPriceTo > 0)
                {
                    Result = Result.Where(q => q.TotalBazaryab <= filter.VisitorPriceTo);
                }

                if (filter.CashierGuid != null && filter.CashierGuid != Guid.Empty)
                {
                    Result = Result.Where(q => q.UserAccGuid == filter.CashierGuid.Value);
                }
                // This filter is applied only if at least one listed status is not Empty. The full
                // list, including any Empty entries, is then used for the membership test.
                if (filter?.ServerStatuses?.Any(p => p != ServerStatusForClient.Empty) == true)
                {
                    Result = Result?.Where(q => filter.ServerStatuses.Contains(q.ServerStatus));
                }

                if (filter.VisitorTafsilGuid != null && filter.VisitorTafsilGuid != Guid.Empty)
                {
                    // An order matches if the visitor guid appears in any of its four B slots. A
                    // null slot becomes Guid.Empty, and that can never equal the guid, because
                    // Guid.Empty was ruled out above.
                    Result = Result.Where(q => (q.B1TafsilGuid ?? Guid.Empty) == filter.VisitorTafsilGuid.Value
                    || (q.B2TafsilGuid ?? Guid.Empty) == filter.VisitorTafsilGuid.Value
                    || (q.B3TafsilGuid ?? Guid.Empty) == filter.VisitorTafsilGuid.Value
                    || (q.B4TafsilGuid ?? Guid.Empty) == filter.VisitorTafsilGuid.Value);
                }
                if (filter.CustomerGroupGuid != null && filter.CustomerGroupGuid != Guid.Empty)
                {
                    Result = Result.Include(order => order.TafsilItem).ThenInclude(tafsil => tafsil.Customer)
                        .Where(p => p.TafsilItem.Customer.GroupGuid == filter.CustomerGroupGuid.Value);
                }

                if (filter.Sources != null)
                {
                    if (filter.Sources?.Count > 0)
                    {
                        // The predicate starts from false and is ORed with one equality per
                        // source, so an order matches if its Source equals any listed value. An
                        // empty list is skipped, so the query never becomes false alone.
                        var predicate = PredicateBuilder.False<Order>();
                        foreach (var item in filter.Sources)
                        {
                            predicate = predicate.Or(x => x.Source == item);
                        }
                        Result = Result?.Where(predicate);
                    }
                }
                if (!string.IsNullOrEmpty(filter.HostRefrences))
                {
                    // Both sides are trimmed, so leading or trailing spaces on either side do not
                    // stop a match.
                    Result = Result.Where(p => p.HostRefrenced.Trim() == filter.HostRefrences.Trim());
                }

                if (filter.SanadAffective != null)
                {
                    Result = Result?.Where(q => q.SanadAffective == filter.SanadAffective.Value);
                }
                if (filter.KardexAffective != null)
                {
                    Result = Result?.Where(q => q.KardexAffective == filter.KardexAffective.Value);
                }

                if (filter?.IsLast30 == true)
                {
                    // This keeps the 30 most recent orders that pass the earlier filters, then
                    // sorts them oldest first. The filters added below this block narrow those 30,
                    // so fewer than 30 can come back. Moving this block changes the result.
                    Result = Result?.OrderByDescending(q => q.Date);
                    Result = Result?.Take(30)?.OrderBy(q => q.Date);
                }

                if (filter?.StatusId > 0)
                {
                    Result = Result?.Where(q => q.StatusId == filter.StatusId);
                }

                if (!string.IsNullOrEmpty(filter?.SellerOrderNumber))
                {
                    Result = Result?.Where(q => q.SellerFactorNo == filter.SellerOrderNumber);
                }

                if (filter?.AreaGuidList?.Any() == true)
                {
                    // A customer with no area is treated as Guid.Empty, so it matches only if
                    // Guid.Empty is in the list.
                    Result = Result?.Where(q => filter.AreaGuidList.Contains(q.TafsilItem.Customer.AreaGuid ?? Guid.Empty));
                }
                if (filter?.CustomerMobileNumber > 0)
                {
                    // Two lookups supply order guids for the mobile number: one reads print
                    // records for the factor type, the other receives the query as composed so
                    // far. Their union, without duplicates, becomes the allowed set of guids.
                    var sanadOrderPrintListOrderGuidList = await GetAllOrderGuidsFromSanadPrintAsync
                        (_Context, filter.FactorType, filter.CustomerMobileNumber, token).ConfigureAwait(false);
                    var tafsilItemGuidList = await GetAllOrderGuidsFromTafsilNumbersAsync
                     (_Context, filter.CustomerMobileNumber, Result, token).ConfigureAwait(false);
                    var unionList = (sanadOrderPrintListOrderGuidList ?? new List<Guid>())
                     .Union((tafsilItemGuidList ?? new List<Guid>()))?.Distinct();

                    // When neither lookup finds any order guid, no order matches the mobile
                    // condition.
                    if (unionList?.Any() == true)
                        Result = Result?.Where(q => unionList.Contains(q.Guid));
                    else
                        Result = Result?.Where(q => false);

                }

                return Result;

            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // These two message texts are treated as cancellation, so callers handle them the
                // same way as a cancelled token.
                if (ex.Message.Contains("Operation cancelled by user.")
                    || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                // The error is logged before the rethrow, and the plain throw keeps the original
                // stack trace.
                WebErrorLog.Instance.StartLog(ex, "", "GetAllQueryAsync");
                throw;
            }

        }
        #endregion

    }
    #endregion
}
