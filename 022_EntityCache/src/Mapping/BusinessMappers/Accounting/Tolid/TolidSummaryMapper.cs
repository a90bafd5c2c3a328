/*
 * Maps production summary headers between TolidSummaryBusiness and WebTolidSummary, and copies one
 * business header onto another. Each MapAsync is synchronous and returns through Task.FromResult.
 * A null source gives a null result, and otherwise the supplied or newly created destination is
 * filled and returned. Business targets receive the caller's context guid. List overloads use the
 * MapListAsync extension on the source sequence with this mapper.
 */
using EntityCache.Business.Accounting.Tolid.Summary;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Tolid
{
   /// <summary>
   /// A TolidSummaryBusiness source has two overloads that differ only in destination type, so a
   /// direct call needs a typed destination to resolve.
   /// </summary>
   public class TolidSummaryMapper: IItemAsyncMapper<TolidSummaryBusiness, WebTolidSummary>,
        IItemAsyncMapper<TolidSummaryBusiness, TolidSummaryBusiness>,
        IItemAsyncMapper<WebTolidSummary, TolidSummaryBusiness>
    {
        /// <summary>
        /// Stateless shared instance created at type initialisation; only this class can reassign
        /// it.
        /// </summary>
        public static TolidSummaryMapper Instance { get; private set; } = new();
        
        
        
        /// <summary>
        /// Business header to web object. No context is written, and a supplied destination is
        /// returned after being overwritten.
        /// </summary>
        public Task<WebTolidSummary?> MapAsync(string contextGuid, TolidSummaryBusiness? source, WebTolidSummary? destination=null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Returns a completed null result immediately, leaving any supplied destination as
                // it was.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A web object is created only when the caller passed none.
                destination ??= new WebTolidSummary();


                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DateM = source.DateM;
                destination.CashierGuid = source.CashierGuid;
                destination.Description = source.Description;
                destination.Id2 = source.Id2;


            }
            catch (Exception exception)
            {
                // Because the method is not async, the logged exception is rethrown synchronously
                // rather than through the task.
                Log.Error(exception, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        
        /// <summary>
        /// Copies one business header onto another, producing a header with the source's fields and
        /// the caller's context.
        /// </summary>
        public Task<TolidSummaryBusiness?> MapAsync(string contextGuid, TolidSummaryBusiness? source, TolidSummaryBusiness? destination=null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new TolidSummaryBusiness(contextGuid);

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DateM = source.DateM;
                destination.CashierGuid = source.CashierGuid;
                destination.Description = source.Description;
                destination.Id2 = source.Id2;

                // Context is taken from the argument, so a reused destination is rebound to the
                // caller's context.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }

            return Task.FromResult(destination);
        }
        
        /// <summary>
        /// Web header to business header. The header fields are copied, and the context comes only
        /// from the parameter.
        /// </summary>
        public Task<TolidSummaryBusiness?> MapAsync(string contextGuid, WebTolidSummary? source, TolidSummaryBusiness? destination=null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new TolidSummaryBusiness(contextGuid);

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DateM = source.DateM;
                destination.CashierGuid = source.CashierGuid;
                destination.Description = source.Description;
                destination.Id2 = source.Id2;
                // Assigned after the fields, matching the value the constructor received for a
                // newly created destination.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Each list overload forwards the sequence, context, this mapper, destination list and
        /// transaction name to the extension.
        /// </summary>
        public  Task<List<WebTolidSummary>> MapListAsync(string contextGuid, IEnumerable<TolidSummaryBusiness>? source,
            List<WebTolidSummary>? destination = null, string tranName = "",
            CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName: tranName);
        }
       public Task<List<TolidSummaryBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidSummaryBusiness>? source,
            List<TolidSummaryBusiness>? destination = null, string tranName = "",
            CancellationToken token = default)
       {
           return source.MapListAsync(contextGuid, this, destination, tranName: tranName);
       }
       public Task<List<TolidSummaryBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTolidSummary>? source,
           List<TolidSummaryBusiness>? destination = null, string tranName = "",
           CancellationToken token = default)
       {
           return source.MapListAsync(contextGuid, this, destination, tranName: tranName);
       }
    }
}
