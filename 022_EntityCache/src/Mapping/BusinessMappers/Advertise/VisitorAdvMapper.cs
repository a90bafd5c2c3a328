/*
 * Copies a VisitorAdvBusiness, which pairs a VisitorGuid with an AdvGuid, into a new or
 * caller-supplied VisitorAdvBusiness under the given contextGuid. MapAsync copies one item
 * synchronously and wraps it in a completed task. MapListAsync passes a sequence plus this mapper
 * to MapperUtilities.MapListAsync.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class VisitorAdvMapper : PacketParser.Mapping.IItemAsyncMapper<VisitorAdvBusiness, VisitorAdvBusiness>
    {
        public static VisitorAdvMapper Instance { get; private set; } = new VisitorAdvMapper();
        public System.Threading.Tasks.Task<VisitorAdvBusiness> MapAsync(string contextGuid, VisitorAdvBusiness source, VisitorAdvBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {

                if(source == null){destination =  null; return Task.FromResult(destination); }
                // When the caller supplies a destination, it is filled in place and the same
                // instance is returned, so the caller's object is changed.
                if(destination==null){destination=new VisitorAdvBusiness(contextGuid);}
                #region BaseEntity Map
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                #endregion BaseEntity Map
                destination.VisitorGuid = source.VisitorGuid;
                destination.AdvGuid = source.AdvGuid;

            }
            catch (Exception ex )
            { Log.Error(ex,""); throw;}
            // Exceptions are logged with an empty message and rethrown by the catch above with
            // throw;, which keeps the original stack trace. Because the method is not async, they
            // reach the caller directly rather than through a faulted task.
            return Task.FromResult(destination);
        }
        public  Task<List<VisitorAdvBusiness>> MapListAsync(string contextGuid, IEnumerable<VisitorAdvBusiness> source, List<VisitorAdvBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
