/*
 * Builds and runs a filtered query for payment records (Pardakht) and returns them mapped to
 * report objects. GetAllAsync obtains a database context for the given transaction name, then
 * chains one optional Where clause per populated field of the KhazaneFilter onto a single
 * IQueryable. Nothing reaches the database until the query is materialized near the end. The
 * result is then handed to MapFromDatabaseToReport. The context is disposed in the finally block
 * only when no transaction name was supplied. Failures are logged and rethrown, and two
 * connection-related messages are turned into cancellation.
 */
#nullable disable
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
  public abstract partial class PardakhtPersistenceRepositoryBase : IPardakhtRepository, IEntityRepository<PardakhtBusiness, PardakhtReportBusiness>, IEditableDelivery, IDisposable
  {
    public async Task<IEnumerable<PardakhtReportBusiness>> GetAllAsync(
      string tranName,
      KhazaneFilter filter,
      CancellationToken token)
    {
      // The context is fetched before the try block, so if this call throws, the finally block
      // never runs and nothing is disposed.
      Acc_ModelContext context = (Acc_ModelContext) await this.dbContext.GetContextAsync(tranName, 60000, nameof (GetAllAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Pardakht\\PardakhtPersistenceRepositoryBase.cs", 158).ConfigureAwait(false);
      using (new JaegerMonitor(nameof (GetAllAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Pardakht\\PardakhtPersistenceRepositoryBase.cs", 60000))
      {
        try
        {
          // This rewrites Description on the caller's filter object itself, so the caller sees the
          // cleaned text afterwards. A null description becomes an empty string on the next lines,
          // so the word split below always has a non-null input.
          filter.Description = filter.Description != null ? PacketParser.Text.FixString(filter.Description)?.RemoveCharactersForLinkSearch("(1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ,აბგდევზთიკლმნოპრსტუფქღყშჩცძწჭხჯჰ") : null;
          if (filter.Description == null)
            filter.Description = "";
          // TafsilItem and CashierItem are eagerly loaded so the mapper can read them without
          // further queries. TafsilItem is also needed by the HesabType and customer-group filters
          // further down.
          IQueryable<Pardakht> q = context.Pardakht.Include<Pardakht, Tafsil>((Expression<Func<Pardakht, Tafsil>>) (q => q.TafsilItem)).Include<Pardakht, Cashier>((Expression<Func<Pardakht, Cashier>>) (q => q.CashierItem));
          // An empty or null Id2 list adds no restriction rather than matching nothing.
          if (filter.Id2?.Any<int>() ?? false)
            q = q.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (p => filter.Id2.Contains(p.Id2)));
          DateTime? nullable = filter.DateFrom;
          if (nullable.HasValue)
          {
            IQueryable<Pardakht> source = q;
            nullable = filter.DateFrom;
            DateTime from = nullable.Value;
            // The bound is inclusive. It is copied into a local so the expression captures a plain
            // DateTime instead of the nullable property.
            q = source.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => (DateTime?) q.Date >= from));
          }
          nullable = filter.DateTo;
          if (nullable.HasValue)
          {
            IQueryable<Pardakht> source = q;
            nullable = filter.DateTo;
            DateTime to = nullable.Value;
            q = source.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => (DateTime?) q.Date <= to));
          }
          // Zero or negative amounts mean "no lower bound", so a filter cannot ask for sums of at
          // least zero.
          if (filter.SumFrom > 0M)
            q = q.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.Sum >= filter.SumFrom));
          // The upper bound is ignored when it is zero or reaches 999999999999, so only values
          // strictly between the two narrow the result.
          if (filter.SumTo > 0M && filter.SumTo < 999999999999M)
            q = q.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.Sum <= filter.SumTo));
          // The text is split on whitespace and punctuation and duplicates are removed. Each
          // remaining word becomes its own LIKE condition, and these are AND-ed. For example,
          // "rent april rent" yields two clauses, Description LIKE '%rent%' and Description LIKE
          // '%april%', and a row must match both.
          List<string> list = filter.Description.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:")?.Distinct<string>().ToList<string>();
          if (list == null)
            list = new List<string>();
          using (List<string>.Enumerator enumerator = list.GetEnumerator())
          {
            while (enumerator.MoveNext())
            {
              string word = enumerator.Current;
              // Empty fragments produced by consecutive separators are skipped, because '%%' would
              // match every non-null description.
              if (!string.IsNullOrEmpty(word))
                q = q.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (p => DbFunctionsExtensions.Like(EF.Functions, p.Description, string.Format("%{0}%", (object) word))));
            }
          }
          // "Sent" is decided by whether HostRefrenced is a non-empty string.
          if (filter.IsSent.HasValue)
            q = filter.IsSent.Value ? q?.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.HostRefrenced != "")) : q?.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.HostRefrenced == ""));
          // "Delivered" means a positive DeliveryId. Undelivered means exactly zero.
          if (filter.IsDelivered.HasValue)
            q = filter.IsDelivered.Value ? q?.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.DeliveryId > 0)) : q?.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.DeliveryId == 0));
          if (filter.IsTemp.HasValue)
            q = q?.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.IsTemp == filter.IsTemp.Value));
          if (filter.Status.HasValue)
          {
            IQueryable<Pardakht> source = q;
            bool? status = filter.Status;
            bool res = status.Value;
            // Status is compared as nullable so the captured bool is matched the same way in both
            // directions.
            q = source.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => (bool?) q.Status == res));
          }
          // Zero means "unset" for both Id2 bounds, so an explicit bound of zero cannot be
          // expressed.
          if (filter.Id2From != 0)
            q = q.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.Id2 >= filter.Id2From));
          if (filter.Id2To != 0)
            q = q.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.Id2 <= filter.Id2To));
          Guid? nullable1 = filter.TafsilGuid;
          Guid guid1 = Guid.Empty;
          // A null GUID and Guid.Empty are treated alike, and both skip the filter.
          if ((nullable1 ?? Guid.Empty) != guid1)
          {
            IQueryable<Pardakht> source = q;
            Guid tafsilGuid = filter.TafsilGuid.Value;
            q = source.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.TafsilGuid == tafsilGuid));
          }
          nullable1 = filter.CashierGuid;
          Guid guid2 = Guid.Empty;
          if ((nullable1 ?? Guid.Empty) != guid2)
          {
            IQueryable<Pardakht> source = q;
            Guid cashierGuid = filter.CashierGuid.Value;
            // The cashier filter compares against UserGuid on the payment, not against the
            // included CashierItem.
            q = source.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.UserGuid == cashierGuid));
          }
          bool? hasSumNaghd = filter.HasSumNaghd;
          // This filter is applied whenever HasSumNaghd has a value, true or false. It keeps only
          // rows with a positive cash amount.
          if (hasSumNaghd.HasValue)
            q = q?.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.SumNaghd > 0M));
          // Always applied: rows whose six amount columns are all zero are never returned.
          q = q?.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.Sum != 0M || q.SumBank != 0M || q.SumCheckM != 0M || q.SumCheckSh != 0M || q.SumEnteghal != 0M || q.SumNaghd != 0M));
          HesabType? hesabType = filter.HesabType;
          // The type filter applies only when a value is set and it is neither HIRE_PAYER nor
          // HIRE_RECEVIER. A null value falls back to HIRE_PAYER and so adds no condition.
          if ((hesabType ?? HesabType.HIRE_PAYER) != HesabType.HIRE_PAYER)
          {
            hesabType = filter.HesabType;
            if ((hesabType ?? HesabType.HIRE_PAYER) != HesabType.HIRE_RECEVIER)
              q = q?.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => (int) q.TafsilItem.HType == (int) filter.HesabType.Value));
          }
          if (filter.CustomerGroupGuid.HasValue)
          {
            Guid? customerGroupGuid = filter.CustomerGroupGuid;
            Guid guid3 = Guid.Empty;
            if ((customerGroupGuid ?? Guid.Empty) != guid3)
            {
              // Customer is loaded through TafsilItem so the group comparison can navigate Tafsil
              // to Customer.
              q = q.Include<Pardakht, Tafsil>((Expression<Func<Pardakht, Tafsil>>) (pardakht => pardakht.TafsilItem)).ThenInclude<Pardakht, Tafsil, Customer>((Expression<Func<Tafsil, Customer>>) (tafsil => tafsil.Customer));
              Guid groupGuid = filter.CustomerGroupGuid.Value;
              q = q.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (p => p.TafsilItem.Customer.GroupGuid == groupGuid));
            }
          }
          if (filter.Sources != null && (filter.Sources?.Count ?? 0) > 0)
          {
            // The OR chain starts from a constant false, so each added source widens the match.
            // The result is "Source is any of the listed values", for example Source = 1 OR Source
            // = 3 for a list holding those two values.
            Expression<Func<Pardakht, bool>> predicate = PredicateBuilder.False<Pardakht>();
            foreach (ENSource enSource in filter.Sources)
            {
              int item = (int) enSource;
              predicate = PredicateBuilder.Or<Pardakht>(predicate, (Expression<Func<Pardakht, bool>>) (x => (int) x.Source == item));
            }
            q = q?.Where<Pardakht>(predicate);
          }
          if ((filter?.ChequeMGuid ?? Guid.Empty) != Guid.Empty)
            q = q?.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.PardakhtCheckMItem.Select<PardakhtCheckM, Guid>(w => w.GuidCheck).Contains<Guid>(filter.ChequeMGuid.Value)));
          KhazaneFilter filter1 = filter;
          // Unlike SumFrom, each of the amount bounds below is applied whenever it has a value,
          // zero included, and each is inclusive. Naghd bounds SumNaghd, Havale bounds SumBank,
          // Cheque bounds SumCheckSh and ChequeM bounds SumCheckM.
          if ((filter1 != null ? (filter1.NaghdFrom.HasValue ? 1 : 0) : 0) != 0)
          {
            IQueryable<Pardakht> source = q;
            decimal? naghdFrom = filter.NaghdFrom;
            decimal num = naghdFrom.Value;
            q = source.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.SumNaghd >= num));
          }
          KhazaneFilter khazaneFilter = filter;
          if ((khazaneFilter != null ? (khazaneFilter.NaghdTo.HasValue ? 1 : 0) : 0) != 0)
          {
            IQueryable<Pardakht> source = q;
            decimal? naghdTo = filter.NaghdTo;
            decimal num = naghdTo.Value;
            q = source.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.SumNaghd <= num));
          }
          KhazaneFilter khazaneFilter1 = filter;
          if ((khazaneFilter1 != null ? (khazaneFilter1.HavaleFrom.HasValue ? 1 : 0) : 0) != 0)
          {
            IQueryable<Pardakht> source = q;
            decimal? havaleFrom = filter.HavaleFrom;
            decimal num = havaleFrom.Value;
            q = source.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.SumBank >= num));
          }
          KhazaneFilter khazaneFilter2 = filter;
          if ((khazaneFilter2 != null ? (khazaneFilter2.HavaleTo.HasValue ? 1 : 0) : 0) != 0)
          {
            IQueryable<Pardakht> source = q;
            decimal? havaleTo = filter.HavaleTo;
            decimal num = havaleTo.Value;
            q = source.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.SumBank <= num));
          }
          KhazaneFilter khazaneFilter3 = filter;
          if ((khazaneFilter3 != null ? (khazaneFilter3.ChequeFrom.HasValue ? 1 : 0) : 0) != 0)
          {
            IQueryable<Pardakht> source = q;
            decimal? chequeFrom = filter.ChequeFrom;
            decimal num = chequeFrom.Value;
            q = source.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.SumCheckSh >= num));
          }
          KhazaneFilter khazaneFilter4 = filter;
          if ((khazaneFilter4 != null ? (khazaneFilter4.ChequeTo.HasValue ? 1 : 0) : 0) != 0)
          {
            IQueryable<Pardakht> source = q;
            decimal? chequeTo = filter.ChequeTo;
            decimal num = chequeTo.Value;
            q = source.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.SumCheckSh <= num));
          }
          KhazaneFilter khazaneFilter5 = filter;
          if ((khazaneFilter5 != null ? (khazaneFilter5.ChequeMFrom.HasValue ? 1 : 0) : 0) != 0)
          {
            IQueryable<Pardakht> source = q;
            decimal? chequeMfrom = filter.ChequeMFrom;
            decimal num = chequeMfrom.Value;
            q = source.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.SumCheckM >= num));
          }
          KhazaneFilter khazaneFilter6 = filter;
          if ((khazaneFilter6 != null ? (khazaneFilter6.ChequeMTo.HasValue ? 1 : 0) : 0) != 0)
          {
            IQueryable<Pardakht> source = q;
            decimal? chequeMto = filter.ChequeMTo;
            decimal num = chequeMto.Value;
            q = source.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => q.SumCheckM <= num));
          }
          int? statusId = filter?.StatusId;
          int num1 = 0;
          // Only a positive StatusId filters. Null, zero and negative values are ignored.
          if (statusId.GetValueOrDefault() > num1 & statusId.HasValue)
          {
            IQueryable<Pardakht> source = q;
            statusId = filter.StatusId;
            int queryStatus = statusId.Value;
            q = source.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => (int) q.StatusId == queryStatus));
          }
          IEnumerable<ServerStatusForClient> serverStatuses = filter?.ServerStatuses;
          Func<ServerStatusForClient, bool> predicate1 = (Func<ServerStatusForClient, bool>) (p => p != 0);
          // The list is used only when it holds at least one non-zero status. A list containing
          // only zeros adds no condition, while a mixed list is matched in full, zeros included.
          bool? nullable2 = serverStatuses != null ? new bool?(serverStatuses.Any<ServerStatusForClient>(predicate1)) : new bool?();
          if (nullable2.GetValueOrDefault())
            q = q?.Where<Pardakht>((Expression<Func<Pardakht, bool>>) (q => filter.ServerStatuses.Contains(q.ServerStatus)));
          // ToList executes the accumulated query synchronously. The loaded entities are then
          // mapped under this repository's ContextGuid, with the same transaction name and
          // cancellation token passed through.
          List<PardakhtReportBusiness> result = await this.MapFromDatabaseToReport.MapListAsync(this.ContextGuid, (IEnumerable<Pardakht>) q?.ToList<Pardakht>(), (List<PardakhtReportBusiness>) null, tranName, token).ConfigureAwait(false);
          return result;
        }
        catch (ThreadAbortException)
        {
          throw;
        }
        catch (OperationCanceledException)
        {
          throw;
        }
        catch (Exception ex)
        {
          // These two driver messages are rethrown as a plain OperationCanceledException without
          // the original exception. Callers therefore treat them as cancellation, and they skip
          // logging.
          if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            throw new OperationCanceledException();
          // Any other exception is logged and then rethrown unchanged.
          WebErrorLog.Instance.StartLog(ex, "", nameof (GetAllAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Pardakht\\PardakhtPersistenceRepositoryBase.cs", 218);
          throw;
        }
        finally
        {
          // A context obtained under a non-empty transaction name is not disposed here. Only a
          // context fetched without a name is released when this method ends.
          if (string.IsNullOrEmpty(tranName))
            await context.DisposeAsync(nameof (GetAllAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Pardakht\\PardakhtPersistenceRepositoryBase.cs").ConfigureAwait(false);
        }
      }
    }
  }
}
