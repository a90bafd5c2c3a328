/*
 * Maps a generic index entry into a stored IxProductAllFields row, and this mapper provides only
 * that one direction. The mapping copies the entity guid and the word id and runs inside a
 * JaegerMonitor scope. It keeps cancellation apart from other failures, so cancellations are
 * rethrown without being logged.
 */
using JallaLio.Entities.Indexes;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Indexes;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Indexes
{
    /// <summary>
    /// Index repository built on IxPersistenceRepository, which takes only the stored index type as
    /// its type argument.
    /// </summary>
    public class IxProductAllFielsPersistenceRepository : IxPersistenceRepository<IxProductAllFields>, IIxProductAllFieldsRepository
    {
        class mapper : IItemAsyncMapper<IndexEntityBusiness, IxProductAllFields>
        {

            /// <summary>
            /// A null source returns null; otherwise the given row, or a new one, receives the two
            /// key values.
            /// </summary>
            public Task<IxProductAllFields> MapAsync(string contextGuid, IndexEntityBusiness source, IxProductAllFields destination = null, string tranName = "", CancellationToken token = default)
            {
                using (JaegerMonitor gm = new JaegerMonitor())
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                        }
                        else
                        {
                            if (destination == null)
                                destination = new IxProductAllFields();
                            destination.EntityGuid = source.EntityGuid;
                            destination.WordId = source.WordId;
                        }

                    }
                    catch (OperationCanceledException ex)
                    {
                        // Cancellation passes straight through and is not logged.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // An error whose message contains the text "Operation cancelled by user."
                        // is turned into a plain OperationCanceledException before any logging, so
                        // callers see it as a cancellation.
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
