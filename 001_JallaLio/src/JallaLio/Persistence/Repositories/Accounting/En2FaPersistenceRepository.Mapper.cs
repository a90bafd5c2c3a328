/*
 * Converts between En2FaBusiness objects and stored En2Fa entities in both directions, through a
 * nested mapper whose two MapAsync overloads copy the same five fields: Guid, Modified, LName,
 * FName and Status. No work is awaited, so each overload returns an already completed task. Each
 * one fills the destination the caller passed in, or a new object when none is given. Both
 * overloads handle errors the same way: cancellations pass through, while other failures are
 * logged and rethrown.
 */
using JallaLio.Entities.Accounting;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{

    class En2FaPersistenceRepository : PersistenceRepository<En2FaBusiness, En2Fa>, IEn2FaRepositpry
    {

        /// <summary>
        /// Implementing both directions in one class lets C# choose the overload from the static
        /// types of the source and destination arguments.
        /// </summary>
        class mapper : IItemAsyncMapper<En2FaBusiness, En2Fa>, IItemAsyncMapper<En2Fa, En2FaBusiness>
        {

            public Task<En2Fa> MapAsync(string contextGuid, En2FaBusiness source, En2Fa destination = null, string tranName = "", CancellationToken token = default)
            {

                // The using covers only the try statement, so the monitor is disposed before the
                // final return, whether the copy finished or an exception left the block.
                using(JaegerMonitor jaegerMonitor = new JaegerMonitor (nameof(MapAsync)))
                try
                {
                    // A null source gives a completed task holding null, whatever destination was
                    // passed.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new En2Fa();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.LName = source.LName;
                    destination.FName = source.FName;
                    destination.Status = source.Status;
                }
                catch (OperationCanceledException)
                {
                    // This handler comes first so that a real cancellation is rethrown unchanged
                    // and never reaches the logging handler below.
                    throw;
                }
                catch (Exception ex)
                {
                    // When an exception's message contains this phrase, a new
                    // OperationCanceledException is thrown instead; the original is neither logged
                    // nor kept as the inner exception.
                    if (ex.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<En2FaBusiness> MapAsync(string contextGuid, En2Fa source, En2FaBusiness destination = null, string tranName = "", CancellationToken token = default)
            {

                using (JaegerMonitor jaegerMonitor = new JaegerMonitor(nameof(MapAsync)))
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                            destination = new En2FaBusiness(contextGuid);
                        // This is set even when the caller supplied the destination, so a reused
                        // business object takes the context of the current call.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.LName = source.LName;
                        destination.FName = source.FName;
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

                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }

                return Task.FromResult(destination);
            }
        }
    }
}
