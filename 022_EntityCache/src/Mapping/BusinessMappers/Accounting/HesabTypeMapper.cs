/*
 * Maps HesabTypeBusiness to itself and to WebHesabType, and WebHesabType back to
 * HesabTypeBusiness, copying Guid, Name and Code. The MapAsync overloads run synchronously, reuse
 * a supplied destination or construct one, and return it through Task.FromResult. Business
 * destinations get contextGuid both through the constructor and by direct assignment. The
 * MapListAsync overloads spell out their source and destination types. They forward to
 * MapperUtilities.MapListAsync with this instance, the destination list, tranName and 20.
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
    /// <summary>
    /// HesabTypeBusiness is the source type of two interfaces, so a MapAsync call with such a
    /// source and no destination does not compile as ambiguous; give a typed destination.
    /// </summary>
    public class HesabTypeMapper : 
		IItemAsyncMapper<HesabTypeBusiness, HesabTypeBusiness>,
        IItemAsyncMapper<HesabTypeBusiness, WebHesabType>,
        IItemAsyncMapper<WebHesabType, HesabTypeBusiness>
	{
        /// <summary>
        /// One shared, stateless instance built at type initialization; only this class could
        /// replace it.
        /// </summary>
        public static HesabTypeMapper Instance { get; private set; } = new HesabTypeMapper();

        public Task<HesabTypeBusiness> MapAsync(string contextGuid, HesabTypeBusiness source, HesabTypeBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
			{
				// A null source returns a completed task with null and drops any destination
				// passed in.
				if (source == null)
				{
                    destination = null;
                    return Task.FromResult(destination);
				}
                if (destination == null)
					destination = new HesabTypeBusiness(contextGuid);
                // New objects already carry contextGuid from the constructor; this assignment
                // matters for a supplied destination, which is rebound to the argument's context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Code = source.Code;
            }
			catch (Exception ex)
			{
                // Logged with Serilog and rethrown with the stack trace intact; since the method
                // is not async, the caller sees the exception at the call.
                Serilog.Log.Error(ex, "");
				throw;
			}
            return Task.FromResult(destination);
		}

		public Task<List<HesabTypeBusiness>> MapListAsync(string contextGuid, IEnumerable<HesabTypeBusiness> source, List<HesabTypeBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Type arguments name the source element type, then the destination element type,
            // selecting the business-to-business interface; 20 is handed on as the sixth argument.
            return MapperUtilities.MapListAsync<
                HesabTypeBusiness, 
                HesabTypeBusiness>
                (source, contextGuid, this, destination, tranName, 20); 
        }

		public Task<WebHesabType> MapAsync(string contextGuid, HesabTypeBusiness source, WebHesabType destination = null, string tranName = "", CancellationToken token = default)
        {
            try
			{
				if (source == null)
				{
                    destination = null;
                    return Task.FromResult(destination);
				}
                if (destination == null)
					destination = new WebHesabType();
                // The web type receives only these three members; no context is written.
                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Code = source.Code;
            }
			catch (Exception ex)
			{
                Serilog.Log.Error(ex, "");
				throw;
			}
            return Task.FromResult(destination);
		}

		public Task<List<WebHesabType>> MapListAsync(string contextGuid, IEnumerable<HesabTypeBusiness> source, List<WebHesabType> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<
                HesabTypeBusiness, 
                WebHesabType>
                (source, contextGuid, this, destination, tranName, 20); 
        }

        public Task<HesabTypeBusiness> MapAsync(string contextGuid, WebHesabType source, HesabTypeBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new HesabTypeBusiness(contextGuid);
                // The web source carries no context here, so the argument supplies it.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Code = source.Code;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<HesabTypeBusiness>> MapListAsync(string contextGuid, IEnumerable<WebHesabType> source, List<HesabTypeBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<
                WebHesabType,
                HesabTypeBusiness>
                (source, contextGuid, this, destination, tranName, 20);
        }
    }
}
