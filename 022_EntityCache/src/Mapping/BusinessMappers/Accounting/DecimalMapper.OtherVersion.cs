/*
 * Copies one fixed set of fields between the web model WebDecimal and the business model
 * DecimalBusiness in three directions: web to business, business to business, and business to web.
 * Each single-item MapAsync does its work synchronously and wraps the result in a completed task.
 * A supplied destination is filled in place and returned, and a missing one is created. The list
 * overloads pass each sequence, with this instance as the per-item mapper, to
 * MapperUtilities.MapListAsync. The single-item methods never read tranName or token.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
   public class DecimalMapper : IItemAsyncMapper<DecimalBusiness, WebDecimal>, IItemAsyncMapper<DecimalBusiness, DecimalBusiness>, IItemAsyncMapper<WebDecimal, DecimalBusiness>
   {
      #region Singleton
      /// <summary>
      /// One shared mapper. The private setter keeps outside code from replacing it.
      /// </summary>
      public static DecimalMapper Instance { get; private set; } = new DecimalMapper();

      #endregion

      /// <summary>
      /// Maps web to business. The new business object gets contextGuid through its constructor.
      /// </summary>
      public Task<DecimalBusiness> MapAsync(string contextGuid, WebDecimal source, DecimalBusiness destination = null, string tranName = "", CancellationToken token = default)
      {
         try
         {
            if (source != null)
            {
               if (destination is null)
                  destination = new DecimalBusiness(contextGuid);
               // Assigned again so that a destination passed in by the caller also takes the
               // caller's context, not whatever context it held before.
               destination.ContextGuid = contextGuid;
               destination.Guid = source.Guid;
               destination.Modified = source.Modified;
               destination.Name = source.Name;
               destination.Country = source.Country;
               destination.Description = source.Description;
               destination.Status = source.Status;
               destination.Abstract = source.Abstract;
               destination.LastUpdate = source.LastUpdate;
               destination.LastPrice = source.LastPrice;
               destination.IconIndex = source.IconIndex;
            }
            else
            {
               // A null source makes the result null even when the caller passed a destination, so
               // callers must use the returned value rather than their own object.
               destination = null;
               return Task.FromResult(destination);
            }
         }
         catch (Exception ex)
         {
            // Logs with an empty message and rethrows with the original stack. The method is not
            // async, so the exception reaches the caller directly from the call, not through a
            // faulted task.
            Serilog.Log.Error(ex, "");
            throw;
         }

         return Task.FromResult(destination);
      }

      /// <summary>
      /// Copies one business object onto another. The source's ContextGuid is never read.
      /// </summary>
      public Task<DecimalBusiness> MapAsync(string contextGuid, DecimalBusiness source, DecimalBusiness destination = null, string tranName = "", CancellationToken token = default)
      {
         try
         {
            if (source != null)
            {
               if (destination is null)
                  destination = new DecimalBusiness(contextGuid);

               destination.Guid = source.Guid;
               destination.Modified = source.Modified;
               destination.Name = source.Name;
               destination.Country = source.Country;
               destination.Description = source.Description;
               destination.Status = source.Status;
               destination.Abstract = source.Abstract;
               destination.LastUpdate = source.LastUpdate;
               destination.LastPrice = source.LastPrice;
               destination.IconIndex = source.IconIndex;

               // Set after the field copy, so the result always carries the caller's context, e.g.
               // copying an item from context A with contextGuid B yields an object in B.
               destination.ContextGuid = contextGuid;
            }
            else
            {
               destination = null;
               return Task.FromResult(destination);
            }
         }
         catch (Exception ex)
         {
            Serilog.Log.Error(ex, "");
            throw;
         }

         return Task.FromResult(destination);
      }

      /// <summary>
      /// Maps business to web. contextGuid is not written anywhere, because WebDecimal gets no
      /// context field here.
      /// </summary>
      public Task<WebDecimal> MapAsync(string contextGuid, DecimalBusiness source, WebDecimal destination = null, string tranName = "", CancellationToken token = default)
      {
         try
         {
            if (source != null)
            {
               if (destination is null)
                  destination = new WebDecimal();

               destination.Guid = source.Guid;
               destination.Modified = source.Modified;
               destination.Name = source.Name;
               destination.Country = source.Country;
               destination.Description = source.Description;
               destination.Status = source.Status;
               destination.Abstract = source.Abstract;
               destination.LastUpdate = source.LastUpdate;
               destination.LastPrice = source.LastPrice;
               destination.IconIndex = source.IconIndex;
            }
            else
            {
               destination = null;
               return Task.FromResult(destination);
            }
         }
         catch (Exception ex)
         {
            Serilog.Log.Error(ex, "");
            throw;
         }

         return Task.FromResult(destination);
      }

      /// <summary>
      /// The generic arguments &lt;WebDecimal, DecimalBusiness&gt; pick the web-to-business item
      /// overload of this class. The cancellation token is not passed on.
      /// </summary>
      public Task<List<DecimalBusiness>> MapListAsync(string contextGuid, IEnumerable<WebDecimal> source, List<DecimalBusiness> destination = null, string tranName = "", CancellationToken token = default)
      {
         return MapperUtilities.MapListAsync<WebDecimal, DecimalBusiness>(
                source, contextGuid, this, destination, tranName);
      }

      /// <summary>
      /// The arguments &lt;DecimalBusiness, DecimalBusiness&gt; route each item through the
      /// business-to-business copy, so every result takes contextGuid.
      /// </summary>
      public Task<List<DecimalBusiness>> MapListAsync(string contextGuid, IEnumerable<DecimalBusiness> source, List<DecimalBusiness> destination = null, string tranName = "", CancellationToken token = default)
      {
         return MapperUtilities.MapListAsync<DecimalBusiness, DecimalBusiness>(
                source, contextGuid, this, destination, tranName);
      }

      /// <summary>
      /// The arguments &lt;DecimalBusiness, WebDecimal&gt; select the business-to-web overload,
      /// which differs from the one above only in its destination type.
      /// </summary>
      public Task<List<WebDecimal>> MapListAsync(string contextGuid, IEnumerable<DecimalBusiness> source, List<WebDecimal> destination = null, string tranName = "", CancellationToken token = default)
      {
         return MapperUtilities.MapListAsync<DecimalBusiness, WebDecimal>(
                source, contextGuid, this, destination, tranName);
      }

   }
}
