/*
 * Turns a selected-product detail business object into a Prd_SelectedDetails entity for storage,
 * copying Guid, Modified, MasterGuid and Description and taking PrdGuid from a method on the
 * source. The repository derives from PersistenceMasterRepository, and MasterGuid is the value
 * copied through to the entity. Mapping is synchronous and returns a completed task. A null source
 * gives null, and a supplied entity is filled in place.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Persistence.Repositories;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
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
    internal class PrdSelectedDetListPersistenceRepository : PersistenceMasterRepository<PrdSelectedDetListBusiness, Prd_SelectedDetails>, IPrdSelectedDetListRepository
    {
        private class mapper : IItemAsyncMapper<PrdSelectedDetListBusiness, Prd_SelectedDetails>
            , IItemAsyncMapper<Prd_SelectedDetails, PrdSelectedDetListBusiness>
        {
            /// <summary>
            /// Example: a source with a Description and a null destination gives a new entity
            /// holding those five values; passing an existing entity returns that same instance,
            /// overwritten.
            /// </summary>
            public Task<Prd_SelectedDetails> MapAsync(string contextGuid, PrdSelectedDetListBusiness source, Prd_SelectedDetails destination = null, string tranName = "", CancellationToken token = default)
            {
                // The using statement disposes the monitor on every exit path, including the early
                // return and rethrown exceptions.
                using (new JaegerMonitor("MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Selection\\Product\\PrdSelectedDetListPersistenceRepository.cs", 60000))
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task<Prd_SelectedDetails>.FromResult(destination);
                        }
                        if (destination == null)
                            destination = new Prd_SelectedDetails();
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        // PrdGuid is the only value obtained by calling a method rather than
                        // reading a property, so anything that call throws is handled by the catch
                        // blocks below like any other mapping failure.
                        destination.PrdGuid = source.GetPrdGuid();
                        destination.MasterGuid = source.MasterGuid;
                        destination.Description = source.Description;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // An exception carrying the user-cancel text in its message is swapped for
                        // a bare OperationCanceledException and skips logging; other exceptions
                        // are logged and rethrown unchanged.
                        if (ex.Message.Contains("Operation cancelled by user."))
                            throw new OperationCanceledException();
                        PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Selection\\Product\\PrdSelectedDetListPersistenceRepository.cs", 60);
                        throw;
                    }
                    return Task<Prd_SelectedDetails>.FromResult(destination);
                }
            }
        }
    }
}
