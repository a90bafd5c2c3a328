/*
 * Persists ticket targets through Entity Framework Core and keeps their detail rows in step
 * through a second repository built on the same ContextHolder. Saving maps the business object to
 * a TicketTarget row and adds or updates it by Guid. It then removes the existing details for that
 * Guid and saves the current DetailList, collecting each step's outcome in one
 * ReturnedSaveFuncInfo. Lookups by title or by Guid map the row back and pass the mapped object to
 * the detail repository's GetAllAsync. Read methods get a context per call and dispose it only
 * when no transaction name is given.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Global.Tickets;
using EntityCache.Core;
using EntityCache.Core.Repository.Global.Ticket;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.BusinessLayer;
using SharedAccEntityFramworkPersistence.Entities.Global.Tickets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global.Tickets
{
    internal class TicketTargetPersistenceRepository : PersistenceRepository<TicketTargetBusiness,TicketTarget>, ITicketTargetRepository
    {
        /// <summary>
        /// Both directions copy Guid, Title, Modified and Status. The business side also receives
        /// the context Guid.
        /// </summary>
        private class mapper : IItemAsyncMapper<TicketTargetBusiness, TicketTarget>, IItemAsyncMapper<TicketTarget, TicketTargetBusiness>
        {
            public Task<TicketTarget> MapAsync(string contextGuid, TicketTargetBusiness source, TicketTarget destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new TicketTarget();

                    destination.Guid = source.Guid;
                    destination.Title = source.Title;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception e)
                {
                    // A cancellation that shows up only as this message text is turned into an
                    // OperationCanceledException, so callers see one cancellation type. Any other
                    // error is logged and rethrown.
                    if (e.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }
            public Task<TicketTargetBusiness> MapAsync(string contextGuid, TicketTarget source, TicketTargetBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new TicketTargetBusiness(contextGuid);

                    destination.Guid = source.Guid;
                    destination.Title = source.Title;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    // ContextGuid is assigned last, so a destination passed in with another
                    // context is rebound to this one.
                    destination.ContextGuid = contextGuid;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }
            public Task<List<TicketTarget>> MapListAsync(string contextGuid, IEnumerable<TicketTargetBusiness> source, List<TicketTarget> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<TicketTargetBusiness>> MapListAsync(string contextGuid, IEnumerable<TicketTarget> source, List<TicketTargetBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
        /// <summary>
        /// Detail repository used by SaveAsync and both GetAsync overloads. It is built on the same
        /// ContextHolder the constructor receives.
        /// </summary>
        private TicketTargetDetailPersistenceRepository _detRepo;
        public TicketTargetPersistenceRepository(ContextHolder db):base(db)
        {
            _detRepo = new TicketTargetDetailPersistenceRepository(db);
        }
        /// <summary>
        /// IsDisposed is set before the mapper is cleared and base.Dispose runs, so a second call
        /// returns at once. Exceptions are logged rather than propagated.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
        }
        private mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<TicketTarget, TicketTargetBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TicketTargetBusiness, TicketTarget> MapToDatabase => Mapper;
        /// <summary>
        /// These flags mark TicketTarget as having Status and Modified columns, which the mapper
        /// copies in both directions.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// A transaction name is required. A missing one throws ArgumentNullException before the
        /// try; any later failure is reported through the returned ReturnedSaveFuncInfo instead of
        /// being thrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(TicketTargetBusiness item, short tryCount = 0, CancellationToken token = default, string tranName = "")
        {
            if (String.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            // The using declaration disposes the monitor when the method exits, after the result
            // is built.
            using var manitor = new JaegerMonitor();

            try
            {
                 // No finally disposes this context. Because tranName is never empty here, the
                 // read methods' rule would also leave it open.
                 var dbcontext = (Global_ModelContext)await dbContext.GetContextAsync(tranName, 60000);

                var model = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(model, model.Guid));
                // If writing the master row failed, return before touching the details, so the
                // existing detail rows stay in place.
                if (res.HasError)
                    return res;
                // Details are replaced as a whole: every row for this master Guid is removed
                // first, then the current list is saved, so items dropped from DetailList
                // disappear. A removal error is recorded in res but does not stop the save that
                // follows.
                res.AddReturnedValue(await _detRepo.RemoveAsync(item.Guid,0,token,tranName));
                
                // A null or empty DetailList skips the save. For example, a target saved with an
                // empty list ends with zero detail rows after the removal above.
                if (item.DetailList?.Any()==true)
                    res.AddReturnedValue( await _detRepo.SaveAsync(item.DetailList.ToList(), item.Guid, 0, token, tranName));

            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }

            return res;
        }
        /// <summary>
        /// Returns null when no row has exactly this Title. If several rows share it,
        /// FirstOrDefaultAsync without an ordering picks one of them with no defined order.
        /// </summary>
        public async Task<TicketTargetBusiness> GetAsync(string name, CancellationToken token = default, string tranName = "")
        {
            // The context is fetched before the try, so a failure here is neither logged nor
            // translated. The finally disposes it only when tranName is empty, leaving a context
            // tied to a transaction to that transaction.
            var dbcontext = (Global_ModelContext)await dbContext.GetContextAsync(tranName, 60000);

            using var monitor = new JaegerMonitor();
                try
                {
                    var row = await dbcontext.TicketTarget.FirstOrDefaultAsync(x => x.Title == name, token);
                    if (row == null)
                        return null;
                    var ret = await MapFromDatabase.MapAsync(ContextGuid, row, null, tranName, token);
                    // Detail loading gets the already mapped object and the same tranName and
                    // token before the object is returned.
                    await _detRepo.GetAllAsync(ret, token, tranName);

                    return ret;
                }
                catch (ThreadAbortException) { throw; }
                catch (OperationCanceledException) { throw; }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if(String.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync();
                }
            
        }
        public override async Task<TicketTargetBusiness> GetAsync(Guid guid, CancellationToken token = default, string tranName = "")
        {
            var dbcontext = (Global_ModelContext)await dbContext.GetContextAsync(tranName, 60000);

            using var monitor = new JaegerMonitor();
                try
                {
                    // FindAsync looks up by primary key and can return an entity this context
                    // already tracks without querying.
                    var row = await dbcontext.TicketTarget.FindAsync(guid);
                    if (row == null)
                        return null;
                    var ret = await MapFromDatabase.MapAsync(ContextGuid, row, null, tranName, token);
                    await _detRepo.GetAllAsync(ret, token, tranName);
                    return ret;
                }
                catch (ThreadAbortException) { throw; }
                catch (OperationCanceledException) { throw; }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (String.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync();
                }
        }
        /// <summary>
        /// Projects rows into TicketTargetReportBusiness inside the query, so neither the mapper
        /// nor the detail repository is involved. A null status returns every row; true or false
        /// filters on Status.
        /// </summary>
        public async Task<IEnumerable<TicketTargetReportBusiness>> GetAllReportAsync(bool? status, CancellationToken token = default, string tranName = "")
        {
            var dbcontext = (Global_ModelContext)await dbContext.GetContextAsync(tranName, 60000);

            using var monitor = new JaegerMonitor();
                try
                {
                    IQueryable<TicketTarget> q = dbcontext.TicketTarget;
                    if (status.HasValue)
                        q = q?.Where(q => q.Status == status.Value);
                    // An empty result gives null rather than an empty sequence. The Any check is a
                    // separate synchronous query that runs before the list query.
                    if (q?.Any() != true)
                        return null;
                    return await q.Select(q => new TicketTargetReportBusiness { Guid = q.Guid, Status = q.Status, Modified = q.Modified, Title = q.Title }).ToListAsync(token);
                }
                catch (ThreadAbortException) { throw; }
                catch (OperationCanceledException) { throw; }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (String.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync();
                }
        }
        /// <summary>
        /// Only Dispose reads or sets this flag; the other methods here do not check it.
        /// </summary>
        public bool IsDisposed { get; private set; }
    }
}
