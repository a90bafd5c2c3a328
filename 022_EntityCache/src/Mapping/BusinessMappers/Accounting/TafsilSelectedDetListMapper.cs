/*
 * Maps TafsilSelectedDetListBusiness to WebTafsilSelectedDetList and to itself, and the web type
 * back to the business type. Overloads that produce a business object assign ContextGuid, Guid and
 * Modified first. They then await SetHGuidAsync on the destination with EnSystem.Acc, the token
 * and tranName, and copy the remaining members after it. Each MapAsync is async, so rethrown
 * exceptions arrive as faulted tasks. The MapListAsync overloads name their element types
 * explicitly and pass this instance, the destination list, tranName and 20 to
 * MapperUtilities.MapListAsync.
 */
using EntityCache.Business.Accounting;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using PacketParser.Entities;
using System.Threading.Tasks;
using System.Threading;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    public class TafsilSelectedDetListMapper : 
		IItemAsyncMapper<TafsilSelectedDetListBusiness, WebTafsilSelectedDetList>,
        IItemAsyncMapper<TafsilSelectedDetListBusiness, TafsilSelectedDetListBusiness>,
        IItemAsyncMapper<WebTafsilSelectedDetList, TafsilSelectedDetListBusiness>
	{
        /// <summary>
        /// One shared instance made at type initialization; the mapper keeps no state between
        /// calls.
        /// </summary>
        public static TafsilSelectedDetListMapper Instance { get; private set; } = new TafsilSelectedDetListMapper();

        /// <summary>
        /// Has no await, so it finishes before returning; the web object gets Guid, Modified,
        /// HGuid, HType, MasterGuid and Description, with no IsChecked or context.
        /// </summary>
        public async Task<WebTafsilSelectedDetList> MapAsync(string contextGuid, TafsilSelectedDetListBusiness source, WebTafsilSelectedDetList destination = null, string tranName = "", CancellationToken token = default)
        {
            try
			{
				// A null source produces a null result, and any destination passed in is
				// discarded.
				if (source == null)
				{
                    destination = null;
                    return destination;
				}
                if (destination == null)
					destination = new WebTafsilSelectedDetList();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.HGuid = source.HGuid;
                destination.HType = source.HType;
                destination.MasterGuid = source.MasterGuid;
                destination.Description = source.Description;
            }
			catch (Exception ex)
			{
                Serilog.Log.Error(ex, "");
				throw;
			}
            return destination;
		}

        public async Task<TafsilSelectedDetListBusiness> MapAsync(string contextGuid, TafsilSelectedDetListBusiness source, TafsilSelectedDetListBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                    destination = new TafsilSelectedDetListBusiness(contextGuid);
                // New destinations already hold contextGuid from the constructor; this rebinds a
                // supplied destination to the argument's context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // Runs after ContextGuid, Guid and Modified are set. If it throws, the catch logs
                // and rethrows, and HType, MasterGuid, Description and IsChecked keep their
                // earlier values on a supplied destination.
                await destination.SetHGuidAsync(source.HGuid, EnSystem.Acc, token, tranName);
                destination.HType = source.HType;
                destination.MasterGuid = source.MasterGuid;
                destination.Description = source.Description;
                // Only this business-to-business direction copies IsChecked.
                destination.IsChecked = source.IsChecked;
            }
            catch (Exception ex)
            {
                // Logged with Serilog and rethrown; being async, the method puts the exception
                // into its returned task.
                Serilog.Log.Error(ex, "");
                throw;
            }
            return destination;
        }

        public async Task<List<TafsilSelectedDetListBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilSelectedDetListBusiness> source, List<TafsilSelectedDetListBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Awaited, so any exception from the call lands in this method's task. The type
            // arguments give the source element type, then the destination element type, and 20
            // goes on as the sixth argument.
            return await MapperUtilities.MapListAsync<
                TafsilSelectedDetListBusiness,
                TafsilSelectedDetListBusiness>
                (source, contextGuid, this, destination, tranName, 20); 
        }

        public async Task<List<WebTafsilSelectedDetList>> MapListAsync(string contextGuid, IEnumerable<TafsilSelectedDetListBusiness> source, List<WebTafsilSelectedDetList> destination = null, string tranName = "", CancellationToken token = default)
        {
            return await MapperUtilities.MapListAsync<
                TafsilSelectedDetListBusiness, 
                WebTafsilSelectedDetList>
                (source, contextGuid, this, destination, tranName, 20); 
        }

        public async Task<TafsilSelectedDetListBusiness> MapAsync(string contextGuid, WebTafsilSelectedDetList source, TafsilSelectedDetListBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                    destination = new TafsilSelectedDetListBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // Same ordering as the business copy: context and identity first, the awaited
                // HGuid setter next, the remaining members last.
                await destination.SetHGuidAsync(source.HGuid, EnSystem.Acc, token, tranName);
                destination.HType = source.HType;
                destination.MasterGuid = source.MasterGuid;
                destination.Description = source.Description;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return destination;
        }

        public Task<List<TafsilSelectedDetListBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTafsilSelectedDetList> source, List<TafsilSelectedDetListBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Not async: the inner task is returned directly, so an exception thrown synchronously
            // by MapperUtilities.MapListAsync reaches the caller at the call.
            return MapperUtilities.MapListAsync<
                WebTafsilSelectedDetList,
                TafsilSelectedDetListBusiness>
                (source, contextGuid, this, destination, tranName, 20); 
        }
    }
}
