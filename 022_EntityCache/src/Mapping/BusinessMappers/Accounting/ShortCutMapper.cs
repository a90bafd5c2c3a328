/*
 * Maps shortcut records between ShortCutBusiness and WebShortCut in three directions, with one
 * single-item MapAsync and one MapListAsync for each. The single-item methods do all their work
 * synchronously inside a try block: return null for a null source, create a destination if none
 * was given, copy the fields, and return Task.FromResult. Failures are logged and rethrown. The
 * list methods delegate to MapperUtilities.MapListAsync with this mapper and a fixed extra
 * argument of 20. The business-side destinations are created with, and then re-stamped by, the
 * caller's contextGuid.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
 
namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// Implementing three generic interfaces on one class means overload choice depends on the
    /// static types of source and destination at each call.
    /// </summary>
    public class ShortCutMapper : IItemAsyncMapper<ShortCutBusiness, WebShortCut>,
    IItemAsyncMapper<ShortCutBusiness, ShortCutBusiness>,
    IItemAsyncMapper<WebShortCut, ShortCutBusiness>
    {
        /// <summary>
        /// The static, privately settable Instance is created once per process; with no instance
        /// fields, sharing it across calls cannot leak data between mappings.
        /// </summary>
        public static ShortCutMapper Instance { get; private set; } = new ShortCutMapper();
 
 
        /// <summary>
        /// Business-to-web overload; contextGuid and tranName play no part in the copy.
        /// </summary>
        public Task<WebShortCut> MapAsync(string contextGuid, ShortCutBusiness source,
            WebShortCut destination = null, string tranName = "",
            System.Threading.CancellationToken token = default)
        {
            try
            {
                // For a null source the result is null regardless of the destination argument, and
                // the supplied destination is not modified.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Only a missing destination gets a new WebShortCut; a supplied one is updated in
                // place and returned as the result.
                if (destination == null)
                {
                    destination = new WebShortCut()
                    {
                    };
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.FormName = source.FormName;
                destination.Name = source.Name;
                destination.ShortCutKey = source.ShortCutKey;
                destination.Func = source.Func;        
                destination.CashierGuid = source.CashierGuid;
                destination.Description = source.Description;
                // BackColor and ForeColor are set to empty strings on every call instead of being
                // copied, so colors never survive this mapping.
                destination.BackColor = "";
                destination.ForeColor = "";
                destination.ImageSrc = source.ImageSrc;
                destination.Enable = source.Enable;
                destination.Visable = source.Visable;
                // SubItems is taken over by assignment, not mapped element by element.
                destination.SubItems = source.SubItems;
            }        
            catch(System.Exception ex)        
            {             
                 // The empty message template logs just the exception; throw without an operand
                 // keeps the original stack trace, and since the method is not async the caller
                 // sees it at the call itself.
                 Serilog.Log.Error(ex,"");         
                 throw;        
            }       

            return Task.FromResult(destination);
        }
 
        public Task<List<WebShortCut>> MapListAsync(string contextGuid, 
            IEnumerable<ShortCutBusiness> source, 
            List<WebShortCut> destination = null,
            string tranName = "", 
            CancellationToken token = default)
        {
            // Hands the sequence and this mapper to the shared list helper, along with the
            // caller's destination list and tranName; the final 20 is passed through unchanged.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
 
        /// <summary>
        /// Business-to-business copy that rebinds the result to the given context.
        /// </summary>
        public Task<ShortCutBusiness> MapAsync(string contextGuid, ShortCutBusiness source,
            ShortCutBusiness destination = null, string tranName = "",
            System.Threading.CancellationToken token = default)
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
                    // The new business object takes contextGuid in its constructor.
                    destination = new ShortCutBusiness(contextGuid)
                    {
                    };
                }
                // The context is still reassigned for a caller-supplied destination, so an object
                // from another context is moved into this one before its fields are copied.
                destination.ContextGuid = contextGuid;        
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.FormName = source.FormName;
                destination.Name = source.Name;
                destination.ShortCutKey = source.ShortCutKey;
                destination.Func = source.Func;        
                destination.CashierGuid = source.CashierGuid;
                destination.Description = source.Description;
                destination.BackColor = "";
                destination.ForeColor = "";
                destination.ImageSrc = source.ImageSrc;
                destination.Enable = source.Enable;
                destination.Visable = source.Visable;
                destination.SubItems = source.SubItems;
            }        
            catch(System.Exception ex)        
            {             
                 Serilog.Log.Error(ex,"");         
                 throw;        
            }       

            return Task.FromResult(destination);
        }
 
        /// <summary>
        /// List form of the business-to-business copy, using the same helper and extra argument as
        /// the other list methods.
        /// </summary>
        public Task<List<ShortCutBusiness>> MapListAsync(string contextGuid, 
            IEnumerable<ShortCutBusiness> source, 
            List<ShortCutBusiness> destination = null,
            string tranName = "", 
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
 
        /// <summary>
        /// Web-to-business overload; it copies the same field set as the other two directions, so a
        /// field added to one overload needs adding to all three.
        /// </summary>
        public Task<ShortCutBusiness> MapAsync(string contextGuid, WebShortCut source,
            ShortCutBusiness destination = null, string tranName = "",
            System.Threading.CancellationToken token = default)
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
                    destination = new ShortCutBusiness(contextGuid)
                    {
                    };
                }
                // ContextGuid comes from the argument, not from the web object, which carries
                // none.
                destination.ContextGuid = contextGuid;        
                destination.Guid = source.Guid;        
                destination.Modified = source.Modified;        
                destination.FormName = source.FormName;
                destination.Name = source.Name;
                destination.ShortCutKey = source.ShortCutKey;
                destination.Func = source.Func;        
                destination.CashierGuid = source.CashierGuid;
                destination.Description = source.Description;
                destination.BackColor = "";
                destination.ForeColor = "";
                destination.ImageSrc = source.ImageSrc;
                destination.Enable = source.Enable;
                destination.Visable = source.Visable;
                destination.SubItems = source.SubItems;
            }        
            catch(System.Exception ex)        
            {             
                 Serilog.Log.Error(ex,"");         
                 throw;        
            }       

            return Task.FromResult(destination);
        }
 
        /// <summary>
        /// Builds business shortcuts from a sequence of web shortcuts via
        /// MapperUtilities.MapListAsync with this mapper.
        /// </summary>
        public Task<List<ShortCutBusiness>> MapListAsync(string contextGuid, 
            IEnumerable<WebShortCut> source, 
            List<ShortCutBusiness> destination = null,
            string tranName = "", 
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
 
 
    }
}
