/*
 * Maps product serial detail records between PrdSerialDetailBusiness and the PrdSerialDetails
 * entity, copying Guid, MasterGuid, Modified, DetailGuid, AsType, IsVorod, Ordinal and SanadDate
 * in both directions. Each MapAsync runs to completion before it returns a completed task, and it
 * returns from inside its try block. A null source gives null; otherwise the caller's destination
 * is reused or a new one is created. The entity-to-business direction sets the context only
 * through the constructor, so a supplied business object keeps whatever context it already had.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Persistence.Repositories;
using EntityCache.Business.Accounting;
using EntityCache.Business.IRB;
using EntityCache.Business.SaleManagement;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Persistence.Repositories;
using PacketParser.Mapping;
using PacketParser.Entities;
using PacketParser.Entities.Sql;
using PacketParser.Enums;
using PacketParser.HelpersClasses.Extensions;
using PacketParser.Mapping.Rules;
using System;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class PrdSerialDetailPersistenceRepository : PersistenceMasterRepository<PrdSerialDetailBusiness, PrdSerialDetails>, IPrdSerialDetailRepository
    {
        /// <summary>
        /// Private nested mapper implementing both directions for this repository.
        /// </summary>
        private class mapper : IItemAsyncMapper<PrdSerialDetailBusiness, PrdSerialDetails>
            , IItemAsyncMapper<PrdSerialDetails, PrdSerialDetailBusiness>
        {
            /// <summary>
            /// Business-to-entity direction. Example: a source with Ordinal 4 and IsVorod set,
            /// given no destination, produces a new entity with those values and the other six
            /// copied alongside; a supplied entity is overwritten and returned.
            /// </summary>
            public Task<PrdSerialDetails> MapAsync(string contextGuid, PrdSerialDetailBusiness source, PrdSerialDetails destination = null, string tranName = "", CancellationToken token = default)
            {
                // The monitor is disposed when the using block is left, whether by either return
                // or by an exception from the catch blocks.
                using (new JaegerMonitor("MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\PrdSerialDetailPersistenceRepository.cs", 60000))
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task<PrdSerialDetails>.FromResult(destination);
                        }
                        if (destination == null)
                            destination = new PrdSerialDetails();
                        destination.Guid = source.Guid;
                        destination.MasterGuid = source.MasterGuid;
                        destination.Modified = source.Modified;
                        destination.DetailGuid = source.DetailGuid;
                        destination.AsType = source.AsType;
                        destination.IsVorod = source.IsVorod;
                        destination.Ordinal = source.Ordinal;
                        destination.SanadDate = source.SanadDate;
                        // Returning inside the try keeps the task creation covered by the catch
                        // handlers; the using block then disposes the monitor on the way out.
                        return Task<PrdSerialDetails>.FromResult(destination);
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // A message containing the user-cancel text turns into a plain
                        // OperationCanceledException with no log entry. Any other failure is
                        // logged and rethrown with its original stack trace.
                        if (ex.Message.Contains("Operation cancelled by user."))
                            throw new OperationCanceledException();
                        PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\PrdSerialDetailPersistenceRepository.cs", 65);
                        throw;
                    }
                }
            }

            /// <summary>
            /// Entity-to-business direction. ContextGuid comes only from the constructor here: a
            /// newly created business object receives contextGuid, while a caller-supplied one
            /// keeps its existing context.
            /// </summary>
            public Task<PrdSerialDetailBusiness> MapAsync(string contextGuid, PrdSerialDetails source, PrdSerialDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor("MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\PrdSerialDetailPersistenceRepository.cs", 60000))
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task<PrdSerialDetailBusiness>.FromResult(destination);
                        }
                        // Only this branch binds the object to contextGuid, because no ContextGuid
                        // assignment follows.
                        if (destination == null)
                            destination = new PrdSerialDetailBusiness(contextGuid);
                        destination.Guid = source.Guid;
                        destination.MasterGuid = source.MasterGuid;
                        destination.Modified = source.Modified;
                        destination.DetailGuid = source.DetailGuid;
                        destination.AsType = source.AsType;
                        destination.IsVorod = source.IsVorod;
                        destination.Ordinal = source.Ordinal;
                        destination.SanadDate = source.SanadDate;
                        // As in the other direction, the completed task is returned from inside
                        // the try block.
                        return Task<PrdSerialDetailBusiness>.FromResult(destination);
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user."))
                            throw new OperationCanceledException();
                        // Failures other than cancellation are logged, and the bare throw then
                        // passes the original exception to the caller.
                        PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\PrdSerialDetailPersistenceRepository.cs", 94);
                        throw;
                    }
                }
            }
        }
    }
}
