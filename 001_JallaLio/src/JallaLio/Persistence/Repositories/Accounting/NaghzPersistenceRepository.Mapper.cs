/*
 * Copies Naghz records between the business object and the persistence entity in both directions,
 * carrying Guid, Modified, Message, Count and Status. Each direction returns null for a null
 * source. Otherwise it fills either the caller's destination or a new instance, then returns that
 * object through an already-completed task. The work happens before the method returns, so no
 * mapping continues after the call. Failures follow one rule in both directions: cancellation is
 * rethrown, a message with the user-cancel text is turned into OperationCanceledException, and
 * anything else is logged and rethrown.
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
    internal class NaghzPersistenceRepository : PersistenceRepository<NaghzBusiness, JallaLio.Entities.Accounting.Naghz>, INaghzRepository
    {
    /// <summary>
    /// Private mapper nested inside the repository, implementing both IItemAsyncMapper directions
    /// in one class.
    /// </summary>
    private class mapper : IItemAsyncMapper<NaghzBusiness, JallaLio.Entities.Accounting.Naghz>
    , IItemAsyncMapper<JallaLio.Entities.Accounting.Naghz, NaghzBusiness>
    {
    /// <summary>
    /// Business-to-entity direction. Example: a source with Count 3 and a null destination gives a
    /// new Naghz with Count 3 and the other four values copied. A supplied Naghz is updated and
    /// returned as the same instance.
    /// </summary>
    public Task<Naghz> MapAsync(string contextGuid,NaghzBusiness source, Naghz destination = null, string tranName = "", CancellationToken token = default)
    {
                    // The using statement disposes the monitor on every way out of the block, the
                    // null-source return included.
                    using (new JaegerMonitor("MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\NaghzPersistenceRepository.cs", 60000))
                    {
                        try
                        {
                            if (source == null)
                            {
                                // Only the local parameter is cleared. A Naghz the caller supplied
                                // is not modified, and the result is null.
                                destination = null;
                                return Task<Naghz>.FromResult(destination);
                            }
                            if (destination == null)
                                destination = new Naghz();
                            destination.Guid = source.Guid;
                            destination.Modified = source.Modified;
                            destination.Message = source.Message;
                            // No check is applied to Count or Status, so whatever value the source
                            // holds, zero included, is written unchanged.
                            destination.Count = source.Count;
                            destination.Status = source.Status;
                        }
                        catch (OperationCanceledException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            // The check matches by substring, so any longer message that contains
                            // the user-cancel text also becomes an OperationCanceledException, and
                            // no log entry is written for it.
                            if (ex.Message.Contains("Operation cancelled by user."))
                                throw new OperationCanceledException();
                            PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\NaghzPersistenceRepository.cs", 95);
                            throw;
                        }
                        return Task<Naghz>.FromResult(destination);
                    }
                    }
        /// <summary>
        /// Entity-to-business direction. The new object gets contextGuid through its constructor,
        /// and ContextGuid is set again below, so a reused business object is also rebound to the
        /// current context.
        /// </summary>
        public Task<NaghzBusiness> MapAsync(string contextGuid, Naghz source, NaghzBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
                        using (new JaegerMonitor("MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\NaghzPersistenceRepository.cs", 60000))
                        {
                            try
                            {
                                if (source==null)
                                {
                                    destination = null;
                                    return Task<NaghzBusiness>.FromResult(destination);
                                }
                                if (destination == null)
                                    destination = new NaghzBusiness(contextGuid);
                            	destination.ContextGuid = contextGuid;
                                destination.Guid = source.Guid;
                                destination.Modified = source.Modified;
                                destination.Message = source.Message;
                                destination.Count = source.Count;
                                destination.Status = source.Status;
                            }
                            catch (OperationCanceledException)
                            {
                                throw;
                            }
                            catch (Exception ex)
                            {
                                if (ex.Message.Contains("Operation cancelled by user."))
                                    throw new OperationCanceledException();
                                // Failures other than cancellation are logged before the bare
                                // throw passes the original exception up.
                                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\NaghzPersistenceRepository.cs", 123);
                                throw;
                            }
                            return Task<NaghzBusiness>.FromResult(destination);
                        }
                        }
        }
    }
}
