/*
 * Converts call-center queue log entries among CallCenterQueueLogBusiness and
 * WebCallCenterQueueLog, copying Guid, QueueGuid, Position, Count, DateM, Action and StatusId.
 * Only the business-to-business overload also carries Document across. Every item overload does
 * its work synchronously and wraps the result in a completed task. Cancellation exceptions pass
 * straight through, and any other exception is logged before it is rethrown. The list overloads
 * delegate to MapperUtilities.MapListAsync, with this instance serving as the item mapper.
 */
using EntityCache.Business.Crm.Calling;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Crm.Calling
{
    public class CallCenterQueuLogMapper : IItemAsyncMapper<CallCenterQueueLogBusiness, WebCallCenterQueueLog>, IItemAsyncMapper<CallCenterQueueLogBusiness, CallCenterQueueLogBusiness>, IItemAsyncMapper<WebCallCenterQueueLog, CallCenterQueueLogBusiness>
    {
        #region Properties
		/// <summary>
		/// A process-wide shared instance; the private setter keeps other code from replacing it.
		/// </summary>
		public static CallCenterQueuLogMapper Instance { get; private set; } = new CallCenterQueuLogMapper();
        #endregion

        #region Async Methods

        /// <summary>
        /// Business to web. contextGuid is not stored, since the web type is given no context here.
        /// </summary>
        public Task<WebCallCenterQueueLog> MapAsync(string contextGuid, CallCenterQueueLogBusiness source,  WebCallCenterQueueLog destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // For a null source the result is a null task value, and any destination that was
                // passed in is left as it was.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // When a destination object is supplied, its fields are overwritten and that same
                // object is returned. No new instance is created.
                if (destination == null)
                    destination = new WebCallCenterQueueLog();
                destination.Guid = source.Guid;
                destination.QueueGuid = source.QueueGuid;
                destination.Position = source.Position;
                destination.Count = source.Count;
                destination.DateM = source.DateM;
                destination.Action = source.Action;
                destination.StatusId = source.StatusId;
                // The return sits inside the try, so any failure while setting the properties
                // above is caught by the handlers below.
                return Task.FromResult(destination);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Business to business: this builds or refreshes a business copy that is tied to the
        /// caller's context.
        /// </summary>
        public Task<CallCenterQueueLogBusiness> MapAsync(string contextGuid, CallCenterQueueLogBusiness source,  CallCenterQueueLogBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new CallCenterQueueLogBusiness(contextGuid);
				// Document is copied only in this overload. The web-to-business overload leaves a
				// new object's Document at whatever its constructor sets, and leaves a reused
				// object's Document unchanged.
				destination.Document = source.Document;
                // This rebinds a reused destination to contextGuid, even if it was created under a
                // different context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.QueueGuid = source.QueueGuid;
                destination.Position = source.Position;
                destination.Count = source.Count;
                destination.DateM = source.DateM;
                destination.Action = source.Action;
                destination.StatusId = source.StatusId;
                return Task.FromResult(destination);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Web to business. The fields match the other overloads, except that Document is not set.
        /// </summary>
        public Task<CallCenterQueueLogBusiness> MapAsync(string contextGuid, WebCallCenterQueueLog source,  CallCenterQueueLogBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new CallCenterQueueLogBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.QueueGuid = source.QueueGuid;
                destination.Position = source.Position;
                destination.Count = source.Count;
                destination.DateM = source.DateM;
                destination.Action = source.Action;
                destination.StatusId = source.StatusId;
                return Task.FromResult(destination);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

		
        /// <summary>
        /// The three list overloads mirror the item overloads one for one. The element types of the
        /// source and destination decide which item mapping applies.
        /// </summary>
        public Task<List<WebCallCenterQueueLog>> MapListAsync(string contextGuid, IEnumerable<CallCenterQueueLogBusiness> source, List<WebCallCenterQueueLog> destination = null, string tranName = "", CancellationToken token = default)
        {
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
		}
        public Task<List<CallCenterQueueLogBusiness>> MapListAsync(string contextGuid, IEnumerable<CallCenterQueueLogBusiness> source, List<CallCenterQueueLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
		}
        public Task<List<CallCenterQueueLogBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCallCenterQueueLog> source, List<CallCenterQueueLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
		}

        #endregion
    }
}
