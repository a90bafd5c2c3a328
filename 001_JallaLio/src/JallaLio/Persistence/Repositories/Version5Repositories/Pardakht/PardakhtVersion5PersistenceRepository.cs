/*
 * Reads payment documents and their related lines from a database through stored procedures, and
 * maps them into business objects. One instance exists per context Guid, registered in a static
 * map so that other code can look it up with GetInstance. GetAsync reads one header row, and
 * LoadDataPardakhtAsync fills it with bank, cheque, cash and transfer lines pulled from child
 * repositories. If the header has no Tafsil account, that method finds or creates one, saving it
 * as a side effect of the read. Each public data method gets a context for the given transaction
 * name and disposes it only when no transaction name was passed. Members that would write or cache
 * either throw or return a null task.
 */
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Version5Repositories.Sanad;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Accounting.Khazane;
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
using EntityCache.Core.Repository;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Pardakht
{
    /// <summary>
    /// Read-side repository for payments, keyed by context Guid. It holds one child repository per
    /// kind of payment line, all built on the same ContextHolder.
    /// </summary>
    public class PardakhtVersion5PersistenceRepository : IPardakhtRepository
    {
        /// <summary>
        /// Set once by Dispose so that repeated calls return early; nothing resets it.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Static registry shared by every instance, mapping a context Guid to its repository. The
        /// constructor adds to it, Dispose removes from it, and GetInstance reads it.
        /// </summary>
        private static ConcurrentDictionary<string, PardakhtVersion5PersistenceRepository> _instance = new ConcurrentDictionary<string, PardakhtVersion5PersistenceRepository>();
        /// <summary>
        /// A single static gate, shared across all instances and contexts, so only one
        /// LoadDataPardakhtAsync body runs at a time in the process, including any Tafsil saves it
        /// makes.
        /// </summary>
        private static SemaphoreSlim _readDataSemaphore = new SemaphoreSlim(1, 1);
        private PardakhtBankVersion5PersistenceRepository pardakhtBankV5Repo;
        private PardakhtCheckMVersion5PersistenceRepository pardakhtCheckMV5Repo;
        private PardakhtCheckShVersion5PersistenceRepository pardakhtCheckShV5Repo;
        private SanadDetailV5PersistenceRepository pardakhtEnteghalShV5Repo;
        private PardakhtNaghdVersion5PersistenceRepository pardakhtNaghdV5Repo;
        /// <summary>
        /// Owns the context holder; Dispose disposes it and sets it to null, so Context,
        /// ContextGuid and every data method fail after Dispose.
        /// </summary>
        protected ContextHolder DbContext { get; private set; }
        public WebContextHolder Context { get { return DbContext.Context; } }
        public string ContextGuid
        {
            get { return Context.Guid; }
        }
        /// <summary>
        /// Registers itself under the context's Guid before anything else. TryAdd keeps the
        /// existing entry if that Guid is already registered, so GetInstance then returns the
        /// earlier repository, not this one.
        /// </summary>
        internal PardakhtVersion5PersistenceRepository(ContextHolder context)
        {
            try
            {
                _instance.TryAdd(context.Context.Guid, this);
                DbContext = context;
                // Every child repository gets the same context holder, so their reads share the
                // same context source.
                pardakhtBankV5Repo = new PardakhtBankVersion5PersistenceRepository(context);
                pardakhtCheckMV5Repo = new PardakhtCheckMVersion5PersistenceRepository(context);
                pardakhtCheckShV5Repo = new PardakhtCheckShVersion5PersistenceRepository(context);
                pardakhtEnteghalShV5Repo = new SanadDetailV5PersistenceRepository(context);
                pardakhtNaghdV5Repo = new PardakhtNaghdVersion5PersistenceRepository(context);
                DbContext = context;
            }
            catch (Exception ex)
            {
                // The failure is logged and rethrown, so a constructor that throws part way still
                // leaves this instance registered in _instance from the first step.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the repository registered for contextGuid, or null when none is registered or it
        /// has been disposed and removed.
        /// </summary>
        public static PardakhtVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            PardakhtVersion5PersistenceRepository res = null;
            try
            {
                _instance.TryGetValue(contextGuid, out res);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return res;
        }
        public bool IsDisposed { get { return _isDisposed; } }

        /// <summary>
        /// Idempotent: the second and later calls return at once. It removes every registry entry
        /// whose value is this instance, then disposes the context holder.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed == true)
                {
                    return;
                }
                _isDisposed = true;
                foreach (var entry in _instance)
                    if (entry.Value == this)
                        ((ICollection<KeyValuePair<string, PardakhtVersion5PersistenceRepository>>)_instance).Remove(entry);
                DbContext?.Dispose();
                DbContext = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        private async Task<ReturnedSaveFuncInfo> DeleteDetsAsync(int id, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            var cntx = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {


                var pars = new List<SqlParameter> {
                            new SqlParameter("@SanadID", id),
                            new SqlParameter("@SanadType", Document.pardakht)
                        };
                await cntx.ExecuteNoneQueryAsync("sp_SanadDet_DeleteRows", pars, tranName, token, "", CommandType.StoredProcedure).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }
        /// <summary>
        /// Looks up one payment by Guid and maps it to a business object. It returns null when the
        /// mapper gives null or when all five line lists (CheckM, CheckSh, Bank, Naghd, Enteghal)
        /// are empty.
        /// </summary>
        public async Task<PardakhtBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = "")
        {
            PardakhtBusiness res = null;
            WebPardakht wBank = null;
            var cntx = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var pars = new List<SqlParameter>
                {
                    new SqlParameter("@Guid", guid)                };
                using (DbDataReader dr = await cntx.ExecuteReaderAsync("sp_Pardakht_SelectRowByGuid", pars, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    // Only the first row is used. If no row comes back, wBank stays null and null
                    // is what gets passed to the mapper.
                    if (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // LoadDataPardakhtAsync can also return null, when all its sums are zero,
                        // and that null likewise reaches the mapper.
                        wBank = await LoadDataPardakhtAsync(dr, token, tranName).ConfigureAwait(false);
                    }
                    // The reader is closed before mapping, because mapping may run further
                    // queries.
                    dr.Close();

                    res = await PardakhtMapper.Instance.MapAsync(Context.Guid, wBank, null, "", token).ConfigureAwait(false);
                    if (res != null)
                    {
                        // A header that maps but has no lines of any kind is treated the same as
                        // not found.
                        if (res.CheckM.Any() == false && res.CheckSh.Any() == false && res.Bank.Any() == false && res.Naghd.Any() == false &&
                            res.Enteghal.Any() == false)
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With a transaction name, the context belongs to the caller's transaction and is
                // left open. Without one, it was made for this call and is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await cntx.DisposeAsync();
            }
            return res;
        }
        /// <summary>
        /// Turns a payment Guid into its integer ID. It returns 0 for Guid.Empty, without querying,
        /// and also when the procedure returns null.
        /// </summary>
        public async Task<int> Guid_To_IdAsync(Guid guid, CancellationToken token, string tranName = "")
        {
            int res = 0;
            // The context is obtained before the Guid.Empty check, so the early return still
            // passes through the finally block and disposes it when tranName is empty.
            var cntx = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                if (guid == Guid.Empty)
                    return 0;
                var pars = new List<SqlParameter> {
                            new SqlParameter("@Guid", guid)
                            };
                object result = await cntx.ExecuteScalarAsync<object>("sp_Pardakht_Guid_To_ID", pars, tranName, token).ConfigureAwait(false);
                if (result == null)
                {
                    res = 0;
                }
                else
                {
                    // A direct unbox, so the scalar must come back as a boxed int; any other
                    // numeric type throws InvalidCastException, which is logged and rethrown.
                    res = (int)result;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await cntx.DisposeAsync();
            }
            return res;
        }
        /// <summary>
        /// Turns an ID2 number into the payment Guid, or Guid.Empty when the procedure returns
        /// null.
        /// </summary>
        public async Task<Guid> Id2ToGuidAsync(int id2, CancellationToken token, string tranName)
        {
            Guid guid = Guid.Empty;
            var cntx = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var pars = new List<SqlParameter> {
                            new SqlParameter("@ID2", id2)
                            };
                object result = await cntx.ExecuteScalarAsync<object>("sp_Pardakht_ID2_TO_Guid", pars, tranName).ConfigureAwait(false);
                if (result != null)
                {
                    guid = (Guid)result;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await cntx.DisposeAsync();
            }
            return guid;
        }
        /// <summary>
        /// The parameterless overload passes a null statusId to the full overload below.
        /// </summary>
        public Task<int> NextId2Async(CancellationToken token = default, string tranName = "") => NextId2Async(null, token, tranName);
        /// <summary>
        /// Reads straight through GetAsync, with the same rules.
        /// </summary>
        public Task<PardakhtBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName) => GetAsync(guid, token, tranName);
        // Version 5 payments are read only: the members that write or cache are not supported here.
        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName) => throw new NotSupportedException();
        /// <summary>
        /// These members are part of IPardakhtRepository but have no implementation here; calling
        /// any of them throws NotSupportedException synchronously, before a task is returned.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<PardakhtReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> SaveAsync(PardakhtBusiness item, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> SaveAsync(PardakhtBusiness item, EnSystem system, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery item, CancellationToken token, short tryCount, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<List<ENSource>> GetAllExistingSourceAsync(CancellationToken token, string tranName) => throw new NotSupportedException();
        /// <summary>
        /// Unlike its neighbours this one does not throw: it returns a completed task whose result
        /// is null, so callers must check for null instead of an empty list.
        /// </summary>
        public Task<List<PardakhtBusiness>> GetAllNotSentAsync(CancellationToken token, string tranName) => Task.FromResult<List<PardakhtBusiness>>(null);
        public Task Add2CacheAsync(PardakhtBusiness item, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task ClearCachedItemAsync(Guid guid, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task ClearCachedAsync(CancellationToken token, string tranName) => throw new NotSupportedException();
        /// <summary>
        /// Gets the next ID2 number from sp_Pardakht_NextID2, with no parameters.
        /// </summary>
        public async Task<int> NextId2Async(int? statusId, CancellationToken token, string tranName)
        {
            int res = 0;
            var cntx = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // The scalar is read as int; the same context-dispose rule as the other methods
                // applies.
                res = await cntx.ExecuteScalarAsync<int>("sp_Pardakht_NextID2", null, tranName, token).ConfigureAwait(false);

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await cntx.DisposeAsync();

            }
            return res;
        }


        /// <summary>
        /// Builds a WebPardakht from the current reader row, fills its five line lists from the
        /// child repositories, and makes sure it ends up with a Tafsil account. It returns null
        /// when every sum on the item is zero.
        /// </summary>
        private async Task<WebPardakht> LoadDataPardakhtAsync(DbDataReader dr, CancellationToken token, string tranName = "")
        {
            var item = new WebPardakht();
            try
            {
                // Waits on the static gate without the cancellation token, so a cancelled caller
                // still waits its turn. Since the wait is inside try, the finally block always
                // releases it.
                await _readDataSemaphore.WaitAsync().ConfigureAwait(false);
                if (dr["ID"] != DBNull.Value)
                {
                    item.Id = (int)dr["ID"];
                }
                if (dr["ID2"] != DBNull.Value)
                {
                    item.Id2 = (int)dr["ID2"];
                }
                if (dr["SanadSt"] != DBNull.Value)
                {
                    // The stored value is cast straight to the SanadSt enum, so the column must
                    // hold that enum's underlying type.
                    item.SanadSt = (PacketParser.Entities.SanadSt)dr["SanadSt"];
                }
                if (dr["SanadNo"] != DBNull.Value)
                {
                    item.SanadNumber = (int)dr["SanadNo"];
                }
                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    item.TafsilGuid = (Guid)dr["TafsilGuid"];
                }
                if (dr["MoeinGuid"] != DBNull.Value)
                {
                    item.MoeinGuid = (Guid)dr["MoeinGuid"];
                }
                if (dr["CashierGuid"] != DBNull.Value)
                {
                    item.CashierGuid = (Guid)dr["CashierGuid"];
                }
                if (dr["Description"] != DBNull.Value)
                {
                    item.Description = dr["Description"].ToString();
                }
                // Statuse is read as a short and mapped by hand: 0 becomes Open, 1 Confirmed, 2
                // DelayInRelease. Any other value, such as 5, leaves Statuse at its default.
                short intBuu;
                if (dr["Statuse"] != DBNull.Value)
                {
                    intBuu = (short)dr["Statuse"];
                    switch (intBuu)
                    {
                        case 0:
                            item.Statuse = PardakhtSt.Open;
                            break;
                        case 1:
                            item.Statuse = PardakhtSt.Confirmed;
                            break;
                        case 2:
                            item.Statuse = PardakhtSt.DelayInRelease;
                            break;
                    }
                }
                if (dr["date"] != DBNull.Value)
                {
                    item.Date = (DateTime)dr["date"];
                }
                if (dr["DateSabt"] != DBNull.Value)
                {
                    item.DateSabt = (DateTime)dr["DateSabt"];
                }

                if (dr["GUID"] != DBNull.Value)
                {
                    item.Guid = (Guid)dr["GUID"];
                }

                // Each list is created only if null, then appended to, so lines are added after
                // whatever the new WebPardakht already holds.
                if (item.Bank == null)
                    item.Bank = new List<WebPardakhtBank>();
                if (item.CheckSh == null)
                    item.CheckSh = new List<WebPardakhtCheckSh>();
                if (item.Naghd == null)
                    item.Naghd = new List<WebPardakhtNaghd>();
                if (item.CheckM == null)
                    item.CheckM = new List<WebPardakhtCheckM>();
                if (item.Enteghal == null)
                    item.Enteghal = new List<WebSanad_Det>();

                // The children are looked up through their static GetInstance by this context's
                // Guid, not through this class's fields. The bank call passes
                // CancellationToken.None; the others pass the caller's token.
                item.Bank.AddRange(await PardakhtBankVersion5PersistenceRepository.GetInstance(ContextGuid).GetAllAsync(item.Id, CancellationToken.None, tranName).ConfigureAwait(false));
                item.CheckSh.AddRange(await PardakhtCheckShVersion5PersistenceRepository.GetInstance(ContextGuid).GetAllWithSanadIdAsync(item.Id, tranName, token).ConfigureAwait(false));
                item.Naghd.AddRange(await PardakhtNaghdVersion5PersistenceRepository.GetInstance(ContextGuid).GetAllAsync(item.Id, tranName, token).ConfigureAwait(false));
                item.CheckM.AddRange(await PardakhtCheckMVersion5PersistenceRepository.GetInstance(ContextGuid).GetAllAsync(item.Id, token, tranName).ConfigureAwait(false));
                // Transfer lines are matched by the payment Guid, the document type, and the Moein
                // and Tafsil Guids as read from the row. The fetch happens before the empty-Tafsil
                // step below assigns a Tafsil.
                item.Enteghal.AddRange(await SanadDetailV5PersistenceRepository.GetInstance(ContextGuid).GetListAsync(item.Guid, Document.pardakht, item.MoeinGuid, item.TafsilGuid, tranName).ConfigureAwait(false));

                // A payment with no Tafsil is given one. It reuses a Tafsil whose name equals the
                // Moein's name, or creates a new one in a suitable group.
                if (item.TafsilGuid == Guid.Empty)
                {
                    var moein = await MoeinBusiness.GetAsync(ContextGuid, item.MoeinGuid, token, tranName).ConfigureAwait(false);
                    // A missing Moein is an error: it throws, the catch block logs and rethrows,
                    // and the gate is released in finally.
                    if (moein == null)
                    {
                        throw new Exception(Utilities.GetTranslate("حساب معین طرف حساب انتخاب شده معتبر نمی باشد"));
                    }
                    var tafsils = await TafsilBusiness.GetAllAsync(ContextGuid, EnSystem.Acc
                        , new TafsilFilter { NameSearchString = moein.Name, NameSearchLocation = SearchLocation.Equal }, token, tranName).ConfigureAwait(false);
                    // When several Tafsils share the name, the first one returned is taken.
                    if (tafsils != null && tafsils.Any())
                        item.TafsilGuid = tafsils.FirstOrDefault().Guid;
                    else
                    {
                        // New Tafsil named after the Moein, marked New and already Sent. Its
                        // description joins translated text with the Moein name and this payment's
                        // Id2.
                        var tafsil = new TafsilBusiness(ContextGuid)
                        {
                            ChangeStatus = EntityChangeSt.New,
                            ContextGuid = ContextGuid,
                            DateM = DateTime.Now,
                            Description = $"{Utilities.GetTranslate("حساب معین با نام")} {moein.Name} {Utilities.GetTranslate(" در ورژن 5 وجود داشت که در برگه پرداخت شماره")} {string.Format(" {0}", item.Id2)} {Utilities.GetTranslate(" استفاده شده بود ")}" +
                        $"\r\n{Utilities.GetTranslate("برای انتقال از ورژن 5 به ورژن 6 حساب تفصیلی با همین نام ایجاد و به برگه جاری متصل شد")}",
                            Guid = Guid.NewGuid(),
                            HType = HesabType.Moein,
                            Modified = DateTime.Now,
                            Name = moein.Name,
                            ServerStatus = ServerStatusForClient.Sent,
                            Status = true,
                            System = true,

                        };
                        // The number of group relations the Moein has decides where the new Tafsil
                        // goes. Exactly one means that group is used; none, a null result or two
                        // or more fall through to finding or creating a group by name.
                        var moeinTafsilRel = (await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, moein.Guid, null, token, tranName).ConfigureAwait(false))?.ToList();
                        if (moeinTafsilRel == null || moeinTafsilRel.Count <= 0 || moeinTafsilRel.Count >= 2)
                        {
                            // The next minimum code is fetched even when an existing group is
                            // found, but only a newly created group uses it.
                            var minCode = await TafsilGroupBusiness.NextMinCodeAsync(ContextGuid, token, tranName).ConfigureAwait(false);

                            // An existing khazane group with the Moein's name wins. Otherwise a
                            // new group gets the range CodeMin to CodeMin + 50; for example,
                            // minCode 200 gives 200 to 250. Every Moein link field points at this
                            // Moein.
                            var tafsilGroup = await TafsilGroupBusiness.GetAsync(ContextGuid, moein.Name, EnSystem.khazane, token, tranName).ConfigureAwait(false) ?? new TafsilGroupBusiness(ContextGuid)
                            {
                                ChangeStatus = EntityChangeSt.New,
                                CodeMax = minCode + 50,
                                CodeMin = minCode,
                                Description = $"{Utilities.GetTranslate("حساب معین با نام")}  {moein.Name} {Utilities.GetTranslate(" در ورژن 5 وجود داشت که در برگه پرداخت شماره")} {string.Format(" {0}", item.Id2)} {Utilities.GetTranslate(" استفاده شده بود")}" +
                                $"\r\n{Utilities.GetTranslate("برای انتقال از ورژن 5 به ورژن 6 حساب تفصیلی و گروه تفصیلی با همین نام ایجاد و به گروه تفصیلی جاری متصل شد")}",
                                Guid = Guid.NewGuid(),
                                Modified = DateTime.Now,
                                MoeinAmaniDigaranNazdMaGuid = moein.Guid,
                                MoeinAmaniMaNazdDigaranGuid = moein.Guid,
                                MoeinBackBuyGuid = moein.Guid,
                                MoeinBackSellGuid = moein.Guid,
                                MoeinBazaryabBackSell1 = moein.Guid,
                                MoeinBazaryabBackSell2 = moein.Guid,
                                MoeinBazaryabBackSell3 = moein.Guid,
                                MoeinBazaryabBackSell4 = moein.Guid,
                                MoeinBazaryabSell1 = moein.Guid,
                                MoeinBazaryabSell2 = moein.Guid,
                                MoeinBazaryabSell3 = moein.Guid,
                                MoeinBazaryabSell4 = moein.Guid,
                                MoeinBuyGuid = moein.Guid,
                                MoeinPardakhtGuid = moein.Guid,
                                MoeinReceptionGuid = moein.Guid,
                                MoeinSellGuid = moein.Guid,
                                Name = moein.Name,
                                ServerStatus = ServerStatusForClient.Sent,
                                Status = true,
                                Tbl = "",
                                Type = EnTafsilGroupType.Related
                            };
                            // This runs for both found and new groups, so an existing group is
                            // also re-linked to this Moein and saved again.
                            tafsilGroup.SetMoeinGuid(moein.Guid);
                            // Saved with an empty transaction name, so this write does not join
                            // the caller's transaction. Any error is thrown by the next line.
                            var resulttafsilGroup = await tafsilGroup.SaveAsync(EnSystem.Acc, false, Priority.Normal, true, 10, token, "").ConfigureAwait(false);
                            resulttafsilGroup.throwExceptionIfError();
                            // The Tafsil is placed in this group, and that group decides where
                            // NextCodeInGroupAsync numbers the Tafsil.
                            tafsil.TafsilGroupGuid = tafsilGroup.Guid;
                        }
                        else if (moeinTafsilRel.Count == 1)
                        {
                            var tafsilGroupGuid = moeinTafsilRel.First().TafsilGroupGuid;
                            tafsil.TafsilGroupGuid = tafsilGroupGuid;
                        }
                        // The code is taken from the chosen group's next free number, after
                        // TafsilGroupGuid has been set by one of the branches above.
                        var tafsilNumber = await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, EnSystem.Acc, tafsil.TafsilGroupGuid, token, tranName).ConfigureAwait(false);
                        tafsil.Code = tafsilNumber.value;
                        // The item points to the new Tafsil before it is saved. If the save fails,
                        // the exception is rethrown and the item is not returned.
                        item.TafsilGuid = tafsil.Guid;
                        // Also saved outside the caller's transaction, with an empty tranName; the
                        // next line turns a failed result into an exception.
                        var resultTafsil = await tafsil.SaveAsync(EnSystem.Acc, false, token, true, true, (short)10, false, tranName: "").ConfigureAwait(false);
                        resultTafsil.throwExceptionIfError();
                    }
                }


            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Runs on success and on every exception path, so one failed load does not block
                // later ones.
                _readDataSemaphore?.Release();
            }

            // Checked after the gate is released. When all six sums (Sum, SumBank, SumNaghd,
            // SumCheckM, SumCheckSh, SumEnteghal) are zero the method returns null, even though a
            // Tafsil may already have been created above.
            if (item.Sum != Decimal.Zero || item.SumBank != Decimal.Zero || item.SumNaghd != Decimal.Zero
                                                                         || item.SumCheckM != Decimal.Zero || item.SumCheckSh != Decimal.Zero
                                                                         || item.SumEnteghal != Decimal.Zero)
            {

            }
            else
            {
                return null;
            }

            return item;
        }

        /// <summary>
        /// Copies one row of the report view into a PardakhtReportBusiness; columns that are DBNull
        /// leave the property at its default.
        /// </summary>
        private async Task<PardakhtReportBusiness> LoadPardakhtReportAsync(DbDataReader dr, string tranName, CancellationToken token)
        {
            PardakhtReportBusiness item = new PardakhtReportBusiness(ContextGuid);
            try
            {
                if (dr["GUID"] != DBNull.Value)
                {
                    item.Guid = (Guid)dr["GUID"];
                }
                if (dr["ID2"] != DBNull.Value)
                {
                    item.Id2 = (Int32)dr["ID2"];
                }
                if (dr["SanadStatus"] != DBNull.Value)
                {
                    // SanadStatus arrives as an int and is narrowed to short; a value outside the
                    // short range would wrap in an unchecked context.
                    item.SanadSt = (short)(Int32)dr["SanadStatus"];
                }
                if (dr["SanadNo"] != DBNull.Value)
                {
                    item.SanadNo = (Int32)dr["SanadNo"];
                }
                if (dr["Description"] != DBNull.Value)
                {
                    item.Description = dr["Description"].ToString();
                }
                if (dr["date"] != DBNull.Value)
                {
                    item.DateM = (DateTime)dr["date"];
                }
                if (dr["ServerID"] != DBNull.Value)
                {
                    item.HostRefrenced = dr["ServerID"].ToString();
                }
                if (dr["ServerSource"] != DBNull.Value)
                {
                    // ServerSource is cast straight to ENSource, so the column must hold that
                    // enum's underlying type.
                    item.Source = (ENSource)dr["ServerSource"];
                }
                if (dr["IP"] != DBNull.Value)
                {
                    item.Ip = dr["IP"].ToString();
                }
                if (dr["DateSabt"] != DBNull.Value)
                {
                    item.DateSabt = (DateTime)dr["DateSabt"];
                }
                if (dr["Sum_Naghd"] != DBNull.Value)
                {
                    item.SumNaghd = (Decimal)dr["Sum_Naghd"];
                }
                if (dr["Sum_Havale"] != DBNull.Value)
                {
                    item.SumHavale = (Decimal)dr["Sum_Havale"];
                }
                if (dr["Sum_CheckM"] != DBNull.Value)
                {
                    item.SumChequeM = (Decimal)dr["Sum_CheckM"];
                }
                if (dr["Sum_CheckSH"] != DBNull.Value)
                {
                    item.SumChequeSh = (Decimal)dr["Sum_CheckSH"];
                }
                if (dr["Sum_Enteghal"] != DBNull.Value)
                {
                    item.SumEnteghal = (Decimal)dr["Sum_Enteghal"];
                }

                if (dr["MoeinGuid"] != DBNull.Value)
                {
                    item.MoeinGuid = (Guid)dr["MoeinGuid"];
                }
                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    item.TafsilGuid = (Guid)dr["TafsilGuid"];
                }
                if (dr["CashierGuid"] != DBNull.Value)
                {
                    item.CashierGuid = (Guid)dr["CashierGuid"];
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return item;
        }
        /// <summary>
        /// Lists payment report rows matching the filter. Ranges are always passed; other filter
        /// values are passed only when set. The result is sorted by DateM ascending.
        /// </summary>
        public async Task<IEnumerable<PardakhtReportBusiness>> GetAllAsync(KhazaneFilter filter, CancellationToken token, string tranName)
        {
            List<PardakhtReportBusiness> res = new List<PardakhtReportBusiness>();

            var cntx = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                int refId = 0;
                // When explicit ID2 numbers are given, they are first stored through
                // StimulQueryBusiness, and the returned value becomes @RefrencedId. If nothing
                // comes back, it stays 0.
                if (filter.Id2 != null && filter.Id2.Any())
                {
                    var stimul = await StimulQueryBusiness.SaveAsync(ContextGuid, filter.Id2, token, tranName).ConfigureAwait(false);
                    refId = stimul?.value ?? 0;
                    // Saves pending changes on this context, once the ID2 list has been stored and
                    // before the report procedure runs.
                    await cntx.SaveChangesAsync(token).ConfigureAwait(false);
                }

                var pars = new List<SqlParameter> {
                            new SqlParameter("@RefrencedId", refId),
                            new SqlParameter("@Num1", filter.Id2From),
                            new SqlParameter("@Num2", filter.Id2To),
                            new SqlParameter("@Sum1", filter.SumFrom),
                            new SqlParameter("@Sum2", filter.SumTo)
                            };
                if (filter.Id2 != null && filter.Id2.Any())
                    pars.Add(new SqlParameter("@Numbers", string.Join(",", filter.Id2)));
                if (filter.HesabType != null)
                    pars.Add(new SqlParameter("@hType", filter.HesabType));
                // "%%" is treated as no description filter, and @desc is then left out.
                if (filter.Description != "%%")
                    pars.Add(new SqlParameter("@desc", filter.Description));
                // A null or empty Guid means no filter on that account; only a real Guid adds the
                // parameter.
                if (filter.TafsilGuid != null && filter.TafsilGuid != Guid.Empty)
                    pars.Add(new SqlParameter("@TafsilGuid", filter.TafsilGuid));
                if (filter.CashierGuid != null && filter.CashierGuid != Guid.Empty)
                    pars.Add(new SqlParameter("@CashierGuid", filter.CashierGuid));
                if (filter.DateFrom != null)
                    pars.Add(new SqlParameter("@Date1", filter.DateFrom));
                if (filter.DateTo != null)
                    pars.Add(new SqlParameter("@Date2", filter.DateTo));
                using (DbDataReader dr = await cntx.ExecuteReaderAsync("sp_Pardakht_GetAllFromVPardakht", pars, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        res.Add(await LoadPardakhtReportAsync(dr, tranName, token).ConfigureAwait(false));
                    }
                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await cntx.DisposeAsync();
            }
            // Sorting happens in memory after all rows are read; ties in DateM keep their read
            // order because OrderBy is stable.
            return (from q in res
                    orderby q.DateM
                    select q)?.ToList();

        }
        /// <summary>
        /// Turns an integer ID into the payment Guid using the generic scalar call, which returns
        /// Guid directly.
        /// </summary>
        public async Task<Guid> Id_To_GuidAsync(int id, CancellationToken token, string tranName = "")
        {
            Guid guid = Guid.Empty;
            var cntx = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var pars = new List<SqlParameter> {
                            new SqlParameter("@id",  id)
                            };
                guid = await cntx.ExecuteScalarAsync<Guid>("sp_Pardakht_ID_To_Guid", pars, tranName, token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await cntx.DisposeAsync();
            }
            return guid;
        }
        /// <summary>
        /// Returns the Guids of payments that the procedure reports as not transferred. Each row's
        /// Guid column is unboxed directly, so a DBNull there throws.
        /// </summary>
        public async Task<List<Guid>> GetNotTransferedAsync(CancellationToken token, string tranName)
        {
            List<Guid> res = new List<Guid>();
            var cntx = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {

                using (DbDataReader dr = await cntx.ExecuteReaderAsync("sp_Pardakht_SelectNotTransfered", null, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        res.Add((Guid)dr["Guid"]);
                    }
                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await cntx.DisposeAsync();
            }
            return res;
        }
        /// <summary>
        /// Stores the transfer date for one payment Guid. The whole call runs inside a
        /// JaegerMonitor scope, which is disposed when the method returns.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter
            , CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
                var cntx = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    var pars = new List<SqlParameter> {
                            new SqlParameter("@Guid", filter.ObjectGuid),
                            new SqlParameter("@TransferDate", filter.TransferDate)
                            };
                    // The procedure's result is added to the returned info, so callers read
                    // success or failure from res.
                    res.AddReturnedValue(await cntx.ExecuteNoneQueryAsync("SP_Pardakht_UpdateTransferDate",
                    pars, tranName, token, "", CommandType.StoredProcedure).ConfigureAwait(false));
                }
                catch (Exception ex)
                {
                    // Unlike most read methods here, failures are logged and carried in the result
                    // instead of rethrown; the context is still disposed when tranName is empty.
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await cntx.DisposeAsync();
                }
                return res;
            }
        }
    }

}
