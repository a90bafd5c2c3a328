/*
 * Persists Scale_Command rows by plugging a private two-way mapper into the generic
 * PersistenceRepository, which converts between the Scale_Command entity and the
 * Scale_CommandBusiness object. One mapper instance serves both MapFromDatabase and MapToDatabase.
 * Both directions copy the same six fields: DateM, DateSH, Command, Sender, ScaleGuid and Guid.
 * HasStatus and HasModified report true to the base class. Dispose works only on its first call:
 * it drops the mapper, then disposes the base, and any exception is logged through WebErrorLog
 * rather than rethrown.
 */
using EntityCache.Business.Scale;
using EntityCache.Core;
using EntityCache.Core.Repository.Scale;
using JallaLio;
using JallaLio.Persistence;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using SharedAccEntityFramworkPersistence.Entities.Scale;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
    class Scale_CommandPersistenceRepository : PersistenceRepository<Scale_CommandBusiness, Scale_Command>
            , IScale_CommandRepository
    {

        /// <summary>
        /// A single instance is created with the repository; after Dispose sets it to null, both
        /// MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<Scale_Command, Scale_CommandBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<Scale_CommandBusiness, Scale_Command> MapToDatabase => Mapper;

        public override bool HasStatus => true;

        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }

        public Scale_CommandPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        public override void Dispose()
        {
            try
            {
                // This guard makes repeated Dispose calls return at once, so the base is disposed
                // at most once.
                if (IsDisposed)
                {
                    return;
                }
                // The flag is set before the base call, so even if base.Dispose throws, a later
                // Dispose call returns early and does not retry.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Exceptions from disposing are logged and not rethrown.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private class mapper : IItemAsyncMapper<Scale_Command, Scale_CommandBusiness>, IItemAsyncMapper<Scale_CommandBusiness, Scale_Command>
        {
            /// <summary>
            /// Maps entity to business object. A null source yields a completed task holding null.
            /// Otherwise the fields are copied into destination, and a new Scale_CommandBusiness
            /// bound to contextGuid is created when none is passed in.
            /// </summary>
            public Task<Scale_CommandBusiness> MapAsync(String contextGuid, Scale_Command source, Scale_CommandBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        // The business object takes the contextGuid; the entity created in the
                        // reverse direction takes no argument.
                        destination = new Scale_CommandBusiness(contextGuid);
                    }
                    destination.DateM = source.DateM;
                    destination.DateSH = source.DateSH;
                    destination.Command = source.Command;
                    destination.Sender = source.Sender;
                    destination.ScaleGuid = source.ScaleGuid;
                    destination.Guid = source.Guid;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown untouched, ahead of the general handler below, so
                    // it is never logged.
                    throw;
                }
                catch (Exception ex)
                {
                    // Errors whose message contains either of these two texts become
                    // OperationCanceledException and skip logging; any other error is logged and
                    // rethrown with its original stack trace.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                // Returns the passed-in destination, now filled, or the one created above.
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Maps business object to entity. It mirrors the method above, with the same null
            /// handling and the same error handling.
            /// </summary>
            public Task<Scale_Command> MapAsync(String contextGuid, Scale_CommandBusiness source, Scale_Command destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        // When an existing entity is passed in, only the six fields below are
                        // overwritten, and any other members it has keep their values.
                        destination = new Scale_Command();
                    }
                    destination.DateM = source.DateM;
                    destination.DateSH = source.DateSH;
                    destination.Command = source.Command;
                    destination.Sender = source.Sender;
                    destination.ScaleGuid = source.ScaleGuid;
                    destination.Guid = source.Guid;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<Scale_Command>> MapListAsync(String contextGuid, IEnumerable<Scale_CommandBusiness> source, List<Scale_Command> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Hands list mapping to MapperUtilities, passing this mapper to convert each item,
                // the optional destination list, tranName and a fixed 20.
                return MapperUtilities.MapListAsync<Scale_CommandBusiness, Scale_Command>(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<Scale_CommandBusiness>> MapListAsync(String contextGuid, IEnumerable<Scale_Command> source, List<Scale_CommandBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The entity-to-business list variant is built the same way, with the same fixed
                // 20.
                return MapperUtilities.MapListAsync<Scale_Command, Scale_CommandBusiness>(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
