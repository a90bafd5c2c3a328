/*
 * Maps report-generator detail rows between the business object and the ReportGeneratorDet entity
 * in both directions, copying Guid, Modified, ParameterName, OrderIndex and Status. This
 * repository derives from PersistenceMasterRepository. Unlike the other mappers in this namespace,
 * neither method opens a monitor scope, so only the try/catch surrounds the copy. Mapping finishes
 * before the method returns a completed task. A null source maps to null, and a supplied
 * destination is updated in place.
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
    internal class ReportGeneratorDetPersistenceRepository : PersistenceMasterRepository<ReportGeneratorDetBusiness, ReportGeneratorDet>, IReportGeneratorDetRepository
    {
    /// <summary>
    /// Private nested mapper, visible only inside ReportGeneratorDetPersistenceRepository, that
    /// implements both directions.
    /// </summary>
    private class mapper : IItemAsyncMapper<ReportGeneratorDetBusiness, ReportGeneratorDet>
    , IItemAsyncMapper<ReportGeneratorDet, ReportGeneratorDetBusiness>
    {
    /// <summary>
    /// Business-to-entity direction. Example: a source with OrderIndex 2 and a null destination
    /// returns a new entity with OrderIndex 2 and the other four values copied; a supplied entity
    /// is overwritten and returned.
    /// </summary>
    public Task<ReportGeneratorDet> MapAsync(string contextGuid,ReportGeneratorDetBusiness source, ReportGeneratorDet destination = null, string tranName = "", CancellationToken token = default)
    {
                    try
                    {
                        if (source == null)
                        {
                            // Only the parameter is cleared, so an entity the caller supplied is
                            // left as it was and the result is null.
                            destination = null;
                            return Task<ReportGeneratorDet>.FromResult(destination);
                        }
                        if (destination == null)
                            destination = new ReportGeneratorDet();
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.ParameterName = source.ParameterName;
                        // OrderIndex is copied unchanged; no ordering or uniqueness among
                        // parameters is checked here.
                        destination.OrderIndex = source.OrderIndex;
                        destination.Status = source.Status;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Substring match on the message: any exception whose text includes the
                        // user-cancel phrase becomes an OperationCanceledException and is not
                        // logged.
                        if (ex.Message.Contains("Operation cancelled by user."))
                            throw new OperationCanceledException();
                        PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\ReportGeneratorDetPersistenceRepository.cs", 64);
                        throw;
                    }
                    return Task<ReportGeneratorDet>.FromResult(destination);
                    }
        /// <summary>
        /// Entity-to-business direction. A new object gets contextGuid through its constructor, and
        /// the ContextGuid assignment below also rebinds a business object that the caller passed
        /// in.
        /// </summary>
        public Task<ReportGeneratorDetBusiness> MapAsync(string contextGuid, ReportGeneratorDet source, ReportGeneratorDetBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
                        try
                        {
                            if (source==null)
                            {
                                destination = null;
                                return Task<ReportGeneratorDetBusiness>.FromResult(destination);
                            }
                            if (destination == null)
                                destination = new ReportGeneratorDetBusiness(contextGuid);
                        	destination.ContextGuid = contextGuid;
                            destination.Guid = source.Guid;
                            destination.Modified = source.Modified;
                            destination.ParameterName = source.ParameterName;
                            destination.OrderIndex = source.OrderIndex;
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
                            // Only failures that are not cancellations reach this log call, and
                            // the bare throw that follows keeps the original stack trace.
                            PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\ReportGeneratorDetPersistenceRepository.cs", 92);
                            throw;
                        }
                        return Task<ReportGeneratorDetBusiness>.FromResult(destination);
                        }
        }
    }
}
