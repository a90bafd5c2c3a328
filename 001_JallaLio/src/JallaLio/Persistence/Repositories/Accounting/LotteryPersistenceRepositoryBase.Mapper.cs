/*
 * Maps lottery records between LotteryBusiness and the Lottery persistence entity, copying Guid,
 * Modified, the three linked Guids, DateM, Status and Description one field at a time. The nested
 * mapper is private, so only code inside LotteryPersistenceRepositoryBase itself can reach it;
 * repositories derived from this abstract class cannot. Each MapAsync finishes its work before it
 * returns a completed task, so errors come out of the call and never out of the task. Null input
 * maps to null. A supplied destination is overwritten in place and returned as the result.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using PacketParser.Mapping;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Entities;
using System;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal abstract class LotteryPersistenceRepositoryBase : PersistenceRepository<LotteryBusiness, JallaLio.Entities.Accounting.Lottery>, ILotteryRepository
    {
    private class mapper : IItemAsyncMapper<LotteryBusiness, JallaLio.Entities.Accounting.Lottery>
    , IItemAsyncMapper<JallaLio.Entities.Accounting.Lottery, LotteryBusiness>
    {
    /// <summary>
    /// Example: a source with Status and DateM set and no destination yields a new Lottery carrying
    /// the same eight values. When an existing Lottery is passed in, that same instance comes back
    /// with those eight values replaced.
    /// </summary>
    public Task<Lottery> MapAsync(string contextGuid,LotteryBusiness source, Lottery destination = null, string tranName = "", CancellationToken token = default)
    {
                    // Because the monitor is created in a using statement, it is disposed on every
                    // exit, including the early return for a null source and a rethrown exception.
                    using (new JaegerMonitor("MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\LotteryPersistenceRepositoryBase.cs", 60000))
                    {
                        try
                        {
                            if (source == null)
                            {
                                destination = null;
                                return Task<Lottery>.FromResult(destination);
                            }
                            if (destination == null)
                                destination = new Lottery();
                            // Guid is copied as it stands, so the entity keeps the business
                            // object's identity; the mapper never creates a new Guid.
                            destination.Guid = source.Guid;
                            destination.Modified = source.Modified;
                            destination.TafsilGuid = source.TafsilGuid;
                            destination.CashierGuid = source.CashierGuid;
                            destination.PardakhtGuid = source.PardakhtGuid;
                            destination.DateM = source.DateM;
                            destination.Status = source.Status;
                            destination.Description = source.Description;
                        }
                        catch (OperationCanceledException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            // An exception whose message contains the user-cancel text, for
                            // example "Operation cancelled by user. Request aborted", is rethrown
                            // as a plain OperationCanceledException and not logged. Any other
                            // exception is logged and then rethrown unchanged.
                            if (ex.Message.Contains("Operation cancelled by user."))
                                throw new OperationCanceledException();
                            PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\LotteryPersistenceRepositoryBase.cs", 72);
                            throw;
                        }
                        return Task<Lottery>.FromResult(destination);
                    }
                    }
        /// <summary>
        /// Reverse direction. Whenever source is non-null, the returned business object has
        /// ContextGuid equal to contextGuid, whether it was created here or supplied by the caller.
        /// </summary>
        public Task<LotteryBusiness> MapAsync(string contextGuid, Lottery source, LotteryBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
                        using (new JaegerMonitor("MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\LotteryPersistenceRepositoryBase.cs", 60000))
                        {
                            try
                            {
                                if (source==null)
                                {
                                    destination = null;
                                    return Task<LotteryBusiness>.FromResult(destination);
                                }
                                // The constructor receives contextGuid, and the assignment that
                                // follows repeats it for the case where the caller passed in an
                                // existing object.
                                if (destination == null)
                                    destination = new LotteryBusiness(contextGuid);
                            	destination.ContextGuid = contextGuid;
                                destination.Guid = source.Guid;
                                destination.Modified = source.Modified;
                                destination.TafsilGuid = source.TafsilGuid;
                                destination.CashierGuid = source.CashierGuid;
                                destination.PardakhtGuid = source.PardakhtGuid;
                                destination.DateM = source.DateM;
                                destination.Status = source.Status;
                                destination.Description = source.Description;
                            }
                            catch (OperationCanceledException)
                            {
                                throw;
                            }
                            catch (Exception ex)
                            {
                                if (ex.Message.Contains("Operation cancelled by user."))
                                    throw new OperationCanceledException();
                                // Logging happens only for failures that are not cancellations;
                                // the exception is then rethrown so the caller still sees the
                                // failure.
                                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\LotteryPersistenceRepositoryBase.cs", 103);
                                throw;
                            }
                            return Task<LotteryBusiness>.FromResult(destination);
                        }
                        }
        }
    }
}
