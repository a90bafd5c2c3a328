/*
 * Maps tafsil records between TafsilBusiness and WebTafsil in three directions, each with a
 * single-item MapAsync and a MapListAsync. The single-item methods run synchronously inside try
 * blocks: null in gives null out, a missing destination is created, fields are copied from a fixed
 * list, and the result comes back through Task.FromResult. Exceptions are logged and rethrown. The
 * list methods pass the sequence, this mapper and a fixed trailing argument of 20 to
 * MapperUtilities.MapListAsync. Business destinations are created with, and re-stamped by, the
 * caller's contextGuid.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
 
namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// Three mapping directions share one class; which MapAsync runs follows from the declared
    /// source and destination types.
    /// </summary>
    public class TafsilMapper  : IItemAsyncMapper<TafsilBusiness, WebTafsil>,
    IItemAsyncMapper<TafsilBusiness, TafsilBusiness>,
    IItemAsyncMapper<WebTafsil, TafsilBusiness>
    {
        /// <summary>
        /// Created once and shared; the class keeps no per-call state, so concurrent callers do not
        /// affect each other through it.
        /// </summary>
        public static TafsilMapper Instance { get; private set; } = new TafsilMapper();
        /// <summary>
        /// Business-to-web mapping; neither contextGuid nor tranName affects the result.
        /// </summary>
        public Task<WebTafsil> MapAsync(string contextGuid, TafsilBusiness source,
            WebTafsil destination = null, string tranName = "",
            System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Only a missing destination is replaced; a supplied WebTafsil is filled in place
                // and returned.
                if (destination == null)
                {
                    destination = new WebTafsil()
                    {
                    };
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Code = source.Code;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.System = source.System;        
                destination.TafsilGroupGuid = source.TafsilGroupGuid;        
                destination.HType = source.HType;        
                destination.DateM = source.DateM;        
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;        
                destination.SerializedData = source.SerializedData;        
                destination.SumAghsat = source.SumAghsat;
                destination.Version = source.Version;
                // Account travels in this direction and from web to business, but not in the
                // business-to-business copy.
                destination.Account = source.Account;        
                destination.IsSpecial = source.IsSpecial;        
                // The cast makes the constant a byte; every web record produced here gets
                // ClientVerion 1 whatever the source holds.
                destination.ClientVerion = (byte)1;
            }        
            catch(System.Exception ex)        
            {             
                 // The exception is logged with an empty message and rethrown with its stack
                 // intact; because the method is not async, the caller receives it at the call
                 // rather than from the task.
                 Serilog.Log.Error(ex,"");         
                 throw;        
            }       

            return Task.FromResult(destination);
        }
 
        public Task<List<WebTafsil>> MapListAsync(string contextGuid, 
            IEnumerable<TafsilBusiness> source, 
            List<WebTafsil> destination = null,
            string tranName = "", 
            CancellationToken token = default)
        {
            // Delegates the whole sequence to the shared list helper with this mapper, the
            // optional destination list and tranName; 20 is forwarded unchanged.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
 
        /// <summary>
        /// Business-to-business copy into the given context; it skips Account, so a reused
        /// destination keeps its own.
        /// </summary>
        public Task<TafsilBusiness> MapAsync(string contextGuid, TafsilBusiness source,
            TafsilBusiness destination = null, string tranName = "",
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
                    // A new business record is constructed bound to contextGuid.
                    destination = new TafsilBusiness(contextGuid)
                    {
                    };
                }
                // The context is set again even on a supplied destination, so the result always
                // belongs to the caller's context.
                destination.ContextGuid = contextGuid;        
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Code = source.Code;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.System = source.System;        
                destination.TafsilGroupGuid = source.TafsilGroupGuid;        
                destination.HType = source.HType;        
                destination.DateM = source.DateM;        
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;        
                destination.SerializedData = source.SerializedData;        
                destination.SumAghsat = source.SumAghsat;
                destination.Version = source.Version;
                // IsSpecial is the last field this overload copies; Account and ClientVerion are
                // outside its list.
                destination.IsSpecial = source.IsSpecial;
            }        
            catch(System.Exception ex)        
            {             
                 Serilog.Log.Error(ex,"");         
                 throw;        
            }       

            return Task.FromResult(destination);
        }
 
        public Task<List<TafsilBusiness>> MapListAsync(string contextGuid, 
            IEnumerable<TafsilBusiness> source, 
            List<TafsilBusiness> destination = null,
            string tranName = "", 
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
 
        /// <summary>
        /// Web-to-business mapping; any field added to the web type needs adding here and in the
        /// opposite direction to survive a round trip.
        /// </summary>
        public Task<TafsilBusiness> MapAsync(string contextGuid, WebTafsil source,
            TafsilBusiness destination = null, string tranName = "",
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
                    destination = new TafsilBusiness(contextGuid)
                    {
                    };
                }
                // The context is taken from the argument, since the web record does not carry one.
                destination.ContextGuid = contextGuid;        
                destination.Guid = source.Guid;        
                destination.Modified = source.Modified;        
                destination.Name = source.Name;
                destination.Code = source.Code;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.System = source.System;        
                destination.TafsilGroupGuid = source.TafsilGroupGuid;        
                destination.HType = source.HType;        
                destination.DateM = source.DateM;        
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;        
                destination.SerializedData = source.SerializedData;        
                destination.SumAghsat = source.SumAghsat;
                destination.Version = source.Version;
                destination.IsSpecial = source.IsSpecial;
                // Account is copied in this direction, matching business to web, so Account
                // survives a web-to-business round trip.
                destination.Account = source.Account;
            }        
            catch(System.Exception ex)        
            {             
                 Serilog.Log.Error(ex,"");         
                 throw;        
            }       

            return Task.FromResult(destination);
        }
 
        /// <summary>
        /// Converts a sequence of web records into business records through the shared helper, with
        /// the same trailing argument of 20.
        /// </summary>
        public Task<List<TafsilBusiness>> MapListAsync(string contextGuid, 
            IEnumerable<WebTafsil> source, 
            List<TafsilBusiness> destination = null,
            string tranName = "", 
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
 
 
    }
}
