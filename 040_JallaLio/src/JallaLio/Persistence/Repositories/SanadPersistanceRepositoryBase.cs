/*
 * Reads and maps sanad header records (the Sanads entity) to SanadBusiness objects, and leaves
 * most query, save and report operations abstract for a concrete subclass. Each concrete lookup
 * gets an Acc_ModelContext from the shared ContextHolder under the caller's transaction name and
 * queries Sanads. It disposes that context in finally only when no transaction name was given, so
 * a named transaction keeps its context for later calls. Loading by number joins a header row with
 * detail rows from the view-based article repository, and builds a header from the first detail
 * row when no header row exists. A private stateless mapper converts between Sanads and
 * SanadBusiness in both directions and also maps two report models.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Sanad;
using JallaLio.Entities;
using JallaLio.Model;
using JallaLio.ModelClass;
using JallaLio.Persistence.Repositories.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using PacketParser.Entities.Status;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Mapping;
using Microsoft.EntityFrameworkCore;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{

    internal abstract class SanadPersistanceRepositoryBase : PersistenceSyncRepository<SanadBusiness, Sanads>,
        ISanadRepository, IEditableDelivery
    {
        /// <summary>
        /// Detail rows read by header Guid with Document.SanadArtid, used only by GetAsync(Guid).
        /// The constructor creates it over the same ContextHolder passed to the base.
        /// </summary>
        protected SanadDetPersistenceRepository _manualArticles;
        /// <summary>
        /// Declared as the base view repository type but always assigned the concrete
        /// ViewSanadDetailPersistenceRepository in the constructor. It serves every lookup keyed by
        /// sanad number: loading by number, the IsVSanadDetailAsync check and NextIdAsync.
        /// </summary>
        protected Repositories.Accounting.ViewSanadDetailPersistenceRepositoryBase _autoArticles;


        public abstract Task<ReturnedSaveFuncInfo> SanadSortAsync(CancellationToken token , string tranName);


        public abstract Task<int> UpdateVSanadDetailAsync(short mode, Guid asGuid, int sanadNo, int oldSanadNo, string oldDateSh,
           Guid cashierGuid, short tryCount, CancellationToken token, string tranName);

        public abstract Task<IEnumerable<SanadReportBusiness>> GetAllAsync(SanadFilter filter, CancellationToken token, string tranName);


        public abstract Task<List<SanadDetReportBusiness>> GetAllRoznameSanadDetAsync(DateTime date1, DateTime date2, string tranName, CancellationToken token);

        public abstract Task<List<SanadDetRoznameKolBusiness>> GetAllSanadDetRoznameKolAsync(DateTime date1, DateTime date2, string tranName, CancellationToken token);

        public abstract Task<List<MoeinTafsilReportModel>> GetMoein2TafsilsRptAsync(DateTime date1, DateTime date2, Guid moeinGuid, string tranName, CancellationToken token);

        public abstract Task<List<MoeinTafsilReportModel>> GetTafsil2MoeinsRptAsync(DateTime date1, DateTime date2, Guid tafsilGuid, string tranName, CancellationToken token);

        public abstract Task<List<SanadDetRoznameKolBusiness>> GetTestTarazNameAsync(DateTime date, string tranName, CancellationToken token);

        public abstract Task<SanadBusiness> GetAsync(Guid SanadGuid, Document SanadType, bool LoadDets, CancellationToken token, string tranName);

        public abstract Task<List<SanadDetReportBusiness>> GetAllGardeshSanadAsync(ENHesabLevel level, DateTime? date1, DateTime? date2, long? code1, long? code2, long? codeMoein, Guid? kolGuid, string tranName, int? maxCount, short maxParalelThreads, CancellationToken token);

        public abstract Task<ReturnedSaveFuncInfo> RemoveAsync(Guid asGuid, Document asType, short tryCount, CancellationToken token, string tranName);

        public abstract Task<List<MoeinTafsilReportModel>> GetTafsilTajmeeReportAsync(
           DateTime date1, DateTime date2,
           string moeinCode1, string moeinCode2,
           string tafsilCode1, string tafsilCode2,
           CancellationToken token, string tranName);


        public abstract Task<List<SanadDetReportBusiness>> GetMoeinTafsilGardeshAsync(DateTime d1, DateTime d2,
            Guid tafsilGuid, string moeinCode1, string moeinCode2, string tranName, CancellationToken token);

        public abstract Task<ReturnedSaveFuncInfo> ChangeSanadNoAsync(List<int> oldSanadNo,
            int newSanadNo, string description, DateTime date, CancellationToken token, string tranName);


        public abstract Task<ReturnedSaveFuncInfo> ChangeSanadStatusAsync(
            string sansdNos, SanadSt st, short tryCount, CancellationToken token, string tranName);


        public abstract Task<int> CountOfAutoSanadWithDiffrentDateAsync(int sanadNo, DateTime dateM, Guid asGuid1, short asType1, Guid asGuid2, short asType2, CancellationToken token, string tranName);

        /// <summary>
        /// Takes the ContextHolder as an argument; the public wrappers GetEkhtetamieSanadAsync and
        /// GetSanadTempAsync always pass this repository's own dbContext.
        /// </summary>
        public abstract Task<SanadBusiness> GetStaticEkhtetamieSanadAsync(ContextHolder dbContext, CancellationToken token, string tranName);
        public abstract Task<List<Sanad_DetBusiness>> GetStaticSanadTempAsync(ContextHolder dbContext, CancellationToken token, string tranName);


        public abstract Task<bool> CheckGhestAsync(Guid sanadGuid, CancellationToken token, string tranName);

        public abstract Task<ReturnedSaveFuncInfo> SaveAsync(SanadBusiness item, EnSystem system, int oldSanadNo, CancellationToken token, string tranName,
            IEnumerable<ViewSanadDetailCoverBusiness> lst, params Tuple<Document, Guid>[] autoSanadItemsForSave);

        public abstract Task<decimal> GetBeforeAccountAsync(Guid tafsilGuid, Guid asGuid, Document asType, CancellationToken token, string tranName);

        public abstract Task<DateTime?> GetSanadBargashtDateAsync(decimal price, Guid debitTafsilGuid, Guid creditTafsilGuid, int sanadNo, CancellationToken token, string tranName);

        public abstract Task<List<Sanad_DetBusiness>> GetSanadTemporaryAsync(CancellationToken token, string tranName);

        public abstract Task<List<Sanad_DetBusiness>> GetSanadBardashtAsync(CancellationToken token, string tranName);

        /// <summary>
        /// Both map directions return the same private Mapper instance, so anything that replaces
        /// or nulls Mapper changes both properties together.
        /// </summary>
        public override IItemAsyncMapper<Sanads, SanadBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<SanadBusiness, Sanads> MapToDatabase => Mapper;

        public override bool HasStatus => true;


        public override bool HasModified => true;
        /// <summary>
        /// Set only by Dispose and used there to make a second call return early.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Each initializer creates its own mapper instance, separate from Mapper. The class holds
        /// no fields, so the instances behave the same, and the public setter lets a caller swap in
        /// another implementation.
        /// </summary>
        public IItemAsyncMapper<SanadReportModel, SanadReportBusiness> MapFromSanadReport { get; set; } = new mapper();
        public IItemAsyncMapper<SanadDetRoznameKolModel, SanadDetRoznameKolBusiness> MapFromRoznameKolModel { get; set; } = new mapper();

        /// <summary>
        /// Dispose sets this to null, after which MapFromDatabase and MapToDatabase yield null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();



        /// <summary>
        /// Gives the holder to the base, which exposes it as dbContext, and builds both detail
        /// repositories over the same holder.
        /// </summary>
        public SanadPersistanceRepositoryBase(ContextHolder db) : base(db)
        {
            _manualArticles = new SanadDetPersistenceRepository(db);
            _autoArticles = new Repositories.Accounting.ViewSanadDetailPersistenceRepository(db);
        }



        /// <summary>
        /// Returns null when there is neither a header row nor any detail row for the number. A
        /// header-only match returns a header without details when the view has no rows.
        /// </summary>
        public async Task<SanadBusiness> GetAsync(int SanadNO, CancellationToken token, string tranName)
        {
            using (PacketParser.Entities.JaegerMonitor jm = new PacketParser.Entities.JaegerMonitor())
            {
                // With an empty tranName the context obtained here belongs to this call and is
                // disposed in finally; with a name it is left open.
                Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);

                try
                {

                    SanadBusiness ret = null;

                    // If several header rows share a number, only the first one the query returns
                    // is used.
                    Sanads m = await context.Sanads.FirstOrDefaultAsync(p => p.SanadNo == SanadNO, token);
                    if (m != null)
                    {
                        ret = await MapFromDatabase.MapAsync(ContextGuid, m, null, tranName, token);


                        // Details are looked up by number, not by the header's Guid, so they are
                        // attached to the mapped header even if they carry a different AsGuid.
                        var articles = await _autoArticles.GetAllSanadDetailsAsync(SanadNO, token, tranName);

                        if (articles != null && articles.Any())
                        {
                            // Rows are mapped into a fresh list and then added to the header under
                            // EnSystem.SarmayeGozari with the false flag, the same call used in
                            // the fallback branch and in GetAsync(Guid).
                            var vs = await SanadDetMapper.Instance.MapListAsync(ContextGuid, articles, new List<Sanad_DetBusiness>(), tranName, token);

                            await ret.AddRangeToListSanadAsync(vs, PacketParser.Entities.EnSystem.SarmayeGozari, false, token);
                        }
                    }
                    else
                    {
                        // No header row exists, so a header is built from the detail rows when
                        // there are any.
                        var fromArticles = await _autoArticles.GetAllSanadDetailsAsync(SanadNO, token, tranName);
                        if (fromArticles != null && fromArticles.Any())
                        {
                            // Cannot be null here because Any returned true just above.
                            var firstArticle = fromArticles.FirstOrDefault();

                            // The header takes its description, date, state and user (from
                            // CashierGuid) from the first row only. Status is forced to true and
                            // Modified to the current time, so two loads of the same rows differ
                            // in Modified.
                            ret = new SanadBusiness(ContextGuid, firstArticle.SanadNo)
                            {
                                Description =firstArticle?.Description,
                                Status = true,
                                DateM = firstArticle.DateM,
                                SanadSt = firstArticle.SanadST,
                                Modified=DateTime.Now,
                                UserGuid=firstArticle.CashierGuid,
                            };
                            // Uses the first row's AsGuid when it is set; otherwise a new Guid is
                            // made, so repeated loads of rows without an AsGuid give a different
                            // header Guid each time.
                            if ((firstArticle?.AsGuid ?? Guid.Empty) != Guid.Empty)
                            {
                                ret.Guid = firstArticle.AsGuid;
                            }
                            else
                            {
                                ret.Guid = Guid.NewGuid();
                            }
                            // ChangeStatus becomes LoadedFromDb only when the first row has a
                            // non-zero number and no row has AsType SanadArtid. For example, rows
                            // numbered 12 that are all of other types give LoadedFromDb, while one
                            // SanadArtid row among them leaves the status set by the SanadBusiness
                            // constructor.
                            if (firstArticle.SanadNo != 0)
                            {
                                if (fromArticles == null || !fromArticles.Any(q => q.AsType == Document.SanadArtid))
                                {
                                    //it is old sanad
                                    ret.ChangeStatus = EntityChangeSt.LoadedFromDb;
                                }
                            }
                            // Replaces the number given to the constructor with the requested one,
                            // so the result always carries SanadNO even if the first row's number
                            // differs.
                            ret.SanadNo = SanadNO;
                            var c = await SanadDetMapper.Instance.MapListAsync(ContextGuid, fromArticles, new List<Sanad_DetBusiness>(), tranName, token);
                            await ret.AddRangeToListSanadAsync(c, PacketParser.Entities.EnSystem.SarmayeGozari, false, token);
                        }
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    // Logs and rethrows; the finally block still runs, so an owned context is
                    // disposed on failure too.
                    Log.Error(ex,"");
                    throw;
                }
                finally
                {
                    // Only a context obtained without a transaction name is disposed here; a named
                    // one stays open for the rest of the caller's transaction.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync("GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Sanad\\SanadPersistanceRepositoryBase.cs");
                    }
                }
            }
        }

        


        /// <summary>
        /// Loads the header by Guid and attaches details from the manual-article repository
        /// (Document.SanadArtid) instead of the view. When no row matches, the mapper returns null
        /// for the null entity, details are skipped and null is returned.
        /// </summary>
        public override async Task<SanadBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using (PacketParser.Entities.JaegerMonitor jm = new PacketParser.Entities.JaegerMonitor())
            {


                Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
                try
                {
                    var m = await context.Sanads.FirstOrDefaultAsync(p => p.Guid == guid, token);

                    var ret = await MapFromDatabase.MapAsync(ContextGuid, m, null, tranName, token);
                    if (ret != null)
                    {

                        var vs = await _manualArticles.GetAllAsync(ret.Guid, Document.SanadArtid, null, null, token, tranName);

                        await ret.AddRangeToListSanadAsync(vs, PacketParser.Entities.EnSystem.SarmayeGozari, false, token);
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync("GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Sanad\\SanadPersistanceRepositoryBase.cs");
                    }
                }
            }
        }

        /// <summary>
        /// Requires a transaction name and throws ArgumentNullException before touching the context
        /// when it is null or empty. The context is neither disposed nor saved here; context.Update
        /// only marks the tracked row as modified, so the delivery fields reach the database when
        /// the owner of the named transaction saves.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

            Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            using (PacketParser.Entities.JaegerMonitor jm = new PacketParser.Entities.JaegerMonitor())
            {

                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    token.ThrowIfCancellationRequested();
                    var m = await context.Sanads.FirstOrDefaultAsync(p => p.Guid == item.Guid, token);
                    // A missing header is not an error: an empty result is returned and nothing is
                    // changed.
                    if (m == null) return ret;
                    m.HostRefrenced = item.HostRefrenced;
                    // Only a false SaveResultStatus maps to Error; any other value maps to OK.
                    m.ServerStatus = item.SaveResultStatus == false ? ServerStatusForClient.Error : ServerStatusForClient.OK;
                    m.DeliveryMessage = item.Message;
                    m.DeliveryShortMessage = item.Shortmessage;
                    context.Update(m);
                }
                catch (OperationCanceledException operationCanceledException)
                {
                    ret.AddReturnedValue(operationCanceledException);
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }




        /// <summary>
        /// Returns SanadSt.None when no row has the number. Errors are also logged through
        /// WebErrorLog and turned into None, so callers cannot tell a failure from a missing row.
        /// </summary>
        public async Task<SanadSt> GetSanadStBySanadNoAsync(int sanadNo, CancellationToken token, string tranName)
        {
            using (PacketParser.Entities.JaegerMonitor jm = new PacketParser.Entities.JaegerMonitor())
            {

                Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
                try
                {
                    var m = (await context.Sanads.FirstOrDefaultAsync(p => p.SanadNo == sanadNo, token))?.SanadSt ?? SanadSt.None;
                    return m;
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return SanadSt.None;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync("GetSanadStBySanadNoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Sanad\\SanadPersistanceRepositoryBase.cs");
                    }
                }
            }
        }





        /// <summary>
        /// The next number comes from the view-based article repository rather than from the Sanads
        /// table.
        /// </summary>
        public Task<int> NextIdAsync(CancellationToken token, string tranName)
        {
            return _autoArticles.NextSanadNoAsync(token, tranName);
        }


        /// <summary>
        /// Returns 0 when no header row has the Guid; database errors are logged and rethrown.
        /// </summary>
        public async Task<int> GetSanadNoByGuidAsync(Guid guid, CancellationToken token, string tranName)
        {
            using (PacketParser.Entities.JaegerMonitor jm = new PacketParser.Entities.JaegerMonitor())
            {

                Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
                try
                {
                    var m = (await context.Sanads.FirstOrDefaultAsync(p => p.Guid == guid, token))?.SanadNo ?? 0;
                    return m;
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync("GetSanadNoByGuidAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Sanad\\SanadPersistanceRepositoryBase.cs");
                    }
                }
            }
        }

        /// <summary>
        /// True when the view repository returns at least one detail row for the number. No context
        /// is opened here; the article repository gets its own by the same transaction name.
        /// </summary>
        public async Task<bool> IsVSanadDetailAsync(int SanadNo, CancellationToken token, string tranName)
        {
            try
            {
                var count = await _autoArticles.GetAllSanadDetailsAsync(SanadNo, token, tranName);


                return count.Count > 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
        }

        /// <summary>
        /// Loads through the abstract GetAsync without details (LoadDets false) and yields None
        /// when nothing is found.
        /// </summary>
        public async Task<SanadSt> GetSanadStByGuidTypeAsync(Guid SanadGuid, Document SanadType, CancellationToken token, string tranName)
        {
            return (await GetAsync(SanadGuid, SanadType, false, token, tranName))?.SanadSt ?? SanadSt.None;
        }

        /// <summary>
        /// Same abstract lookup as GetSanadStByGuidTypeAsync, but with details loaded.
        /// </summary>
        public Task<SanadBusiness> GetFromDbAsync(Guid sanadGuid, Document sanadType, CancellationToken token, string tranName)
        {
            return GetAsync(sanadGuid, sanadType, true, token, tranName);
        }

        public Task<List<Sanad_DetBusiness>> GetSanadTempAsync(CancellationToken token, string tranName)
        {
            return GetStaticSanadTempAsync(dbContext, token, tranName);
        }



        public Task<SanadBusiness> GetEkhtetamieSanadAsync(CancellationToken token, string tranName)
        {
            return GetStaticEkhtetamieSanadAsync(dbContext, token, tranName);
        }

        /// <summary>
        /// Returns Guid.Empty when no header row has the number; errors are logged and rethrown.
        /// </summary>
        public async Task<Guid> GetGuidBySanadNoAsync(int sanadNo, CancellationToken token, string tranName)
        {
            using (PacketParser.Entities.JaegerMonitor jm = new PacketParser.Entities.JaegerMonitor())
            {

                Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
                try
                {
                    var m = (await context.Sanads.FirstOrDefaultAsync(p => p.SanadNo == sanadNo, token))?.Guid ?? Guid.Empty;
                    return m;
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync("GetGuidBySanadNoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Sanad\\SanadPersistanceRepositoryBase.cs");
                    }
                }
            }
        }










        /// <summary>
        /// The flag is set before base.Dispose, so a second call returns early even if the first
        /// one threw. Exceptions are logged and not rethrown. The two article repositories are not
        /// disposed here.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;

                Mapper = null;

                base.Dispose();

            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
        }



        /// <summary>
        /// Every single-item map returns null for a null source, creates a destination when none is
        /// given and otherwise overwrites the given one, and logs and rethrows errors. Every list
        /// map delegates to MapperUtilities.MapListAsync with this instance, and the cancellation
        /// token is not forwarded.
        /// </summary>
        private class mapper : IItemAsyncMapper<SanadBusiness, Sanads>, IItemAsyncMapper<Sanads, SanadBusiness>, IItemAsyncMapper<SanadDetRoznameKolModel, SanadDetRoznameKolBusiness>, IItemAsyncMapper<SanadReportModel, SanadReportBusiness>
        {
            public async Task<Sanads> MapAsync(string contextGuid, SanadBusiness source, Sanads destination = null, string tranName = "", CancellationToken token = default)
            {
                using (PacketParser.Entities.JaegerMonitor jm = new PacketParser.Entities.JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;

                            return destination;
                        }
                        if (destination == null)
                        {
                            destination = new Sanads();
                        }

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.DateM = source.DateM;
                        destination.Description = source.Description;
                        // The number is resolved asynchronously through the business object with
                        // the caller's token and transaction name, not read from a plain property.
                        destination.SanadNo = await source.GetSanadNoAsync(token, tranName);
                        destination.SanadSt = source.SanadSt;
                        destination.UserGuid = source.UserGuid;


                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.StatusId = source.StatusId;

                        destination.SanadType = source.SanadType;

                        destination.IsTemp = source.IsTemp;
                        // Metadata is stored as a JSON string; the reverse map parses it with
                        // FromJson<SanadMetaData>, so both sides must keep the same shape.
                        destination.MetaData = source.MetaData.ToStringJson();




                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                        throw;
                    }
                    return destination;
                }
            }
            /// <summary>
            /// The body runs synchronously and is wrapped in Task.FromResult. Id is copied only in
            /// this direction, and ChangeStatus is always set to LoadedFromDb, so every header read
            /// through here counts as unchanged.
            /// </summary>
            public Task<SanadBusiness> MapAsync(string contextGuid, Sanads source, SanadBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (PacketParser.Entities.JaegerMonitor jm = new PacketParser.Entities.JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                        }
                        else
                        {


                            if (destination == null)
                            {
                                // The number given to the constructor is set again from the same
                                // source below.
                                destination = new SanadBusiness(contextGuid, source.SanadNo);
                            }

                            destination.ContextGuid = contextGuid;

                            destination.Id = source.Id;
                            destination.Guid = source.Guid;
                            destination.Modified = source.Modified;
                            destination.DateM = source.DateM;
                            destination.Description = source.Description;
                            destination.SanadNo = source.SanadNo;

                            destination.SanadSt = source.SanadSt;
                            destination.UserGuid = source.UserGuid;


                            destination.ChangeStatus = EntityChangeSt.LoadedFromDb;
                            destination.ServerStatus = source.ServerStatus;
                            destination.DeliveryId = source.DeliveryId;
                            destination.DeliveryMessage = source.DeliveryMessage;
                            destination.DeliveryShortMessage = source.DeliveryShortMessage;
                            destination.HostRefrenced = source.HostRefrenced;
                            destination.DeliveryDate = source.DeliveryDate;
                            destination.StatusId = source.StatusId;
                            destination.SanadType = source.SanadType;

                            destination.IsTemp = source.IsTemp;

                            destination.MetaData = source.MetaData.FromJson<SanadMetaData>();

                        }

                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                        throw;

                    }


                    return Task.FromResult(destination);
                }
            }


            public Task<List<Sanads>> MapListAsync(string contextGuid, IEnumerable<SanadBusiness> source, List<Sanads> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }



            public Task<List<SanadBusiness>> MapListAsync(string contextGuid, IEnumerable<Sanads> source, List<SanadBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }


            /// <summary>
            /// Only the journal-total fields are copied; DateM is derived from the model's Datesh
            /// through ShamsiToMiladi, and no other date is carried.
            /// </summary>
            public Task<SanadDetRoznameKolBusiness> MapAsync(string contextGuid, SanadDetRoznameKolModel source, SanadDetRoznameKolBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (PacketParser.Entities.JaegerMonitor jm = new PacketParser.Entities.JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                        }
                        else
                        {


                            if (destination == null)
                            {
                                destination = new SanadDetRoznameKolBusiness(contextGuid);
                            }
                            destination.ContextGuid = contextGuid;


                            destination.CodeKol = source.CodeKol;

                            destination.Credit = source.Credit;
                            destination.DateM = source.Datesh.ShamsiToMiladi();
                            destination.Debit = source.Debit;
                            destination.SanadNo = source.SanadNo;

                            destination.KolName = source.KolName;






                        }

                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                        throw;
                    }


                    return Task.FromResult(destination);
                }
            }

            public Task<List<SanadDetRoznameKolBusiness>> MapListAsync(string contextGuid, IEnumerable<SanadDetRoznameKolModel> source, List<SanadDetRoznameKolBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// Report rows carry Sum and DateSh, which the entity maps lack. No Id, metadata or
            /// delivery fields are copied.
            /// </summary>
            public Task<SanadReportBusiness> MapAsync(string contextGuid, SanadReportModel source, SanadReportBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (PacketParser.Entities.JaegerMonitor jm = new PacketParser.Entities.JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                        }
                        else
                        {


                            if (destination == null)
                            {
                                destination = new SanadReportBusiness(contextGuid);
                            }
                            destination.ContextGuid = contextGuid;
                            destination.Guid = source.Guid;
                            destination.Modified = source.Modified;
                            destination.DateM = source.DateM;
                            destination.DateSh = source.DateSh;
                            destination.SanadSt = source.SanadSt;
                            destination.SanadType = source.SanadType;
                            destination.Sum = source.Sum;
                            destination.UserGuid = source.UserGuid;
                            destination.Description = source.Description;
                            destination.SanadNo = source.SanadNo;

                        }

                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                        throw;
                    }


                    return Task.FromResult(destination);
                }
            }

            public Task<List<SanadReportBusiness>> MapListAsync(string contextGuid, IEnumerable<SanadReportModel> source, List<SanadReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }


    }
}
