/*
 * Maps entries holding DecimalGuid, DateM and Price, plus Guid and Modified, from
 * WebDecimalUpdates to DecimalUpdatesBusiness, from business to business, and from business back
 * to web. Each item overload checks for a null source, creates a destination only when none is
 * passed, copies the five fields, and returns a completed task. Only business destinations get the
 * contextGuid. Collections go through MapperUtilities.MapListAsync, which receives this mapper to
 * convert each element.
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
   /// <summary>
   /// Two of these interfaces take DecimalUpdatesBusiness as source, so direct calls that leave the
   /// destination out cannot be resolved between them. Pass a typed destination.
   /// </summary>
   public class DecimalUpdatedMapper : IItemAsyncMapper<DecimalUpdatesBusiness, WebDecimalUpdates>,
                                   IItemAsyncMapper<DecimalUpdatesBusiness, DecimalUpdatesBusiness>,
                                   IItemAsyncMapper<WebDecimalUpdates, DecimalUpdatesBusiness>
   {
      #region Singleton
      /// <summary>
      /// One shared instance, built when the type initialises. The private setter keeps outside
      /// code from replacing it.
      /// </summary>
      public static DecimalUpdatedMapper Instance { get; private set; } = new DecimalUpdatedMapper();

      #endregion

      /// <summary>
      /// Web to business. Returns the supplied destination after updating it, or a new object bound
      /// to contextGuid.
      /// </summary>
      public Task<DecimalUpdatesBusiness> MapAsync(string contextGuid, WebDecimalUpdates source, DecimalUpdatesBusiness destination = null, string tranName = "", CancellationToken token = default)
      {
         try
         {
            // A null source short-circuits to a completed task holding null, so list helpers and
            // callers get null rather than an exception.
            if (source is null)
            {
               destination = null;
               return Task.FromResult(destination);
            }

            // The constructor receives contextGuid here, and ContextGuid is still assigned below
            // so that a reused object is rebound as well.
            if (destination is null)
               destination = new DecimalUpdatesBusiness(contextGuid);

            destination.DecimalGuid = source.DecimalGuid;
            destination.DateM = source.DateM;
            destination.Price = source.Price;

            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            // Runs after every other field, so a reused destination leaves this method with the
            // context of the current call.
            destination.ContextGuid = contextGuid;
         }
         catch (Exception ex)
         {
            // The exception is logged, then rethrown with its stack intact. Because the method is
            // synchronous, it is thrown before any task exists.
            Serilog.Log.Error(ex, "");
            throw;
         }

         return Task.FromResult(destination);
      }

      public Task<DecimalUpdatesBusiness> MapAsync(string contextGuid, DecimalUpdatesBusiness source, DecimalUpdatesBusiness destination = null, string tranName = "", CancellationToken token = default)
      {
         try
         {
            if (source is null)
            {
               destination = null;
               return Task.FromResult(destination);
            }

            if (destination is null)
               destination = new DecimalUpdatesBusiness(contextGuid);

            destination.DecimalGuid = source.DecimalGuid;
            destination.DateM = source.DateM;
            destination.Price = source.Price;

            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.ContextGuid = contextGuid;
         }
         catch (Exception ex)
         {
            Serilog.Log.Error(ex, "");
            throw;
         }

         return Task.FromResult(destination);
      }

      /// <summary>
      /// Business to web: copies the three data fields and the identity and timestamp, and sets no
      /// context.
      /// </summary>
      public Task<WebDecimalUpdates> MapAsync(string contextGuid, DecimalUpdatesBusiness source, WebDecimalUpdates destination = null, string tranName = "", CancellationToken token = default)
      {
         try
         {
            if (source is null)
            {
               destination = null;
               return Task.FromResult(destination);
            }

            // A fresh WebDecimalUpdates is created only when the caller gave none; a given one is
            // filled in and returned.
            if (destination is null)
               destination = new WebDecimalUpdates();

            destination.DecimalGuid = source.DecimalGuid;
            destination.DateM = source.DateM;
            destination.Price = source.Price;

            destination.Guid = source.Guid;
            destination.Modified = source.Modified;

         }
         catch (Exception ex)
         {
            Serilog.Log.Error(ex, "");
            throw;
         }

         return Task.FromResult(destination);
      }

      /// <summary>
      /// The list overloads name both type arguments explicitly and pass the source first, then the
      /// context, this mapper, the destination list and tranName.
      /// </summary>
      public Task<List<DecimalUpdatesBusiness>> MapListAsync(string contextGuid, IEnumerable<WebDecimalUpdates> source, List<DecimalUpdatesBusiness> destination = null, string tranName = "", CancellationToken token = default)
      {
         // Explicit type arguments fix which IItemAsyncMapper direction of this class the helper
         // uses, here web to business.
         return MapperUtilities.MapListAsync<WebDecimalUpdates, DecimalUpdatesBusiness>(
                source, contextGuid, this, destination, tranName);
      }

      public Task<List<DecimalUpdatesBusiness>> MapListAsync(string contextGuid, IEnumerable<DecimalUpdatesBusiness> source, List<DecimalUpdatesBusiness> destination = null, string tranName = "", CancellationToken token = default)
      {
         return MapperUtilities.MapListAsync<DecimalUpdatesBusiness, DecimalUpdatesBusiness>(
                source, contextGuid, this, destination, tranName);
      }

      public Task<List<WebDecimalUpdates>> MapListAsync(string contextGuid, IEnumerable<DecimalUpdatesBusiness> source, List<WebDecimalUpdates> destination = null, string tranName = "", CancellationToken token = default)
      {
         return MapperUtilities.MapListAsync<DecimalUpdatesBusiness, WebDecimalUpdates>(
                source, contextGuid, this, destination, tranName);
      }
   }
}
