/*
 * Converts between SaveTempBusiness objects and stored SaveTemp entities in both directions,
 * copying Guid, Modified, Description, Status, AsGuid, AsType, Id2, SerialedData and DateM field
 * for field. SerialedData is passed across as it is, and this mapper neither parses nor produces
 * its contents. Each overload writes into the destination the caller gave, or a new object, and
 * returns a completed task after the try block. Both overloads rethrow cancellations and log any
 * other exception through WebErrorLog before rethrowing it.
 */
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Global
{
    class SaveTempPersistenceRepository : PersistenceRepository<SaveTempBusiness, Entities.Global.SaveTemp>, ISaveTempRepository
    {

        /// <summary>
        /// One class serves both directions, and the overload is selected from the static types of
        /// the arguments.
        /// </summary>
        class mapper :
IItemAsyncMapper<Entities.Global.SaveTemp, SaveTempBusiness>,
    IItemAsyncMapper<SaveTempBusiness, Entities.Global.SaveTemp>
        {

            public Task<JallaLio.Entities.Global.SaveTemp> MapAsync(string contextGuid, SaveTempBusiness source, JallaLio.Entities.Global.SaveTemp destination = null, string tranName = "", CancellationToken token = default)
            {

                try
                {
                    // A null source returns a completed task holding null, even when a destination
                    // was supplied.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // When the caller passes an existing entity, it is updated in place and
                    // returned.
                    if (destination == null)
                        destination = new JallaLio.Entities.Global.SaveTemp();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Id2 = source.Id2;
                    destination.Description = source.Description;
                    destination.SerialedData = source.SerialedData;
                    destination.DateM = source.DateM;
                }
                catch (OperationCanceledException)
                {
                    // Listed before the general handler so that cancellations propagate without
                    // being logged.
                    throw;
                }
                catch (Exception ex)
                {
                    // An exception whose message contains this phrase becomes a new
                    // OperationCanceledException. The original exception is neither logged nor
                    // attached.
                    if (ex.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                // The return is reached only when the copy succeeded, because every catch branch
                // throws.
                return Task.FromResult(destination);
            }

            public Task<SaveTempBusiness> MapAsync(string contextGuid, JallaLio.Entities.Global.SaveTemp source, SaveTempBusiness destination = null, string tranName = "", CancellationToken token = default)
            {

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // ContextGuid comes only through the constructor, so a destination the caller
                    // supplied is not assigned this call's context.
                    if (destination == null)
                        destination = new SaveTempBusiness(contextGuid);

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Id2 = source.Id2;
                    destination.Description = source.Description;
                    destination.SerialedData = source.SerialedData;
                    destination.DateM = source.DateM;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }
        }
    }
}
