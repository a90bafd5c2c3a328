/*
 * Converts selection records (Code, Title, Type, UGuid, Description and a DetList of detail rows)
 * between WebTafsilSelected and TafsilSelectedBusiness, and copies business records into business
 * records. Mapping to the web type is synchronous and copies scalars only. The two overloads that
 * build business objects are async, because they pass DetList through TafsilSelectedDetListMapper
 * and await AddRangeToDetListAsync on the destination. A null source gives null, and a supplied
 * destination is updated in place. Collections go through MapperUtilities.MapListAsync, which
 * receives this mapper as the per-item converter.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
   /// <summary>
   /// Implements three directions. Because two of them share the TafsilSelectedBusiness source
   /// type, direct callers must supply a typed destination to pick an overload.
   /// </summary>
   public class TafsilSelectedMapper : IItemAsyncMapper<TafsilSelectedBusiness, WebTafsilSelected>, IItemAsyncMapper<TafsilSelectedBusiness, TafsilSelectedBusiness>, IItemAsyncMapper<WebTafsilSelected, TafsilSelectedBusiness>
   {
      #region Singleton
      /// <summary>
      /// Single shared instance, created when the type initialises and replaceable only from inside
      /// the class.
      /// </summary>
      public static TafsilSelectedMapper Instance { get; private set; } = new TafsilSelectedMapper();

      #endregion

      /// <summary>
      /// Business to web. Only the scalar fields travel; the detail list is not mapped here, and a
      /// synchronous exception escapes directly to the caller.
      /// </summary>
      public Task<WebTafsilSelected> MapAsync(string contextGuid, TafsilSelectedBusiness source, WebTafsilSelected destination = null, string tranName = "", CancellationToken token = default)
      {
         try
         {
            if (source is null)
            {
               destination = null;
               return Task.FromResult(destination);
            }

            // Creates a WebTafsilSelected only if the caller passed none.
            if (destination is null)
               destination = new WebTafsilSelected();

            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.Code = source.Code;
            destination.Title = source.Title;
            
            destination.Type = source.Type;

            destination.UGuid = source.UGuid;

            destination.Description = source.Description;

         }
         catch (Exception ex)
         {
            Serilog.Log.Error(ex, "");
            throw;
         }

         return Task.FromResult(destination);
      }

      /// <summary>
      /// Web to business. Async, so both the detail mapping and the final add are awaited before
      /// the destination is returned, and failures surface through the task.
      /// </summary>
      public async Task<TafsilSelectedBusiness> MapAsync(string contextGuid, WebTafsilSelected source, TafsilSelectedBusiness destination = null, string tranName = "", CancellationToken token = default)
      {
         try
         {
            if (source is null)
            {
               destination = null;
               return destination;
            }

            // The new object receives contextGuid in its constructor; a supplied one is reused
            // with whatever detail rows it already holds.
            if (destination is null)
               destination = new TafsilSelectedBusiness(contextGuid);

            // Set before and again after the scalar copies, so a reused destination ends with this
            // call's context either way.
            destination.ContextGuid = contextGuid;

            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.Code = source.Code;
            destination.Title = source.Title;
            destination.Type = source.Type;
            destination.UGuid = source.UGuid;
            destination.Description = source.Description;
            destination.ContextGuid = contextGuid;

            // The inner await finishes first and yields a new list of
            // TafsilSelectedDetListBusiness. The outer await then adds those rows. Only a null
            // DetList is skipped; an empty one still reaches both calls.
            if (source.DetList != null)
               await destination.AddRangeToDetListAsync(await TafsilSelectedDetListMapper.Instance.MapListAsync(contextGuid, source.DetList,
                                                                                            new List<TafsilSelectedDetListBusiness>(), tranName,
                                                                                            token));

         }
         catch (Exception ex)
         {
            // Logs the failure with an empty message and rethrows. In this async method the
            // exception faults the returned task.
            Serilog.Log.Error(ex, "");
            throw;
         }

         return destination;
      }

      /// <summary>
      /// Business to business. Scalars and context are copied first, then detail rows are mapped
      /// into a fresh list and added to the destination.
      /// </summary>
      public async Task<TafsilSelectedBusiness> MapAsync(string contextGuid, TafsilSelectedBusiness source, TafsilSelectedBusiness destination = null, string tranName = "", CancellationToken token = default)
      {
         try
         {
            if (source is null)
            {
               destination = null;
               return destination;
            }

            if (destination is null)
               destination = new TafsilSelectedBusiness(contextGuid);

            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.Code = source.Code;
            destination.Title = source.Title;
            destination.Type = source.Type;
            destination.UGuid = source.UGuid;
            destination.Description = source.Description;
            destination.ContextGuid = contextGuid;

            // Source is already known to be non-null here. A null DetList makes the comparison
            // null, which is not true, and an empty one makes it false, so rows are mapped only
            // when at least one exists.
            if (source?.DetList?.Any() == true)
               await destination.AddRangeToDetListAsync(await TafsilSelectedDetListMapper.Instance.MapListAsync(contextGuid, source.DetList,
                                                                                            new List<TafsilSelectedDetListBusiness>(), tranName,
                                                                                            token));
         }
         catch (Exception ex)
         {
            Serilog.Log.Error(ex, "");
            throw;
         }

         return destination;
      }

      /// <summary>
      /// List overloads call MapperUtilities.MapListAsync with explicit type arguments, which fix
      /// the item direction this mapper serves for each element.
      /// </summary>
      public Task<List<WebTafsilSelected>> MapListAsync(string contextGuid, IEnumerable<TafsilSelectedBusiness> source, List<WebTafsilSelected> destination = null, string tranName = "", CancellationToken token = default)
      {
         return MapperUtilities.MapListAsync<TafsilSelectedBusiness, WebTafsilSelected>(
                source, contextGuid, this, destination, tranName);
      }

      public Task<List<TafsilSelectedBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTafsilSelected> source, List<TafsilSelectedBusiness> destination = null, string tranName = "", CancellationToken token = default)
      {
         return MapperUtilities.MapListAsync<WebTafsilSelected, TafsilSelectedBusiness>(
                source, contextGuid, this, destination, tranName);
      }

      public Task<List<TafsilSelectedBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilSelectedBusiness> source, List<TafsilSelectedBusiness> destination = null, string tranName = "", CancellationToken token = default)
      {
         return MapperUtilities.MapListAsync<TafsilSelectedBusiness, TafsilSelectedBusiness>(
                source, contextGuid, this, destination, tranName);
      }

   }
}
