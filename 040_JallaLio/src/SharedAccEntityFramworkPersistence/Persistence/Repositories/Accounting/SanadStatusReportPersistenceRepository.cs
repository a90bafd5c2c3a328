/*
 * Stores and loads SanadStatusReport rows through an Acc_ModelContext taken from the base class's
 * context holder, and converts them to and from SanadStatusReportBusiness with the nested mapper.
 * The read methods open a context for the given transaction name. They dispose it themselves only
 * when that name is empty, so a named transaction keeps its context open for its owner. SaveAsync
 * and SetSaveResult require a transaction name and never dispose the context. Errors are logged
 * with Serilog: reads rethrow them, while writes return them inside ReturnedSaveFuncInfo.
 */
using EntityCache.Business.Report;
using EntityCache.Core.Repository.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Json;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting
{
    internal class SanadStatusReportPersistenceRepository : PersistenceSyncRepository<SanadStatusReportBusiness, SanadStatusReport>,
        ISanadStatusReportRepository
    {
        /// <summary>
        /// Set by Dispose so that a repeated call returns early and base.Dispose runs at most once.
        /// </summary>
        private bool _isDisposed;

        public override IItemMapper<SanadStatusReport, SanadStatusReportBusiness> MapFromDatabaseNoneAsync
            => throw new NotImplementedException();

        /// <summary>
        /// Both directions use the same mapper instance, because the nested class implements both
        /// mapping interfaces.
        /// </summary>
        public override IItemAsyncMapper<SanadStatusReport, SanadStatusReportBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<SanadStatusReportBusiness, SanadStatusReport> MapToDatabase => Mapper;

        public override bool HasStatus => (true);

        public override bool HasModified => (true);

        /// <summary>
        /// Nulled in Dispose, so after disposal MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #region ctor

        /// <summary>
        /// The ContextHolder goes to the base class, which supplies the dbContext and ContextGuid
        /// members used below.
        /// </summary>
        public SanadStatusReportPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        #endregion ctor

        #region Dispose

        public override void Dispose()
        {
            try
            {
                // The flag is set before base.Dispose, so even if the base call throws, a later
                // Dispose call returns early instead of retrying.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Exceptions from disposal are logged and swallowed, so Dispose never throws to
                // its caller.
                Log.Error(ex, "");
            }
        }

        #endregion Dispose

        #region Get

        /// <summary>
        /// Looks the row up by primary key with FindAsync and returns null when it is missing; the
        /// token reaches only the mapper, not the lookup.
        /// </summary>
        public async Task<SanadStatusReportBusiness> GetAsync(int id, CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var ret = await dbcontext.SanadStatusReport.FindAsync(id);
                if (ret == null)
                    return (null);

                return await MapFromDatabase.MapAsync(base.ContextGuid, ret, null, tranName, token);
            }
            catch (ThreadAbortException)
            {
                // ThreadAbortException is rethrown without logging; every other exception is
                // logged before it is rethrown.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Only a context opened without a transaction name belongs to this call; a named
                // one stays open for the rest of its transaction.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        /// <summary>
        /// Looks the row up by Guid; SingleOrDefaultAsync throws if more than one row shares the
        /// Guid, and that exception is logged and rethrown.
        /// </summary>
        public override async Task<SanadStatusReportBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var ret = await dbcontext.SanadStatusReport.SingleOrDefaultAsync(q => q.Guid == guid, token);
                if (ret == null)
                    return (null);

                return await MapFromDatabase.MapAsync(base.ContextGuid, ret, null, tranName, token);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        #endregion Get

        #region SaveAsync

        /// <summary>
        /// A missing transaction name throws at once, before any context is fetched or any error is
        /// caught into the result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(SanadStatusReportBusiness item, short tryCount, CancellationToken token, string tranName)

        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");

            using var monitor = new JaegerMonitor("SaveAsync");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                // No destination is passed, so the mapper builds a new entity, which then goes
                // with its Id to AddOrUpdateAsync; whatever that returns is recorded in ret.
                var model = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(model, model.Id));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Failures are not thrown here, so callers must inspect the returned
                // ReturnedSaveFuncInfo to learn whether the save failed.
                ret.AddReturnedValue(ex, "");
            }

            return ret;
        }

        #endregion SaveAsync

        #region GetAll

        /// <summary>
        /// A null or zero asType and a null status each mean "no filter"; for example asType 0 with
        /// status true returns every row whose Status is true.
        /// </summary>
        public async Task<IEnumerable<SanadStatusReportBusiness>> GetAllAsync(Document? asType, bool? status, CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var query = dbcontext.SanadStatusReport as IQueryable<SanadStatusReport>;
                if (asType != null && asType != 0)
                    query = query?.Where(q => q.AsType == asType);

                if (status != null)
                    query = query?.Where(q => q.Status == status.Value);

                // Returns null rather than an empty list when nothing matches; Any() and the later
                // ToList() each run the query separately.
                if (query == null || !query.Any())
                    return (null);

                // The list is loaded synchronously, so the cancellation token is not used while
                // the query runs.
                var data = query.ToList();
                return await MapFromDatabase.MapListAsync(ContextGuid, data, null, tranName, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        #endregion GetAll

        /// <summary>
        /// در این تابع آیدی جدید ایجاد می شود
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async Task<int> GetNextIdAsync(CancellationToken token, string tranName)
        {
            // Computes the next id as the highest stored Id plus one, or 1 when the table is
            // empty; for example, a highest Id of 41 gives 42.
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor("GetNextIdAsync");
            try
            {
                // Sorting by Id descending and taking the first row fetches only the row with the
                // largest Id.
                var maxid = await dbcontext.SanadStatusReport.OrderByDescending(x => x.Id).Take(1).FirstOrDefaultAsync(token);
                if (maxid == null)
                    return (1);
                return (maxid.Id + 1);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        #region SetSaveResult

        /// <summary>
        /// Copies a server's save response onto the stored row with the same Guid; if no such row
        /// exists, it returns an empty result without changing anything.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor("SetSaveResult");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Cancellation is checked before the query; the resulting
                // OperationCanceledException is recorded in ret without logging.
                token.ThrowIfCancellationRequested();


                var oldData = await context.SanadStatusReport.SingleOrDefaultAsync(q => q.Guid == item.Guid, token);
                if (oldData == null)
                    return (ret);

                oldData.HostRefrenced = item.HostRefrenced;
                // A true SaveResultStatus becomes EntitySectionSuccess and a false one becomes
                // Errored.
                oldData.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.EntitySectionSuccess : ServerStatusForClient.Errored;
                oldData.DeliveryMessage = item.Message;
                oldData.DeliveryShortMessage = item.Shortmessage;
                // Update only marks the entity as modified in the context; nothing here saves it,
                // so the change is written only when this transaction's context is saved.
                context.Update(oldData);
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex, "");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }

            return ret;
        }

        #endregion SetSaveResult

        #region class mapper

        /// <summary>
        /// Stateless converter for both directions, so one shared instance serves reads and writes.
        /// </summary>
        class mapper : IItemAsyncMapper<SanadStatusReportBusiness, SanadStatusReport>,
            IItemAsyncMapper<SanadStatusReport, SanadStatusReportBusiness>
        {
            /// <summary>
            /// Converts a business object to a database entity, reusing destinationItem when one is
            /// given and otherwise creating a new entity.
            /// </summary>
            public Task<SanadStatusReport> MapAsync(string contextGuid, SanadStatusReportBusiness sourceItem,
                    SanadStatusReport destinationItem = null, string tranName = "",
                    CancellationToken token = default(CancellationToken))
            {
                try
                {
                    // A null source always gives a null result, even if a destination object was
                    // supplied.
                    if (sourceItem == null)
                    {
                        destinationItem = null;
                        return Task.FromResult(destinationItem);
                    }
                    else
                    {
                        //در صورتی که آبجکت نال بود باید ساخته شود
                        if (destinationItem == null)
                            destinationItem = new SanadStatusReport();

                        destinationItem.Guid = sourceItem.Guid;
                        destinationItem.Modified = sourceItem.Modified;
                        destinationItem.Id = sourceItem.Id;
                        destinationItem.AsType = sourceItem.AsType;
                        destinationItem.Name = sourceItem.Name;
                        destinationItem.Description = sourceItem.Description;
                        // MetaData is stored as a JSON string; the reverse mapping parses it back
                        // into SanadStatusReportMetaData.
                        destinationItem.MetaData = sourceItem.MetaData.ToStringJson();
                        destinationItem.Status = sourceItem.Status;
                        destinationItem.ServerStatus = sourceItem.ServerStatus;
                        destinationItem.HostRefrenced = sourceItem.HostRefrenced;
                        destinationItem.DeliveryDate = sourceItem.DeliveryDate;
                        destinationItem.DeliveryId = sourceItem.DeliveryId;
                        destinationItem.DeliveryMessage = sourceItem.DeliveryMessage;
                        destinationItem.DeliveryShortMessage = sourceItem.DeliveryShortMessage;
                        destinationItem.ErrorMinutes = sourceItem.ErrorMinutes;
                        destinationItem.WarningMinutes = sourceItem.WarningMinutes;
                    }

                    return Task.FromResult(destinationItem);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }

            /// <summary>
            /// Converts a database entity to a business object; a newly created object is built
            /// with the caller's contextGuid.
            /// </summary>
            public Task<SanadStatusReportBusiness> MapAsync(string contextGuid, SanadStatusReport sourceItem,
                    SanadStatusReportBusiness destinationItem = null, string tranName = "",
                    CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (sourceItem == null)
                    {
                        destinationItem = null;
                        return Task.FromResult(destinationItem);
                    }
                    else
                    {
                        //در صورتی که آبجکت نال بود باید ساخته شود
                        if (destinationItem == null)
                            destinationItem = new SanadStatusReportBusiness(contextGuid);

                        destinationItem.Guid = sourceItem.Guid;
                        destinationItem.Modified = sourceItem.Modified;
                        destinationItem.Id = sourceItem.Id;
                        destinationItem.AsType = sourceItem.AsType;
                        destinationItem.Name = sourceItem.Name;
                        destinationItem.Description = sourceItem.Description;
                        // Parses the stored JSON text into SanadStatusReportMetaData, reversing
                        // the ToStringJson call in the other mapping.
                        destinationItem.MetaData = sourceItem.MetaData.FromJson<PacketParser.Entities.MetaData.SanadStatusReportMetaData>();
                        destinationItem.Status = sourceItem.Status;
                        destinationItem.ServerStatus = sourceItem.ServerStatus;
                        destinationItem.HostRefrenced = sourceItem.HostRefrenced;
                        destinationItem.DeliveryDate = sourceItem.DeliveryDate;
                        destinationItem.DeliveryId = sourceItem.DeliveryId;
                        destinationItem.DeliveryMessage = sourceItem.DeliveryMessage;
                        destinationItem.DeliveryShortMessage = sourceItem.DeliveryShortMessage;
                        // Every object mapped from the database gets ChangeStatus set to
                        // DataInitialize.
                        destinationItem.ChangeStatus = EntityChangeSt.DataInitialize;

                        destinationItem.ErrorMinutes = sourceItem.ErrorMinutes;
                        destinationItem.WarningMinutes = sourceItem.WarningMinutes;
                    }
                    return Task.FromResult(destinationItem);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }

            public Task<List<SanadStatusReport>> MapListAsync(string contextGuid, IEnumerable<SanadStatusReportBusiness> sourceItem,
                List<SanadStatusReport> destinationItem = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                // Each item is mapped through this instance by MapperUtilities; the token is not
                // forwarded, and 20 is passed as given.
                return (MapperUtilities.MapListAsync(sourceItem, contextGuid, this, destinationItem, tranName, 20));
            }

            public Task<List<SanadStatusReportBusiness>> MapListAsync(string contextGuid, IEnumerable<SanadStatusReport> sourceItem,
                List<SanadStatusReportBusiness> destinationItem = null, string tranName = "",
                CancellationToken token = default(CancellationToken))
            {
                // Same delegation for the database-to-business direction; GetAllAsync uses it to
                // map its whole result list.
                return (MapperUtilities.MapListAsync(sourceItem, contextGuid, this, destinationItem, tranName, 20));
            }
        }

        #endregion class mapper
    }
}
