/*
 * Copies tafsil group data between business objects and web objects in three directions: business
 * to web, business to business, and web to business. Each single-item MapAsync returns null for a
 * null source, builds a new destination when none is given, and otherwise overwrites the given
 * destination field by field. Each one logs and rethrows any exception. Each MapListAsync hands
 * its sequence to MapperUtilities.MapListAsync together with this mapper. The moein guid is the
 * only field that a business source exposes through an awaited GetMoeinGuidAsync call, and a
 * business destination receives it through SetMoeinGuid rather than a property.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Utilites.Helpers.Async;
 
namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// The three interface implementations differ only in their source and destination types, so
    /// the compiler picks the MapAsync or MapListAsync overload from the static types of the
    /// arguments.
    /// </summary>
    public class TafsilGroupMapper  : IItemAsyncMapper<TafsilGroupBusiness, WebTafsilGroup>,
    IItemAsyncMapper<TafsilGroupBusiness, TafsilGroupBusiness>,
    IItemAsyncMapper<WebTafsilGroup, TafsilGroupBusiness>
    {
        /// <summary>
        /// The class holds no fields, so this single shared instance carries no state between
        /// calls. The private setter means only this class can replace it.
        /// </summary>
        public static TafsilGroupMapper Instance { get; private set; } = new TafsilGroupMapper();

        /// <summary>
        /// Maps a business object to a web object. The token is used only by the awaited moein guid
        /// lookup.
        /// </summary>
        public async Task<WebTafsilGroup> MapAsync(string contextGuid, TafsilGroupBusiness source,
            WebTafsilGroup destination = null, string tranName = "",
            System.Threading.CancellationToken token = default)
        {
            try
            {
                // A null source yields null even when the caller passed a destination, and that
                // passed object is left as it was.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                // When a destination is supplied, that same instance is filled in place and
                // returned, so the caller's object changes.
                if (destination == null)
                {
                    destination = new WebTafsilGroup()
                    {
                    };
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Tbl = source.Tbl;
                destination.Description = source.Description;
                destination.CodeMin = source.CodeMin;
                destination.CodeMax = source.CodeMax;
                destination.Status = source.Status;        
                // This is the only await in the method. An exception from the lookup reaches the
                // catch below, and fields already assigned above it keep their new values.
                destination.MoeinGuid = await source.GetMoeinGuidAsync(token, tranName);
                destination.MoeinSellGuid = source.MoeinSellGuid;        
                destination.MoeinBuyGuid = source.MoeinBuyGuid;        
                destination.MoeinBackSellGuid = source.MoeinBackSellGuid;        
                destination.MoeinBackBuyGuid = source.MoeinBackBuyGuid;        
                destination.MoeinReceptionGuid = source.MoeinReceptionGuid;        
                destination.MoeinPardakhtGuid = source.MoeinPardakhtGuid;        
                destination.MoeinAmaniMaNazdDigaranGuid = source.MoeinAmaniMaNazdDigaranGuid;        
                destination.MoeinAmaniDigaranNazdMaGuid = source.MoeinAmaniDigaranNazdMaGuid;        
                // IsChecked and ChangeStatus are not copied to the web object. Only the
                // business-to-business overload copies them.
                destination.Checked = source.Checked;
                destination.Id = source.Id;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;        
                destination.BazaryabDefaultGuid = source.BazaryabDefaultGuid;        
                destination.Type = source.Type;
            }        
            catch(System.Exception ex)        
            {             
                 // The exception is logged with an empty message template. The bare throw then
                 // rethrows it with its original stack trace, so callers still see the failure.
                 Serilog.Log.Error(ex,"");         
                 throw;        
            }       

            return destination;
        }
 
        public Task<List<WebTafsilGroup>> MapListAsync(string contextGuid, 
            IEnumerable<TafsilGroupBusiness> source, 
            List<WebTafsilGroup> destination = null,
            string tranName = "", 
            CancellationToken token = default)
        {
            // Passes the sequence, the context guid, this mapper, the optional destination list,
            // the transaction name and the value 20 to the shared helper. How the list is built is
            // decided there.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Copies one business object into another business object bound to the given context guid.
        /// </summary>
        public async Task<TafsilGroupBusiness> MapAsync(string contextGuid, TafsilGroupBusiness source,
            TafsilGroupBusiness destination = null, string tranName = "",
            System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    // The constructor receives contextGuid. For a destination passed in by the
                    // caller, the ContextGuid assignment below rebinds it to this context.
                    destination = new TafsilGroupBusiness(contextGuid)
                    {
                    };
                }
                destination.ContextGuid = contextGuid;        
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Tbl = source.Tbl;
                destination.Description = source.Description;
                destination.CodeMin = source.CodeMin;
                destination.CodeMax = source.CodeMax;
                destination.Status = source.Status;        
                // The moein guid is read asynchronously from the source and written through
                // SetMoeinGuid, the same path the web-to-business overload uses.
                destination.SetMoeinGuid(await source.GetMoeinGuidAsync(token, tranName));
                destination.MoeinSellGuid = source.MoeinSellGuid;        
                destination.MoeinBuyGuid = source.MoeinBuyGuid;        
                destination.MoeinBackSellGuid = source.MoeinBackSellGuid;        
                destination.MoeinBackBuyGuid = source.MoeinBackBuyGuid;        
                destination.MoeinReceptionGuid = source.MoeinReceptionGuid;        
                destination.MoeinPardakhtGuid = source.MoeinPardakhtGuid;        
                destination.MoeinAmaniMaNazdDigaranGuid = source.MoeinAmaniMaNazdDigaranGuid;        
                destination.MoeinAmaniDigaranNazdMaGuid = source.MoeinAmaniDigaranNazdMaGuid;        
                destination.Checked = source.Checked;        
                // This overload copies IsChecked and ChangeStatus because both sides are business
                // objects. The web overloads skip these two fields.
                destination.IsChecked = source.IsChecked;
                destination.Id = source.Id;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.ChangeStatus = source.ChangeStatus;        
                destination.BazaryabDefaultGuid = source.BazaryabDefaultGuid;        
                destination.Type = source.Type;
            }        
            catch(System.Exception ex)        
            {             
                 Serilog.Log.Error(ex,"");         
                 throw;        
            }       

            return destination;
        }
 
        public Task<List<TafsilGroupBusiness>> MapListAsync(string contextGuid, 
            IEnumerable<TafsilGroupBusiness> source, 
            List<TafsilGroupBusiness> destination = null,
            string tranName = "", 
            CancellationToken token = default)
        {
            // Same delegation as the other list methods, here with business objects on both sides.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
 
        /// <summary>
        /// Maps a web object to a business object with no awaits: the moein guid is already a plain
        /// value on the web object. Because the method is not async, an exception is thrown
        /// directly from the call instead of being stored in the returned task.
        /// </summary>
        public Task<TafsilGroupBusiness> MapAsync(string contextGuid, WebTafsilGroup source,
            TafsilGroupBusiness destination = null, string tranName = "",
            System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    // Returns a completed task holding null, matching the null-source rule of the
                    // other overloads.
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new TafsilGroupBusiness(contextGuid)
                    {
                    };
                }
                // Sets the context guid even on a supplied destination, so the result always
                // carries the context guid of this call.
                destination.ContextGuid = contextGuid;        
                destination.Guid = source.Guid;        
                destination.Modified = source.Modified;        
                destination.Name = source.Name;
                destination.Tbl = source.Tbl;
                destination.Description = source.Description;
                destination.CodeMin = source.CodeMin;
                destination.CodeMax = source.CodeMax;
                destination.Status = source.Status;        
                // SetMoeinGuid receives the web value as is, with no lookup.
                destination.SetMoeinGuid(source.MoeinGuid);
                destination.MoeinSellGuid = source.MoeinSellGuid;        
                destination.MoeinBuyGuid = source.MoeinBuyGuid;        
                destination.MoeinBackSellGuid = source.MoeinBackSellGuid;        
                destination.MoeinBackBuyGuid = source.MoeinBackBuyGuid;        
                destination.MoeinReceptionGuid = source.MoeinReceptionGuid;        
                destination.MoeinPardakhtGuid = source.MoeinPardakhtGuid;        
                destination.MoeinAmaniMaNazdDigaranGuid = source.MoeinAmaniMaNazdDigaranGuid;        
                destination.MoeinAmaniDigaranNazdMaGuid = source.MoeinAmaniDigaranNazdMaGuid;        
                destination.Checked = source.Checked;
                destination.Id = source.Id;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;        
                destination.BazaryabDefaultGuid = source.BazaryabDefaultGuid;        
                destination.Type = source.Type;
            }        
            catch(System.Exception ex)        
            {             
                 // Because this method is not async, a rethrow from here leaves the call itself
                 // rather than faulting a task.
                 Serilog.Log.Error(ex,"");         
                 throw;        
            }       

            // Wraps the filled destination in an already completed task to satisfy the
            // asynchronous interface.
            return Task.FromResult(destination);
        }
 
        public Task<List<TafsilGroupBusiness>> MapListAsync(string contextGuid, 
            IEnumerable<WebTafsilGroup> source, 
            List<TafsilGroupBusiness> destination = null,
            string tranName = "", 
            CancellationToken token = default)
        {
            // Hands the web sequence to the shared helper with this mapper and the value 20, as
            // the other two list methods do.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
 
 
    }
}
