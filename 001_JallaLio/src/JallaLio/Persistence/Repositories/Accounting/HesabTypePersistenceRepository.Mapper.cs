/*
 * Converts account-type records in both directions between the business object and the persistence
 * entity, copying Guid, Name and Code. Each MapAsync does its copying synchronously and returns an
 * already-completed task, so an exception is thrown from the call itself rather than stored in a
 * faulted task. A null source yields a null result. A non-null destination is filled in place
 * instead of being replaced, which lets a caller update an object it already holds. Both
 * directions share one error path: cancellation passes through, a failure whose message holds the
 * user-cancel text becomes an OperationCanceledException, and any other failure is logged and
 * rethrown.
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
    internal class HesabTypePersistenceRepository : PersistenceRepository<HesabTypeBusiness, JallaLio.Entities.Accounting.HesabTypes>, IHesabTypeRepository
    {
    /// <summary>
    /// Private nested mapper that implements both directions, so only code inside
    /// HesabTypePersistenceRepository can create or call it.
    /// </summary>
    private class mapper : IItemAsyncMapper<HesabTypeBusiness, JallaLio.Entities.Accounting.HesabTypes>
    , IItemAsyncMapper<JallaLio.Entities.Accounting.HesabTypes, HesabTypeBusiness>
    {
    /// <summary>
    /// Business-to-entity direction. Example: a business object with Code 12 and a supplied entity
    /// return that same entity instance with Guid, Name and Code overwritten, while any field this
    /// method does not copy keeps its earlier value.
    /// </summary>
    public Task<HesabTypes> MapAsync(string contextGuid,HesabTypeBusiness source, HesabTypes destination = null, string tranName = "", CancellationToken token = default)
    {
                    // The monitor object is disposed when the using block exits, whether by the
                    // early null return, the normal return or an exception.
                    using (new JaegerMonitor("MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Coding\\HesabTypePersistenceRepository.cs", 60000))
                    {
                        try
                        {
                            if (source == null)
                            {
                                // Clearing the parameter changes only the local copy, so an entity
                                // the caller passed in stays untouched and the caller receives
                                // null.
                                destination = null;
                                return Task<HesabTypes>.FromResult(destination);
                            }
                            if (destination == null)
                                destination = new HesabTypes();
                            destination.Guid = source.Guid;
                            destination.Name = source.Name;
                            destination.Code = source.Code;
                        }
                        catch (OperationCanceledException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            // An exception whose message contains the user-cancel text is replaced
                            // by a plain OperationCanceledException with no inner exception, and
                            // the log call below is skipped for it.
                            if (ex.Message.Contains("Operation cancelled by user."))
                                throw new OperationCanceledException();
                            PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Coding\\HesabTypePersistenceRepository.cs", 60);
                            // The bare throw rethrows the original exception with its stack trace
                            // after the log entry is written.
                            throw;
                        }
                        return Task<HesabTypes>.FromResult(destination);
                    }
                    }
        /// <summary>
        /// Entity-to-business direction. A new business object is built with contextGuid, and
        /// ContextGuid is assigned again afterwards, so a caller-supplied business object is also
        /// bound to the current context.
        /// </summary>
        public Task<HesabTypeBusiness> MapAsync(string contextGuid, HesabTypes source, HesabTypeBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
                        using (new JaegerMonitor("MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Coding\\HesabTypePersistenceRepository.cs", 60000))
                        {
                            try
                            {
                                if (source==null)
                                {
                                    destination = null;
                                    return Task<HesabTypeBusiness>.FromResult(destination);
                                }
                                if (destination == null)
                                    destination = new HesabTypeBusiness(contextGuid);
                            	destination.ContextGuid = contextGuid;
                                destination.Guid = source.Guid;
                                destination.Name = source.Name;
                                destination.Code = source.Code;
                            }
                            catch (OperationCanceledException)
                            {
                                throw;
                            }
                            catch (Exception ex)
                            {
                                if (ex.Message.Contains("Operation cancelled by user."))
                                    throw new OperationCanceledException();
                                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Coding\\HesabTypePersistenceRepository.cs", 85);
                                throw;
                            }
                            return Task<HesabTypeBusiness>.FromResult(destination);
                        }
                        }
        }
    }
}
