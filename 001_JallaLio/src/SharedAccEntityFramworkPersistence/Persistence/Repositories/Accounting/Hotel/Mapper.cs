/*
 * Copies Facilities data between the database entity and the business object in both directions.
 * The fields copied are Guid, Modified, Status, Name and Price. Each single-item overload returns
 * null for a null source. Otherwise it fills the given destination, or a new one, and wraps the
 * result in a completed task, so no real asynchronous work happens. The list overloads hand their
 * work to MapperUtilities. Both single-item overloads handle errors the same way as the
 * repository: cancellation passes through, two specific messages become cancellation, and other
 * errors are logged and rethrown.
 */
using EntityCache.Business.Accounting.Bill;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    /// <summary>
    /// A single instance covers both directions, which lets the repository return the same object
    /// from MapFromDatabase and MapToDatabase.
    /// </summary>
    internal class mapper : IItemAsyncMapper<FacilitiesBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel.Facilities>, IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel.Facilities, FacilitiesBusiness>
    {
        #region MapAsync
        /// <summary>
        /// contextGuid, tranName and token are not used in this direction.
        /// </summary>
        public Task<SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel.Facilities> MapAsync(string contextGuid, FacilitiesBusiness source, SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel.Facilities? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result, not an empty entity.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A supplied destination has its fields overwritten in place, and that same object
                // is returned.
                if (destination == null)
                {
                    destination = new SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel.Facilities();
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;

                destination.Name = source.Name;
                destination.Price = source.Price;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                // These two messages are treated as cancellation and are not logged.
                if (exc.Message.Contains("Operation cancelled by user.") ||
                    exc.Message.Contains("Invalid operation. The connection is closed.")
                    )
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(exc);
                throw;
            }
            // The result is already computed, so it is wrapped in a completed task rather than
            // awaited.
            return Task.FromResult(destination);
        }

        public Task<FacilitiesBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel.Facilities source, FacilitiesBusiness? destination = null, string tranName = "", CancellationToken token = default)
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
                    // A new business object is created with the current contextGuid.
                    destination = new FacilitiesBusiness(contextGuid);
                }
                // This is also set when the caller supplies a destination, so a reused object
                // takes the current context.
                destination.ContextGuid = contextGuid;
             
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;

                destination.Name = source.Name;
                destination.Price = source.Price;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                if (exc.Message.Contains("Operation cancelled by user.") ||
                    exc.Message.Contains("Invalid operation. The connection is closed.")
                    )
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(exc);
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Hands the sequence, contextGuid, this mapper, destination, tranName and 20 to
        /// MapperUtilities.MapListAsync. The cancellation token is not passed on.
        /// </summary>
        public Task<List<SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel.Facilities>> MapListAsync(string contextGuid, IEnumerable<FacilitiesBusiness> source, List<SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel.Facilities>? destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);



        /// <summary>
        /// Same delegation in the entity-to-business direction, again without forwarding the token.
        /// </summary>
        public Task<List<FacilitiesBusiness>> MapListAsync(string contextGuid, IEnumerable<SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel.Facilities> source, List<FacilitiesBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);


        #endregion
    }

  

    
}
