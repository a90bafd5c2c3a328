/*
 * Queries, searches and maps Pardakht rows, each of which owns five child collections: Bank,
 * CheckM, CheckSh, Naghd and Enteghal. Read paths start from the context's Pardakht set, add
 * status and SetFilter predicates, and pass the query to MapList for conversion. The nested mapper
 * copies scalar fields both ways between entity and business objects and matches each child
 * collection by Guid, handing per-item work to the child repositories' mappers. UpdateSanadAsync
 * and SearchForEditAsync add objects to the shared context without saving; DeleteAllAsync removes
 * every row and saves. The mapper methods and UpdateSanadAsync turn errors about a user cancel or
 * a closed connection into OperationCanceledException and log all other errors through
 * WebErrorLog.
 */
using JallaLio.Entities;
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using PacketParser.Mapping.SqlServerModel;
using PacketParser.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    public abstract partial class
        PardakhtPersistenceRepositoryBase : IPardakhtRepository
    {
        /// <summary>
        /// Adds include expressions to the queue for this entity and then for each child repository
        /// named in the detail tree, nesting keys by prefix. If nothing under this entity's key was
        /// requested, the queue is left unchanged.
        /// </summary>
        protected void AddToAllQueryEx(ev detB, Queue<System.Linq.Expressions.Expression<Func<Acc_ModelContext, Pardakht, object>>> queue, string? prefix = null)
        {
            // These five child repositories are built only to read their EntityName and to recurse
            // into their AddToAllQueryEx; they never touch a context here.
            var dla = new PardakhtBankJallaLio(null);
            var dlch = new PardakhtCheckMJallaLio(null);
            var dlskh = new PardakhtCheckShJallaLio(null);
            var dln = new PardakhtNaghdJallaLio(null);
            var dec = new PardakhtEnteghalShJallaLio(null);

            // The lookup key joins the prefix and this entity's name with an underscore. For
            // example, prefix "A" and EntityName "B" give "A_B", and a null prefix gives just "B".
            // The same key becomes the prefix passed to each child, so the keys grow one level per
            // call.
            var m = $"{(prefix == null ? string.Empty : $"{prefix}_")}{EntityName}";
            // Returning early means neither the Pardakht includes nor any child includes are
            // queued when the parent key is absent.
            if (!detB.Contains(m))
                return;
            var details = detB.Get(m);

            // The queued lambda ignores its second argument and always includes all five child
            // navigations, whichever of them the details name. The Enteghal children are Sanad_Det
            // rows, as the mapper's reconciliation below shows.
            queue.Enqueue((c, o) => c.Pardakht.Include(p => p.Bank).Include(p => p.CheckM)
                .Include(p => p.CheckSh).Include(p => p.Naghd).Include(p => p.Enteghal));
            // Each child recurses only when its own name appears in this level's details, so
            // include depth follows the requested tree.
            if (details.Contains(dla.EntityName))
            {
                dla.AddToAllQueryEx(details, queue,m);
            }

            if (details.Contains(dlch.EntityName))
            {
                dlch.AddToAllQueryEx(details, queue,m);
            }

            if (details.Contains(dlskh.EntityName))
            {
                dlskh.AddToAllQueryEx(details, queue,m);
            }

            if (details.Contains(dln.EntityName))
            {
                dln.AddToAllQueryEx(details, queue,m);
            }

            if (details.Contains(dec.EntityName))
            {
                dec.AddToAllQueryEx(details, queue,m);
            }
        }

        /// <summary>
        /// Builds a report page plus a grand total. The total is computed over every filtered row
        /// before paging, so it stays the same whichever page is asked for.
        /// </summary>
        public Task<IEnumerable<PardakhtReportBusiness>> BrowseReportsAsync(KhazaneFilter filter,
            CancellationToken token, string? tranName = null)
        {
            // The projection runs in the database query. TafsilTitle is taken from the Tafsil
            // navigation's Name and is null when no Tafsil is linked.
            var q = context.Pardakht
                .Select(p => new PardakhtReportBusiness(p.Guid, p.Sum, p.Description,
                    new VDateTime(p.Date), p.UserGuid, p.Ip, p.SanadSt, p.SanadNo,
                    new PacketParser.BaseBusinessObject.LogRecord<string>(p.UserModify, p.DateModify),
                    p.Insert,
                    p.Status, p.MoeinGuid, p.TafsilGuid, p.Id2,
                    p.IsRead, p.LkSerial, p.CpuSerial, p.HddSerial, p.AndroidIme,
                    p.DateUtc,
                    p.DateMoaser, p.TafsilGuid2, p.TafsilGuid3, p.Personal, p.PeopleGuid, p.MarjaGuid, p.KargahGuid,
                    p.CityGuid, p.FactorNo, p.Source,
                    p.DateSabt, p.Kind, p.Forbidden, p.Temp, p.ZoneGuid)
                    { TafsilTitle = p.Tafsil != null ? p.Tafsil.Name : null});

            // A null or empty status list applies no status filter, so rows of every status are
            // kept.
            if (filter.Status != null && filter.Status.Count != 0)
                q = q.Where(d => filter.Status.Contains(d.Status));

            // searchMode is false here, so SetFilter stops after the date and MoeinTafsils
            // conditions, and the description and Sum range filters are not applied to reports.
            q = SetFilter(q, filter, false);
            // Sum runs at once, not deferred, so the total is fetched by its own query before the
            // page query. Casting to decimal? lets the sum run over a nullable type.
            var qtotal = q
                .Sum(s => (decimal?) s.Sum);

            // Paging is applied only when Take has a value. Without Take, every filtered row is
            // returned and Skip is ignored.
            if (filter.Take.HasValue)
                q =  q.Skip(filter.Skip).Take(filter.Take.Value);

            // Each report row is paired with the same precomputed total, and ToTotalAsync reads
            // the whole sequence with the cancellation token.
            return q.Select(s => new
                {
                    Report = s,
                    Total = qtotal
                }).Cast<IPRepo.IReportTotal<PardakhtReportBusiness,decimal?>>()
                .ToTotalAsync(token);
        }

        /// <summary>
        /// Returns up to Take matching non-temp Pardakht rows, 20 by default, with their five child
        /// collections loaded and mapped to business objects.
        /// </summary>
        public Task<IEnumerable<PardakhtBusiness>> SearchAsync(string? contextGuid, KhazaneFilter filter, CancellationToken token,
            string? tranName = null)
        {
            using var jm = new JaegerMonitor();
            // Temp rows are excluded before any other filter. All five child navigations are
            // included so the mapper sees each child collection.
            var source = context.Pardakht.Include(p=>p.Bank).Include(p=>p.CheckM).Include(p=>p.CheckSh).Include(p=>p.Naghd).Include(p=>p.Enteghal).Where(s => !s.IsTemp);
            
            if (filter.Status != null && filter.Status.Count != 0)
                source = source.Where(d => filter.Status.Contains(d.Status));

            // searchMode true adds the description and Sum range filters. Only the Guid column is
            // selected, so qtotal stays a subquery of keys that the steps below reuse.
            var qtotal = SetFilter(source, filter, true).Select(s => s.Guid);

            // Enumerating this query brings back each Sanad_Det row of table type Pardakht that
            // belongs to a filtered row, and each one is then detached. Afterwards the context is
            // not tracking any of those rows.
            foreach (var id in context.Sanad_Det.Where(d =>
                d.TableName == nameof(Entities.Pardakht) && qtotal.Contains(d.RowGuid)))
            {
                context.Entry(id).State = EntityState.Detached;
            }


            // The main query keeps only rows whose Guid appears in the filtered key subquery, so
            // the Include chain and the filters end up in one statement.
            var q = source.Where(w =>
                qtotal.Any(a => a == w.Guid));

            // No-tracking keeps the loaded Pardakht rows and their children out of the change
            // tracker.
            q = q.AsNoTracking();

            // Rows are ordered newest date first, with a null Id2 treated as 0 for tie-breaking.
            // Take then keeps the first N of that order, with N defaulting to 20 when Take is
            // null. Skip plays no part in this query.
            var db = q.OrderByDescending(o => o.Date).ThenBy(t => t.Id2 ?? 0)
                .Take(filter.Take ?? 20);

            // The ordered, limited query and the token are passed to MapList, and its task is
            // returned unchanged.
            var res =  MapList(contextGuid, db,token,tranName);

            // The same detach pass runs a second time after MapList has been called, over the same
            // Sanad_Det selection.
            foreach (var id in context.Sanad_Det.Where(d =>
                d.TableName == nameof(Entities.Pardakht) && qtotal.Contains(d.RowGuid)))
            {
                context.Entry(id).State = EntityState.Detached;
            }

            
            return res;
        }

        /// <summary>
        /// Adds filter predicates from KhazaneFilter to any ISanadRepo query. Each filter applies
        /// only when its value is set, and all of them are combined with AND. searchMode decides
        /// whether the text and amount filters are added as well.
        /// </summary>
        private static IQueryable<T> SetFilter<T>(IQueryable<T> q, KhazaneFilter filter, bool searchMode) where T:ISanadRepo
        {
            // A specific PardakhtGuid overrides every other condition: the query is narrowed to
            // that single Guid and returned at once, ignoring dates, accounts, description and
            // sums.
            if (filter.PardakhtGuid != null)
            {
                q = q.Where(r => r.Guid == filter.PardakhtGuid.Value);
                return q;
            }

            // The nullable MoeinGuid is cast to Guid inside the predicate. SubjectGuids on the
            // next condition are matched against TafsilGuid.
            if ((filter.MoeinGuids != null && filter.MoeinGuids.Count != 0))
                q = q.Where(r => filter.MoeinGuids.Contains((Guid) r.MoeinGuid));

            if (filter.SubjectGuids != null && filter.SubjectGuids.Count != 0)
                q = q.Where(a => filter.SubjectGuids.Any(b => b == a.TafsilGuid));


            // The lower bound is inclusive at DateMin's Midnight() value, and the upper bound is
            // exclusive at DateMax's MidnightEnd() value. Both are computed by those helpers
            // rather than by this method.
            if (filter.DateMin.HasValue)
                q = q.Where(d => d.Date >= filter.DateMin.Value.Midnight());
            if (filter.DateMax.HasValue)
                q = q.Where(d => d.Date < filter.DateMax.Value.MidnightEnd());

            // A non-null MoeinTafsils filter is applied even when it is empty. What it keeps then
            // depends on its own two-argument Contains.
            if (filter.MoeinTafsils!= null)
                q = q.Where(d => filter.MoeinTafsils.Contains(d.MoeinGuid, d.TafsilGuid));

            // Report queries leave here, so everything below affects only the search and count
            // paths.
            if (!searchMode)
                return q;
            
            // The whitespace check means a blank search term adds no filter at this step.
            if (!string.IsNullOrWhiteSpace(filter.DescriptionSearch))
                q = q.Where(d => d.Description.Contains(filter.DescriptionSearch));

            // Both Sum bounds are inclusive. For example, SumMin 100 and SumMax 500 keep rows
            // whose Sum is 100, 250 or 500 and drop 99.
            if (filter.SumMin.HasValue)
                q = q.Where(d => d.Sum >= filter.SumMin.Value);
            if (filter.SumMax.HasValue)
                q = q.Where(d => d.Sum <= filter.SumMax.Value);

            

            // This check uses IsNullOrEmpty, so a term such as "  " passes here although it failed
            // the earlier check, and rows are then filtered by that whitespace text. For any other
            // non-blank term, the same Contains condition is simply added twice.
            if (!string.IsNullOrEmpty(filter.DescriptionSearch))
                q = q.Where(d => d.Description!.Contains(filter.DescriptionSearch));

            return q;
        }

        public partial IQueryable<Pardakht> StaticSearch(IQueryable<Pardakht> data, IQueryable<SanadLk>? links, DateTime? from,
            DateTime? to, Guid? subjectGuid, Guid? bedMoeinGuid, Guid? bestMoeinGuid, int skip, int take,
            string? descriptionSearch = null);

        public partial Task<List<PardakhtBusiness>> GetAllForSanadAsync(string contextGuid, CancellationToken token,
            string? tranName = null);

        /// <summary>
        /// Counts every matching row, ignoring Skip and Take. Unlike SearchAsync it applies no
        /// Status filter, so when Status is set the count can be larger than what the search can
        /// return.
        /// </summary>
        public async Task<int> GetRowCountAsync(KhazaneFilter filter, CancellationToken token,
            string? tranName = null)
        {
            // Like SearchAsync, temp rows are excluded first, and searchMode true brings in the
            // description and Sum filters. No includes are needed, because only a count is taken.
            var source = context.Pardakht.Where(s => !s.IsTemp);
            var qsource =SetFilter(source, filter, true);

            var r = await qsource.CountAsync(token);
            return r;
        }

        private partial class mapper: PacketParser.Mapping.IItemAsyncMapper<PardakhtBusiness, Entities.Pardakht>,
            PacketParser.Mapping.IItemAsyncMapper<Entities.Pardakht, PardakhtBusiness>,
            PacketParser.Mapping.IItemAsyncMapper<Entities.Pardakht, PardakhtReportBusiness>
        {
            /// <summary>
            /// Copies a business object into a Pardakht entity, creating the entity when none is
            /// given, and maps the five child lists through the child repositories' MapToDatabase.
            /// Awaits use ConfigureAwait(false).
            /// </summary>
            public async Task<Entities.Pardakht?> MapAsync(PardakhtBusiness? source, Entities.Pardakht? destination,
                string contextGuid, CancellationToken token, string? tranName = null)
            {
                using var jm = new JaegerMonitor();
                
                try
                {
                    // A null business object gives null, and no entity is created.
                    if (source == null)
                        return null;
                    if (destination == null)
                        destination = new Entities.Pardakht();
                    {
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        // Account values are fetched only when the cached source for this context
                        // is not Android. For Android contexts, AfterAccount and BeforeAccount
                        // keep whatever the entity already held, which is the default value on a
                        // newly created entity.
                        if (ClsCache.GetCache(contextGuid).Source != ENSource.Android)
                        {
                            destination.AfterAccount =
                                await source.GetAfterAccountAsync(EnSystem.Khazane, token, tranName)
                                    .ConfigureAwait(false);
                            destination.BeforeAccount =
                                await source.GetBeforeAccountAsync(EnSystem.Khazane, token, tranName)
                                    .ConfigureAwait(false);
                        }

                        destination.IsTemp = source.IsTemp;
                        destination.AndroidIme = source.AndroidIme;
                        destination.FullName =
                            await source.GetFullNameAsync(EnSystem.Khazane, token, tranName)
                                .ConfigureAwait(false);
                        destination.CpuSerial = source.CpuSerial;
                        destination.Date = source.Date;
                        destination.DateSabt = source.DateSabt;
                        destination.Description = source.Description;
                        destination.HddSerial = source.HddSerial;
                        // Id2 comes from the business object's async getter, not from a plain
                        // property copy.
                        destination.Id2 = await source.GetId2Async().ConfigureAwait(false);
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.UserGuid = source.UserGuid;
                        destination.Ip = source.Ip;
                        destination.IsRead = source.IsRead;
                        destination.LkSerial = source.LkSerial;
                        destination.SanadNo = source.SanadNo;
                        destination.SanadSt = source.SanadSt;
                        destination.Sum = source.Sum;
                        destination.SumCheckM = source.SumCheckM;
                        destination.SumCheckSh = source.SumCheckSh;
                        destination.SumEnteghal = source.SumEnteghal;
                        destination.SumBank = source.SumBank;
                        destination.SumNaghd = source.SumNaghd;
                        destination.StatusId = source.StatusId;
                        destination.TransferDate = source.TransferDate;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;

                        // Each child list is merged with the entity's existing children: the
                        // current entity list is passed as a copy made by ToList, and the merged
                        // result replaces the navigation.
                        destination.Bank = await _pardakhtBankRepo.MapToDatabase.MapListAsync(contextGuid,
                            source.Bank, destination.Bank?.ToList(),
                            tranName, token).ConfigureAwait(false);
                        destination.CheckM = await _pardakhtCheckMRepo.MapToDatabase.MapListAsync(contextGuid,
                            source.CheckM, destination?.CheckM.ToList(), tranName, token).ConfigureAwait(false);
                        destination.CheckSh = await _pardakhtCheckShRepo.MapToDatabase.MapListAsync(contextGuid,
                            source.CheckSh, destination?.CheckSh.ToList(), tranName, token).ConfigureAwait(false);
                        destination.Naghd = await _pardakhtNaghdRepo.MapToDatabase.MapListAsync(contextGuid,
                            source.Naghd, destination.Naghd?.ToList(), tranName, token).ConfigureAwait(false);
                        destination.Enteghal = await _pardakhtEnteghalShRepo.MapToDatabase.MapListAsync(contextGuid,
                            source.Enteghal, destination.Enteghal.ToList(), tranName, token).ConfigureAwait(false);
                        // A null MetaData leaves the entity's stored JSON unchanged; it is not
                        // cleared.
                        if (source.MetaData is not null)
                            destination.MetaData = source.MetaData.ToStringJson();

                        // DateUtc is derived from Date with ToUniversalTime, which treats Local
                        // and Unspecified kinds as machine-local time. On a server at UTC+03:30, a
                        // Date of 12:00 gives 08:30 UTC; a Date already of kind Utc is kept as is.
                        destination.DateUtc = destination.Date.ToUniversalTime();
                        destination.DateMoaser = source.DateMoaser;
                        destination.TafsilGuid2 = source.TafsilGuid2;
                        destination.TafsilGuid3 = source.TafsilGuid3;
                        destination.Source = source.Source;
                        destination.Status = source.Status;

                        return destination;
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    // Errors whose message contains one of these two phrases are rethrown as a new
                    // OperationCanceledException, so callers see them as a cancellation. The
                    // original exception is neither logged nor attached to the new one.
                    if (exception.Message.Contains("Operation cancelled by user.") ||
                        exception.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    // All other errors are logged, and then the bare throw rethrows them with
                    // their original stack trace.
                    WebErrorLog.Instance.StartLog(exception);
                    throw;
                }
            }

            /// <summary>
            /// Builds or refreshes a PardakhtBusiness from an entity. Scalars are copied and each
            /// child collection is reconciled against the business object's current items by Guid.
            /// </summary>
            public async Task<PardakhtBusiness?> MapAsync(Entities.Pardakht? source, PardakhtBusiness? destination,
                string? contextGuid, CancellationToken token, string? tranName = null)
            {
                using var jm = new JaegerMonitor();
                try
                {
                    if (source == null)
                        return null;
                    // A new business object is constructed from the entity only when none was
                    // passed in. With an existing object, the constructor is skipped and the
                    // assignments below refresh its fields.
                    destination ??= new PardakhtBusiness(source.Guid,
                        source.Id2, source.Sum, new VDateTime(source.Date, source.DateSabt),
                        source.Description, source.MoeinGuid, source.TafsilGuid, source.UserGuid,
                        source.SanadNo, source.SanadSt, source.Status
                        , null, source.Ip, source.LkSerial,
                        source.CpuSerial, source.HddSerial, source.IsRead, source.AndroidIme,
                        new LogRecordModel(source.UserModify, source.Insert, source.Update,
                            source.DateModify, source.DateInsert, source.DateUpdate), source.TransferDate,
                        source.ServerStatus, source.SumBank,source.SumCheckM, source.SumCheckSh, source.SumEnteghal,
                        source.SumNaghd,source.DeliveryDate, source.DeliveryId, source.DeliveryMessage, source.DeliveryShortMessage,
                        source.HostRefrenced, source.Source,source.DateUtc,
                        source.DateMoaser, source.TafsilGuid2, source.TafsilGuid3);

                    {
                        // These reassignments matter when an existing business object was passed.
                        // For a newly constructed one they repeat values the constructor already
                        // received.
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.UserGuid = source.UserGuid;
                        destination.Ip = source.Ip;



                        destination.SumBank = source.SumBank;
                        destination.SumCheckM = source.SumCheckM;
                        destination.SumCheckSh = source.SumCheckSh;
                        destination.SumEnteghal = source.SumEnteghal;
                        destination.SumNaghd = source.SumNaghd;
                        destination.DateSabt = source.DateSabt;
                        destination.LkSerial = source.LkSerial;
                        destination.CpuSerial = source.CpuSerial;
                        destination.HddSerial = source.HddSerial;
                        destination.IsRead = source.IsRead;
                        destination.AndroidIme = source.AndroidIme;
                        destination.StatusId = source.StatusId;
                        destination.TransferDate = source.TransferDate;

                        // Reconciliation runs when either side has Bank items. The entity's list
                        // is copied into cl, and the business list is copied into current, so
                        // removing from them does not change either object's collections.
                        if (source.Bank != null || destination.Bank != null)
                        {
                            var cl = new List<Entities.Details.PardakhtBank>(source.Bank?.ToList() ?? new List<Entities.Details.PardakhtBank>());
                            var current = destination.Bank?.ToList() ?? new List<PardakhtBankBusiness>();
                            var bank = new List<PardakhtBankBusiness>();
                            {
                                var altered = false;
                                // Iterates a snapshot because current is changed inside the loop.
                                // For example, with business items A and B and entity items B and
                                // C: A has no match and is mapped with a null source, B is mapped
                                // from the entity onto the existing B, and C is added as a new
                                // item afterwards. The result order is A, B, C.
                                foreach (var d in current.ToList())
                                {
                                    // Matching is by Guid only. If duplicate Guids exist, the
                                    // first entity with that Guid is used, and its removal lets a
                                    // later duplicate match the next business item.
                                    var tr = cl.FirstOrDefault(f => f.Guid == d.Guid);
                                    if (tr != null)
                                    {
                                        bank.Add(await _pardakhtBankRepo.MapToBusiness.MapAsync(tr,
                                            d, contextGuid, token, tranName).ConfigureAwait(false));
                                        cl.Remove(tr);
                                        current.Remove(d);
                                    }
                                    else
                                    {
                                        // A business item with no entity counterpart is passed to
                                        // the child mapper with a null source, and the change is
                                        // recorded in altered.
                                        altered = true;
                                        bank.Add(await _pardakhtBankRepo.MapToBusiness.MapAsync(null, d, contextGuid!, token,
                                            tranName).ConfigureAwait(false));
                                        current.Remove(d);
                                    }
                                }

                                // Entity children left in cl had no business counterpart, so each
                                // one is mapped into a new business item and appended after the
                                // matched ones.
                                foreach (var e in cl)
                                {
                                    altered = true;
                                    bank.Add((await _pardakhtBankRepo.MapToBusiness.MapAsync(e, null, contextGuid!, token,
                                        tranName).ConfigureAwait(false))!);
                                }

                                if (current.Any())
                                {
                                    altered = true;
                                    foreach (var e in current)
                                    {
                                        await _pardakhtBankRepo.MapToDatabase.CurrentContext.DeleteAsync(e, token);
                                    }
                                }

                                // The rebuilt list replaces the business collection. SetAltered is
                                // called only when some item was added or had no matching entity.
                                destination.Bank = bank;
                                if (altered)
                                    destination.SetAltered();
                            }
                        }

                        // CheckM uses the same Guid reconciliation as Bank, with the CheckM
                        // repository's mapper.
                        if (source.CheckM != null || destination.CheckM != null)
                        {
                            var cl = new List<Entities.Details.PardakhtCheckM>(source.CheckM?.ToList() ?? new List<Entities.Details.PardakhtCheckM>());
                            var current = destination.CheckM?.ToList() ?? new List<PardakhtCheckMBusiness>();
                            var col = new List<PardakhtCheckMBusiness>();
                            {
                                var altered = false;
                                foreach (var d in current.ToList())
                                {
                                    var tr = cl.FirstOrDefault(f => f.Guid == d.Guid);
                                    if (tr != null)
                                    {
                                        col.Add(await _pardakhtCheckMRepo.MapToBusiness.MapAsync(tr,
                                            d, contextGuid, token, tranName).ConfigureAwait(false));
                                        cl.Remove(tr);
                                        current.Remove(d);
                                    }
                                    else
                                    {
                                        altered = true;
                                        col.Add(await _pardakhtCheckMRepo.MapToBusiness.MapAsync(null, d, contextGuid!, token,
                                            tranName).ConfigureAwait(false));
                                        current.Remove(d);
                                    }
                                }

                                foreach (var e in cl)
                                {
                                    altered = true;
                                    col.Add((await _pardakhtCheckMRepo.MapToBusiness.MapAsync(e, null, contextGuid!, token,
                                        tranName).ConfigureAwait(false))!);
                                }

                                if (current.Any())
                                {
                                    altered = true;
                                    foreach (var e in current)
                                    {
                                        await _pardakhtCheckMRepo.MapToDatabase.CurrentContext.DeleteAsync(e, token);
                                    }
                                }
                                destination.CheckM = col;
                                if (altered)
                                    destination.SetAltered();
                            }
                        }

                        // CheckSh uses the same Guid reconciliation, with the CheckSh repository's
                        // mapper.
                        if (source.CheckSh != null || destination.CheckSh != null)
                        {
                            var cl = new List<Entities.Details.PardakhtCheckSh>(source.CheckSh?.ToList() ?? new List<Entities.Details.PardakhtCheckSh>());
                            var current = destination.CheckSh?.ToList() ?? new List<PardakhtCheckShBusiness>();
                            var coll = new List<PardakhtCheckShBusiness>();
                            {
                                var altered = false;
                                foreach (var d in current.ToList())
                                {
                                    var tr = cl.FirstOrDefault(f => f.Guid == d.Guid);
                                    if (tr != null)
                                    {
                                        coll.Add(await _pardakhtCheckShRepo.MapToBusiness.MapAsync(tr,
                                            d, contextGuid, token, tranName).ConfigureAwait(false));
                                        cl.Remove(tr);
                                        current.Remove(d);
                                    }
                                    else
                                    {
                                        altered = true;
                                        coll.Add(await _pardakhtCheckShRepo.MapToBusiness.MapAsync(null, d, contextGuid!, token,
                                            tranName).ConfigureAwait(false));
                                        current.Remove(d);
                                    }
                                }

                                foreach (var e in cl)
                                {
                                    altered = true;
                                    coll.Add((await _pardakhtCheckShRepo.MapToBusiness.MapAsync(e, null, contextGuid!, token,
                                        tranName).ConfigureAwait(false))!);
                                }

                                if (current.Any())
                                {
                                    altered = true;
                                    foreach (var e in current)
                                    {
                                        await _pardakhtCheckShRepo.MapToDatabase.CurrentContext.DeleteAsync(e, token);
                                    }
                                }

                                destination.CheckSh = coll;
                                if (altered)
                                    destination.SetAltered();
                            }
                        }

                        // Naghd uses the same Guid reconciliation, with the Naghd repository's
                        // mapper.
                        if (source.Naghd != null || destination.Naghd != null)
                        {
                            var cl = new List<Entities.Details.PardakhtNaghd>(source.Naghd?.ToList() ?? new List<Entities.Details.PardakhtNaghd>());
                            var current = destination.Naghd?.ToList() ?? new List<PardakhtNaghdBusiness>();
                            var cn = new List<PardakhtNaghdBusiness>();
                            {
                                var altered = false;
                                foreach (var d in current.ToList())
                                {
                                    var tr = cl.FirstOrDefault(f => f.Guid == d.Guid);
                                    if (tr != null)
                                    {
                                        cn.Add(await _pardakhtNaghdRepo.MapToBusiness.MapAsync(tr,
                                            d, contextGuid, token, tranName).ConfigureAwait(false));
                                        cl.Remove(tr);
                                        current.Remove(d);
                                    }
                                    else
                                    {
                                        altered = true;
                                        cn.Add(await _pardakhtNaghdRepo.MapToBusiness.MapAsync(null, d, contextGuid!, token,
                                            tranName).ConfigureAwait(false));
                                        current.Remove(d);
                                    }
                                }

                                foreach (var e in cl)
                                {
                                    altered = true;
                                    cn.Add((await _pardakhtNaghdRepo.MapToBusiness.MapAsync(e, null, contextGuid!, token,
                                        tranName).ConfigureAwait(false))!);
                                }

                                if (current.Any())
                                {
                                    altered = true;
                                    foreach (var e in current)
                                    {
                                        await _pardakhtNaghdRepo.MapToDatabase.CurrentContext.DeleteAsync(e, token);
                                    }
                                }

                                destination.Naghd = cn;
                                if (altered)
                                    destination.SetAltered();
                            }
                        }

                        // Enteghal is reconciled in the same way, but its entity items are
                        // Sanad_Det rows rather than a dedicated detail type.
                        if (source.Enteghal != null || destination.Enteghal != null)
                        {
                            var cl = new List<Entities.Sanad_Det>(source.Enteghal?.ToList() ?? new List<Entities.Sanad_Det>());
                            var current = destination.Enteghal?.ToList() ?? new List<PardakhtEnteghalShBusiness>();
                            var ce = new List<PardakhtEnteghalShBusiness>();
                            {
                                var altered = false;
                                foreach (var d in current.ToList())
                                {
                                    var tr = cl.FirstOrDefault(f => f.Guid == d.Guid);
                                    if (tr != null)
                                    {
                                        ce.Add(await _pardakhtEnteghalShRepo.MapToBusiness.MapAsync(tr,
                                            d, contextGuid, token, tranName).ConfigureAwait(false));
                                        cl.Remove(tr);
                                        current.Remove(d);
                                    }
                                    else
                                    {
                                        altered = true;
                                        ce.Add(await _pardakhtEnteghalShRepo.MapToBusiness.MapAsync(null, d, contextGuid!, token,
                                            tranName).ConfigureAwait(false));
                                        current.Remove(d);
                                    }
                                }

                                foreach (var e in cl)
                                {
                                    altered = true;
                                    ce.Add((await _pardakhtEnteghalShRepo.MapToBusiness.MapAsync(e, null, contextGuid!, token,
                                        tranName).ConfigureAwait(false))!);
                                }

                                if (current.Any())
                                {
                                    altered = true;
                                    foreach (var e in current)
                                    {
                                        await _pardakhtEnteghalShRepo.MapToDatabase.CurrentContext.DeleteAsync(e, token);
                                    }
                                }

                                destination.Enteghal = ce;
                                if (altered)
                                    destination.SetAltered();
                            }
                        }

                        destination.DateMoaser = source.DateMoaser;
                        destination.TafsilGuid2 = source.TafsilGuid2;
                        destination.TafsilGuid3 = source.TafsilGuid3;
                        destination.Source = source.Source;
                        destination.Status = source.Status;
                        destination.HostRefrenced = source.HostRefrenced;
                        
                        // ClearAltered runs after all five collections, and so after any
                        // SetAltered calls made during reconciliation.
                        destination.ClearAltered();

                        return destination;
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    if (exception.Message.Contains("Operation cancelled by user.") ||
                        exception.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(exception);
                    throw;
                }
            }

            /// <summary>
            /// Maps an entity to a report object. Child collections are not touched, only scalar
            /// and account fields.
            /// </summary>
            public async Task<PardakhtReportBusiness?> MapAsync(Entities.Pardakht? source, PardakhtReportBusiness? destination,
                string? contextGuid, CancellationToken token, string? tranName = null)
            {
                using var jm = new JaegerMonitor();
                try
                {
                    if (source == null)
                        return null;
                    // A null Ip becomes an empty string in the constructor, but the assignment
                    // further down copies the raw Ip, so a null Ip ends up null again.
                    destination ??= new PardakhtReportBusiness(source.Guid, source.Sum, source.Description, new VDateTime(source.Date),
                        source.UserGuid, source.Ip ?? "", source.SanadSt, source.SanadNo, 
                        new PacketParser.BaseBusinessObject.LogRecord<string>(source.UserModify,
                            source.DateModify), source.Insert, source.Status, source.MoeinGuid, source.TafsilGuid,
                        source.Id2, source.IsRead, source.LkSerial, source.CpuSerial,
                        source.HddSerial, source.AndroidIme, source.DateUtc, source.DateMoaser,
                        source.TafsilGuid2, source.TafsilGuid3, source.Personal, 
                        source.PeopleGuid, source.MarjaGuid, source.KargahGuid, source.CityGuid, source.FactorNo, source.Source,
                        source.DateSabt, source.Kind, source.Forbidden, source.Temp, source.ZoneGuid);

                    // As in the entity mapping, account figures are loaded only when the context's
                    // cached source is not Android.
                    var src = ClsCache.GetCache(contextGuid);
                    if (src.Source != ENSource.Android)
                    {
                        destination.AfterAccount = await source.GetAfterAccountAsync(EnSystem.Khazane, token, tranName)
                            .ConfigureAwait(false);
                        destination.BeforeAccount = await source.GetBeforeAccountAsync(EnSystem.Khazane, token, tranName)
                            .ConfigureAwait(false);
                    }

                    // IsTemp and the fields below are copied whether the report object was passed
                    // in or just constructed.
                    destination.IsTemp = source.IsTemp;
                    {
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.UserGuid = source.UserGuid;
                        destination.Ip = source.Ip;
                        destination.SumBank = source.SumBank;
                        destination.SumCheckM = source.SumCheckM;
                        destination.SumCheckSh = source.SumCheckSh;
                        destination.SumEnteghal = source.SumEnteghal;
                        destination.SumNaghd = source.SumNaghd;
                        destination.DateSabt = source.DateSabt;
                        destination.LkSerial = source.LkSerial;
                        destination.CpuSerial = source.CpuSerial;
                        destination.HddSerial = source.HddSerial;
                        destination.IsRead = source.IsRead;
                        destination.AndroidIme = source.AndroidIme;
                        destination.StatusId = source.StatusId;
                        destination.TransferDate = source.TransferDate;

                        destination.TafsilGuid2 = source.TafsilGuid2;
                        destination.TafsilGuid3 = source.TafsilGuid3;
                        destination.Source = source.Source;
                        destination.Status = source.Status;

        
                        return destination;
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    if (exception.Message.Contains("Operation cancelled by user.") ||
                        exception.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(exception);
                    throw;
                }
            }

            /// <summary>
            /// Copies entity values back onto an existing business object, here named source, and
            /// returns that same instance. Both arguments must be non-null; otherwise null is
            /// returned and nothing is copied.
            /// </summary>
            public async Task<PardakhtBusiness?> MapBackAsync(Entities.Pardakht? destination, PardakhtBusiness? source,
                string contextGuid, bool ignoreList, bool readOnly, CancellationToken token,
                string? tranName = null)
            {
                using var jm = new JaegerMonitor();
                try
                {
                    if (source == null || destination == null)
                        return null;
                    source.MoeinGuid = destination.MoeinGuid;
                    source.Id2 = destination.Id2;
                    source.MetaData = destination.MetaData;

                    // The business Date is rebuilt from both the entity's Date and its DateSabt.
                    var ls = new VDateTime(destination.Date, destination.DateSabt);
                    source.Date = ls;
                    source.UserGuid = destination.UserGuid;
                    source.Ip = destination.Ip;

                    source.TafsilGuid = destination.TafsilGuid;
                    source.SanadNo = destination.SanadNo;
                    source.LkSerial = destination.LkSerial;
                    // LkId2 is null when the entity has no loaded SanadLk.
                    source.LkId2 = destination.SanadLk?.Id2;
                    source.SanadSt = destination.SanadSt;
                    source.CpuSerial = destination.CpuSerial;
                    source.HddSerial = destination.HddSerial;
                    source.IsRead = destination.IsRead;
                    source.AndroidIme = destination.AndroidIme;
                    source.LogData = new LogRecordModel(destination.UserModify, destination.Insert, destination.Update,
                        destination.DateModify, destination.DateInsert, destination.DateUpdate);
                    // Status is copied only when SanadSt is set; otherwise the business object
                    // keeps its previous Status.
                    if (destination.SanadSt != null)
                        source.Status = destination.Status;
                    source.TransferDate = destination.TransferDate;

                    source.SumBank = destination.SumBank;
                    source.SumCheckM = destination.SumCheckM;
                    source.SumCheckSh = destination.SumCheckSh;
                    source.SumEnteghal = destination.SumEnteghal;
                    source.SumNaghd = destination.SumNaghd;
                    source.DateSabt = destination.DateSabt;

                    source.Guids = destination.Guids;

                    source.DateMoaser = destination.DateMoaser;
                    source.TafsilGuid2 = destination.TafsilGuid2;
                    source.TafsilGuid3 = destination.TafsilGuid3;
                    source.Source = destination.Source;

                    source.DeliveryDate = destination.DeliveryDate;
                    source.DeliveryId = destination.DeliveryId;
                    source.DeliveryMessage = destination.DeliveryMessage;
                    source.DeliveryShortMessage = destination.DeliveryShortMessage;

                    source.HostRefrenced = destination.HostRefrenced;
                    
                    source.SanadReceiptVoucher_btn = destination.SanadReceiptVoucher_btn;
                    
                    source.AccountPattern_btn = destination.AccountPattern_btn;
                    
                    // With ignoreList true, every child collection is left unchanged. Otherwise
                    // each child list is mapped back only when the entity's list is non-null,
                    // passing the existing business list and readOnly to the child mapper.
                    if (!ignoreList)
                    {
                        if (destination.Bank != null)

                            source.Bank = await _pardakhtBankRepo.MapToDatabase.MapBackListAsync(
                                destination.Bank, source.Bank!, contextGuid, ignoreList, readOnly, token,
                                tranName).ConfigureAwait(false);

                        if (destination.CheckM != null)

                            source.CheckM = await _pardakhtCheckMRepo.MapToDatabase.MapBackListAsync(
                                destination.CheckM, source.CheckM!, contextGuid, ignoreList, readOnly, token,
                                tranName).ConfigureAwait(false);

                        if (destination.CheckSh != null)

                            source.CheckSh = await _pardakhtCheckShRepo.MapToDatabase.MapBackListAsync(
                                destination.CheckSh, source.CheckSh!, contextGuid, ignoreList, readOnly, token,
                                tranName).ConfigureAwait(false);

                        if (destination.Naghd != null)

                            source.Naghd = await _pardakhtNaghdRepo.MapToDatabase.MapBackListAsync(
                                destination.Naghd, source.Naghd!, contextGuid, ignoreList, readOnly, token,
                                tranName).ConfigureAwait(false);

                        if (destination.Enteghal != null)

                            source.Enteghal = await _pardakhtEnteghalShRepo.MapToDatabase.MapBackListAsync(
                                destination.Enteghal, source.Enteghal!, contextGuid, ignoreList, readOnly, token,
                                tranName).ConfigureAwait(false);
                    }

                    // Kind, IsTemp and Forbidden are written last, after the child lists.
                    source.Kind = destination.Kind;
                    source.IsTemp = destination.IsTemp;
                    source.Forbidden = destination.Forbidden;
                    return source;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    if (exception.Message.Contains("Operation cancelled by user.") ||
                        exception.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns rows still waiting for an Android upload, together with a RowCount taken from
        /// separate queries.
        /// </summary>
        public Task<BaseResponse<IEnumerable<PardakhtBusiness>>>
            GetAllNotSendForAndroidUploadAsync(string contextGuid, CancellationToken token,
                string? tranName = null)
        {
            using var jm = new JaegerMonitor();
            // Rows must have HttpStatusError equal to NoStatus and then either no HttpStatus or a
            // retryable failure; && binds tighter than ||. A failure retries only after fewer than
            // 3 tries, a non-200 status, and an error time more than 20 seconds before the ambient
            // transaction started. For example, with a start of 10:00:30, an error at 10:00:05
            // qualifies and one at 10:00:15 does not.
            var q = context.Pardakht.Where(p => p.HttpStatusError == (int) EnServerStatus.NoStatus)
                .Where(p => p.HttpStatus == null || p.HttpErrorTryCount < 3 && p.HttpStatus != 200 &&
                    p.HttpErrorDate.HasValue && p.HttpErrorDate.Value <
                    System.Transactions.Transaction.Current!.TransactionInformation.StartTime.AddSeconds(-20));

            // The ambient transaction must exist when q executes, because its start time is read
            // through a null-forgiving access.
            var ch = context.Pardakht.Where(p => p.HttpStatusError != (int) EnServerStatus.NoStatus);
            var ch2 = context.Pardakht.Where(p => !p.HttpStatusError.HasValue);

            // RowCount is not the size of Data. It adds a count of rows whose HttpStatusError
            // differs from NoStatus to a count of rows where it is null, and both counts run
            // synchronously here.
            var res = new BaseResponse<IEnumerable<PardakhtBusiness>>()
            {
                RowCount = ch.Count() + ch2.Count(),
                Data = MapList(contextGuid, q, token, tranName)
            };

            return res.ToTask();
        }

        /// <summary>
        /// Loads the stored rows for the given business objects, maps each one and adds the result
        /// to the context without saving. The business objects passed in are returned unchanged.
        /// </summary>
        public async Task<List<PardakhtBusiness>?> UpdateSanadAsync(string parentContextGuid, string contextGuid,
            List<PardakhtBusiness?>? sanads,
            CancellationToken token, string? tranName = null)
        {
            using var jm = new JaegerMonitor();
            var sc = context;
            try
            {
                // GetEditFilter returns a predicate in Item1 and the expected row count in Item2.
                var filtering = GetEditFilter(sanads!);

                var query = sc.Pardakht.Where(filtering.Item1);
                
                var all = await query.ToListAsync(token);

                // When no stored row matches, null is returned and nothing is added to the
                // context.
                if (all.Count == 0)
                    return null;

                // A mismatch between the loaded and the expected number of rows raises
                // SanadIdInconsistentException before any mapping happens.
                if (all.Count != filtering.Item2)
                    throw new SanadIdInconsistentException();
                var bis = new List<PardakhtBusiness>();
                // Items are handled in the caller's order. Each one is matched to its loaded row
                // by Guid with First, which throws if a Guid has no loaded row.
                foreach (var b in sanads!)
                {
                    // A null destination is passed, so MapAsync builds the mapped object; a null
                    // result is skipped rather than added.
                    var e = await MapAsync(all.First(f => f.Guid == b!.Guid), null!, contextGuid, token,
                        tranName).ConfigureAwait(false);
                    if (e != null)
                        sc.Add(e);

                    bis.Add(b!);
                }

                // The returned list holds the caller's business objects, not the mapped ones.
                return bis;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                if (exception.Message.Contains("Operation cancelled by user.") ||
                    exception.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(exception);
                throw;
            }
        }

        /// <summary>
        /// Streams rows for Android, newest date first, with a null Id2 counted as 0 when breaking
        /// ties. No paging is applied.
        /// </summary>
        public Task<List<PardakhtBusiness>> GetAllSanadsForAndroidAsync(string contextGuid, CancellationToken token,
            string? tranName = null)
        {
            using var jm = new JaegerMonitor();
            // Rows with a null ServerStatus are excluded, as are rows marked ArchivedFromAndroid.
            var qs = context.Pardakht
                .Where(s=>s.ServerStatus.HasValue && ((EnServerStatus)s.ServerStatus.Value) != EnServerStatus.ArchivedFromAndroid)
                .OrderByDescending(o => o.Date)
                .ThenBy(t => t.Id2 ?? 0).AsAsyncEnumerable();

            return MapList(contextGuid, qs, token, tranName);
        }

        partial void SetDetails(string? parentContextGuid, List<Guid> guids, string? contextGuid,
            PardakhtBusiness? business,
            IOrderedQueryable<Pardakht> res);

        partial void SetDetails(string parentContextGuid, IOrderedQueryable<Pardakht> all, Guid sanadguid, Guid? edit);

        public partial Task<List<PardakhtBusiness>?> InsertSanadWithReturnAsync(string? parentContextGuid,
            string? contextGuid, PardakhtBusiness? sanads, CancellationToken token, string? tranName = null);

        /// <summary>
        /// Finds the stored rows for the given business objects through SearchForEdit and
        /// FullLoadAsync using the mapper's MapAsync, then starts tracking the loaded main entities
        /// in the context.
        /// </summary>
        public async Task<SearchData<PardakhtBusiness?, PardakhtBusiness>?> SearchForEditAsync(
            List<PardakhtBusiness?> sanads, string parentContextGuid, string? contextGuid, CancellationToken token,
            string? tranName = null)
        {
            using var jm = new JaegerMonitor();
            var sc = context;

            var res = await sanads.SearchForEdit(s=>sc.Pardakht.Where(filter: s))
                .FullLoadAsync(parentContextGuid, contextGuid, _mapper.MapAsync,
                    "Pardakht", token, tranName);
            // When the search returns null, nothing is added and null is returned to the caller.
            res?.MainDatas.ForEach(context.Add);
            return res;
        }

        /// <summary>
        /// Removes every Pardakht row and returns SaveChangesAsync's count of written entries.
        /// </summary>
        public async Task<int> DeleteAllAsync(CancellationToken token, string? tranName = null)
        {
            using var jm = new JaegerMonitor();
            var sc = context;
            try
            {
                // All rows are loaded into memory and removed one by one, so memory use and the
                // work done by SaveChanges grow with the table size.
                var query = sc.Pardakht.Where(s=>true);

                var all = await query.ToListAsync(token);

                foreach (var p in all)
                    sc.Remove(p);

                var saved = await sc.SaveChangesAsync(token).ConfigureAwait(false);

                return saved;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                // Unlike the other methods, every non-cancel error is logged first, and no
                // cancellation phrases are checked here.
                WebErrorLog.Instance.StartLog(exception);

                // A SqlException is replaced by a plain Exception that keeps the SqlException as
                // its inner exception and copies its HelpLink and Source.
                if (exception is SqlException sqlex)
                {
                    // The message is a fixed prefix, the SQL error number in brackets, and the
                    // text returned by persianerrorsql.GetSqlError. Error number 547, for example,
                    // gives the prefix, then "[547] ", then that text.
                    var msg = $"خطا پايگاه داده [{sqlex.Number}] " + persianerrorsql.GetSqlError(sqlex);
                    var ex = new Exception(msg, sqlex)
                    {
                        HelpLink = sqlex.HelpLink,
                        Source = sqlex.Source
                    };

                    throw ex;
                }

                throw;
            }
        }
    }
}
