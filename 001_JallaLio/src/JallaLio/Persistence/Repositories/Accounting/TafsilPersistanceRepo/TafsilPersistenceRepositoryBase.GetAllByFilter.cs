/*
 * Loads tafsil records that match a TafsilFilter and attaches to each one its summed Account value
 * from Acc_Accounts. The filter is first normalized. Its conditions are then chained onto a
 * projected EF query, which runs once, ordered by name and code. The Guids of the loaded rows, and
 * any moein Guids from the filter, are stored through StimulQueryBusiness. A raw SQL query joins
 * on their reference ids to get the sums, which are written back into the loaded objects.
 * Cancellation is checked between steps, and the context is disposed only when no transaction name
 * was passed.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using PacketParser.Entities.Interfaces;
using System.Linq.Expressions;
using EntityCache.Business.Core;
using EntityCache.Business.Global;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using System.Data.SqlClient;
using PacketParser;
using System.Data.Common;
using Microsoft.EntityFrameworkCore;
using JallaLio.Model;
using JallaLio.Entities.Accounting;
using PacketParser.Settings.Accounting;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    public abstract partial class TafsilPersistenceRepositoryBase : PersistenceSyncRepository<TafsilBusiness, Tafsil>, ITafsilRepository, IEditableDelivery
    {
        public async Task<IEnumerable<TafsilBusiness>> GetAllAsync(TafsilFilter filter, CancellationToken token, string tranName = "")
        {
            // The context is tied to tranName, so every query below, the StimulQuery saves and the
            // raw SQL run in the same transaction when a name is given.
            Acc_ModelContext dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var jtrace = new JaegerMonitor("GetAllAsync");

            try
            {
                var accSetting = await this.dbContext.GetLocalSettingAsync(ContextGuid).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();

                // When filter is null or has no moein Guids, MoeinGuidList becomes an empty list,
                // creating the filter first if needed. From here on, filter is not null and
                // MoeinGuidList is not null.
                if (!(filter?.MoeinGuidList?.Any() ?? false))
                {
                    if (filter == null)
                    {
                        filter = new TafsilFilter()
                        {
                            Status = null
                        };
                    }
                    filter.MoeinGuidList = new List<Guid>();
                }


                // Only these columns are projected into TafsilBusinessWithEmptyConstructor.
                // Account is not read here; it is filled later from the summed accounts query.
                // Nothing is sent to the database until ToListAsync.
                var list = dbContext.Tafsil.Select(u => new TafsilBusinessWithEmptyConstructor()
                {
                    Status = u.Status,
                    Guid = u.Guid,
                    DeliveryMessage = u.DeliveryMessage,
                    DeliveryShortMessage = u.DeliveryShortMessage,
                    Code = u.Code,
                    DateM = u.DateM,
                    DeliveryDate = u.DeliveryDate,
                    DeliveryId = u.DeliveryId,
                    Description = u.Description,
                    HType = u.HType,
                    HostRefrenced = u.HostRefrenced,
                    Modified = u.Modified,
                    Name = u.Name,
                    SerializedData = u.SerializedData,
                    ServerStatus = u.ServerStatus,
                    System = u.System,
                    TafsilGroupGuid = u.TafsilGroupGuid,
                    IsSpecial = u.IsSpecial,
                    Version = u.Version
                });

                token.ThrowIfCancellationRequested();
                if (filter != null)
                {
                    // Group Guids are looked up from the moein-to-tafsil-group relations only when
                    // a related moein is given and the caller passed no group Guids. An explicit
                    // TafsilGroupGuids list always takes precedence. An empty relation result
                    // leaves the list unchanged.
                    if (filter.RelatedMoeinGuid.HasValue && filter.RelatedMoeinGuid != Guid.Empty && !(filter.TafsilGroupGuids?.Any() ?? false))
                    {
                        var relations = await EntityCache.Business.Accounting.MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, filter.RelatedMoeinGuid, null, token, tranName).ConfigureAwait(false);
                        if (relations != null && relations.Any())
                            filter.TafsilGroupGuids = relations.Select(q => q.TafsilGroupGuid);
                    }

                    if (accSetting != null)
                    {
                        // The group restriction inside the settings check is skipped for Bank and
                        // Sandogh account types, and both setting branches add the same condition.
                        if (filter.HesabType != HesabType.Bank && filter.HesabType != HesabType.Sandogh)
                        {
                            if (accSetting.Sanads.MoeinNotGroupTafsil)
                            {
                                if ((filter.TafsilGroupGuids?.Any() ?? false) || filter.TafsilLevel != EnTafsilLevel.None)
                                    list = list.Where(p => filter.TafsilGroupGuids.Contains(p.TafsilGroupGuid));
                            }
                            else
                            {
                                if ((filter.TafsilGroupGuids?.Any() ?? false) || filter.TafsilLevel != EnTafsilLevel.None)
                                    list = list.Where(p => filter.TafsilGroupGuids.Contains(p.TafsilGroupGuid));

                            }
                        }
                    }


                    // The stored HType and the filter's HesabType are both compared as integers. A
                    // null or None HesabType adds no condition.
                    if (filter.HesabType != null && filter.HesabType != HesabType.None)
                        list = list.Where(p => (int)p.HType == (int?)filter.HesabType);

                    if (!string.IsNullOrEmpty(filter.NameSearchString))
                    {
                        if (filter.NameSearchLocation == null || filter.NameSearchLocation == SearchLocation.All)
                        {
                            // In All mode, each distinct non-empty word left after cleaning the
                            // search string adds its own LIKE '%word%' condition. Because the
                            // Where calls are chained, a name must contain every word, in any
                            // order.
                            foreach (var word in Utilities.RemoveCharactersForLinkSearch(filter.NameSearchString, "(1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ,აბგდევზთიკლმნოპრსტუფქღყშჩცძწჭხჯჰ")?.FixString()?.SplitString()?.Distinct() ?? new List<string>())
                            {
                                if (!string.IsNullOrEmpty(word))
                                    list = list.Where(p => EF.Functions.Like(p.Name, string.Format("%{0}%", word)));
                            }
                        }
                        else if (filter.NameSearchLocation == SearchLocation.Left)
                            list = list.Where(q => q.Name.StartsWith(filter.NameSearchString));
                        else if (filter.NameSearchLocation == SearchLocation.Right)
                            list = list.Where(q => q.Name.EndsWith(filter.NameSearchString));
                        else if (filter.NameSearchLocation == SearchLocation.Equal)
                            list = list.Where(q => q.Name == filter.NameSearchString);
                    }

                    if (!string.IsNullOrEmpty(filter.CodeSearchString))
                    {
                        if (filter.CodeSearchLocation == null || filter.CodeSearchLocation == SearchLocation.All)
                        {
                            // Code is numeric, so in All mode it is converted to text and matched
                            // with one LIKE per word, as for names. For example, "12" keeps codes
                            // 1203 and 5120.
                            foreach (var word in Utilities.RemoveCharactersForLinkSearch(filter.CodeSearchString, "(1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ,აბგდევზთიკლმნოპრსტუფქღყშჩცძწჭხჯჰ")?.FixString()?.SplitString()?.Distinct() ?? new List<string>())
                            {
                                if (!string.IsNullOrEmpty(word))
                                    list = list?.Where(p => EF.Functions.Like(p.Code.ToString(), string.Format("%{0}%", word)));
                            }
                        }
                        else if (filter.CodeSearchLocation == SearchLocation.Left)
                            list = list.Where(q => q.Code.ToString().StartsWith(filter.CodeSearchString));
                        else if (filter.CodeSearchLocation == SearchLocation.Right)
                            list = list.Where(q => q.Code.ToString().EndsWith(filter.CodeSearchString));
                        else if (filter.CodeSearchLocation == SearchLocation.Equal)
                            list = list.Where(q => q.Code == filter.CodeSearchString.ParseToLong());

                    }

                    if ((filter.TafsilGroupGuids?.Any() ?? false) || filter.TafsilLevel != EnTafsilLevel.None)
                        list = list.Where(p => filter.TafsilGroupGuids.Contains(p.TafsilGroupGuid));

                    if ((filter.TafsilGroupGuid ?? Guid.Empty) != Guid.Empty)
                        list = list.Where(q => q.TafsilGroupGuid == filter.TafsilGroupGuid);

                    // StartCode and EndCode are inclusive and can be used alone or together. For
                    // example, StartCode 100 with EndCode 199 keeps codes 100 through 199.
                    if (filter.StartCode.HasValue)
                        list = list.Where(p => p.Code >= filter.StartCode);

                    if (filter.EndCode.HasValue)
                        list = list.Where(p => p.Code <= filter.EndCode);

                    // Status only filters when it has a value. A filter created above for a null
                    // input has Status null, so rows of every status are returned.
                    if (filter.Status.HasValue)
                        list = list.Where(p => p.Status == filter.Status.Value);


                }
                list = list.OrderBy(x => x.Name).ThenBy(x => x.Code);
                token.ThrowIfCancellationRequested();

                // The composed query runs here, once, and the rows are materialized into a list
                // that the rest of the method changes in place.
                var result = await list.ToListAsync(token).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();
                // The Guids of the loaded tafsil rows are saved into StimulQuery under one
                // reference id. The SQL below joins Acc_Accounts against those rows instead of
                // sending a long IN list.
                var moeinRef = await StimulQueryBusiness.SaveAsync(ContextGuid, result.Select(q => q.Guid).ToList(), token, tranName);

                // When the filter has no moein Guids, this stays 0, and the SQL's
                // ISNULL(@MoeinRefId,0) checks then turn off the moein restriction.
                int TafsilRef = 0;
                if (filter.MoeinGuidList?.Any() == true)
                    TafsilRef = (await StimulQueryBusiness.SaveAsync(ContextGuid, filter.MoeinGuidList, token, tranName)).value;

                token.ThrowIfCancellationRequested();

                // The reference id of the saved tafsil Guids is bound to @TafsilRefId, and the
                // moein reference to @MoeinRefId.
                var parameters = new List<SqlParameter>()
                    {
                        new SqlParameter("@TafsilRefId", moeinRef.value),
                        new SqlParameter("@MoeinRefId",  TafsilRef)
                    };

                using DbDataReader datareader = await dbContext.ExecuteReaderAsync(
                   $"select TafsilGuid,Sum(Account) As Account from Acc_Accounts inner join StimulQuery As Tafsil on Acc_Accounts.TafsilGuid=Tafsil.Guid left outer join StimulQuery As Moein on Moein.Guid=Acc_Accounts.MoeinGuid and ISNULL(@MoeinRefId,0)>0 " +
                   $" where Tafsil.RefrencedId=@TafsilRefId and " +
                   $" (ISNULL(@MoeinRefId,0)=0 or Moein.RefrencedId=@MoeinRefId) group by TafsilGuid"
                   , parameters, tranName, token, System.Data.CommandType.Text);
                // Each row carries one tafsil Guid and the sum of its Account values, limited to
                // the saved moein Guids when a moein reference was given. Tafsils with no account
                // rows get no row, and their Account is left untouched.
                while (await datareader.ReadAsync(token))
                {
                    token.ThrowIfCancellationRequested();
                    Guid tafsilGuid = Guid.Empty;
                    Decimal Account = 0;
                    if (datareader["TafsilGuid"] != System.DBNull.Value)
                        tafsilGuid = (Guid)datareader["TafsilGuid"];
                    if (datareader["Account"] != System.DBNull.Value)
                        Account = (Decimal)datareader["Account"];
                    // The query only returns Guids that were saved from result, so a matching item
                    // is expected. Single throws if there is no match or more than one.
                    if (tafsilGuid != Guid.Empty)
                        result.Single(q => q.Guid == tafsilGuid).Account = Account;
                }

                token.ThrowIfCancellationRequested();
                if (result?.Any() ?? false)
                {
                    // Each item is stamped with this repository's ContextGuid and marked as
                    // unchanged, so the loaded objects start with no pending changes.
                    foreach (var item in result)
                    {
                        token.ThrowIfCancellationRequested();
                        item.ContextGuid = ContextGuid;
                        item.ChangeStatus = EntityChangeSt.None;
                    }
                }
                token.ThrowIfCancellationRequested();
                return result;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // These two driver messages are turned into OperationCanceledException, so callers
                // see them as cancellation. Any other error is logged and rethrown unchanged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With a transaction name, the context belongs to that transaction and is left
                // open for the caller. Without one, it was opened only for this call and is
                // disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync("GetAllAsync").ConfigureAwait(false);

                if (jtrace != null)
                    jtrace.Dispose();
            }
        }
    }
}
