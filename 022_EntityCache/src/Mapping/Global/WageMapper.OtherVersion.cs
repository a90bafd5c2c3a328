/*
 * Fills a WageBusiness either from another WageBusiness or from a WebWage, copying the same eleven
 * fields in both cases. These cover identity, status, name, type, calculation method, price or
 * percent, transaction bounds, master type and server. The caller's context reaches the result
 * only through the constructor when a new WageBusiness has to be built; a reused destination keeps
 * its own. Both mappings run synchronously and return completed tasks. The two list methods,
 * chosen by source element type, pass this mapper to MapperUtilities.
 */
using EntityCache.Business.Global;
using PacketParser.CrossCutting;
using PacketParser.CrossInformation.Hubs;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Global
{
    public class WageMapper : IItemAsyncMapper<WageBusiness, WageBusiness>, IItemAsyncMapper<WebWage, WageBusiness>
    {
        #region Singletone
        /// <summary>
        /// The setter is public, so any code can swap the shared mapper, and later callers of
        /// Instance then get the replacement.
        /// </summary>
        public static WageMapper Instance { get; set; } = new WageMapper();
        public WageMapper()
        {
        }
        #endregion
        public Task<WageBusiness> MapAsync(string contextGuid, WageBusiness source, WageBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {

            try
            {
                // A null source returns null; a supplied destination is left as it was and not
                // returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    // contextGuid is used only here as the constructor argument; no line below
                    // sets ContextGuid.
                    destination = new WageBusiness(contextGuid);
                }

                // Eleven fields are copied; MinTransaction and MaxTransaction are taken as they
                // are, with no check that one is below the other.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Name = source.Name;
                destination.Type = source.Type;
                destination.CalculationMethod = source.CalculationMethod;
                destination.PriceOrPercent = source.PriceOrPercent;
                destination.MinTransaction = source.MinTransaction;
                destination.MaxTransaction = source.MaxTransaction;
                destination.MasterType = source.MasterType;
                destination.ServerGuid = source.ServerGuid;
            }
            catch (Exception ex)
            {
                // Logged with an empty message, then rethrown.
                Log.Error(ex, string.Empty);
                throw;
            }

            return Task.FromResult(destination);
        }


        /// <summary>
        /// Converts the web form into a business object, copying the same eleven fields as the
        /// overload above.
        /// </summary>
        public Task<WageBusiness> MapAsync(string contextGuid, WebWage source, WageBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                // A null web source gives a null result.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    // A new business object gets the caller's context through its constructor, as
                    // above.
                    destination = new WageBusiness(contextGuid);
                }

                // Field-for-field copy; for example, a web wage with MinTransaction 100 and
                // MaxTransaction 500 yields a business wage with the same bounds.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Name = source.Name;
                destination.Type = source.Type;
                destination.CalculationMethod = source.CalculationMethod;
                destination.PriceOrPercent = source.PriceOrPercent;
                destination.MinTransaction = source.MinTransaction;
                destination.MaxTransaction = source.MaxTransaction;
                destination.MasterType = source.MasterType;
                destination.ServerGuid = source.ServerGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return Task.FromResult(destination);
        }



        public Task<List<WageBusiness>> MapListAsync(string contextGuid, IEnumerable<WageBusiness> source, List<WageBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // List form for WageBusiness sources.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<WageBusiness>> MapListAsync(string contextGuid, IEnumerable<WebWage> source, List<WageBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // List form for WebWage sources; the element type selects this overload.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

    }
}
