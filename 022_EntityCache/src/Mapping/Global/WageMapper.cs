/*
 * Builds or refreshes a WageBusiness from either another WageBusiness or a WebWage, copying the
 * same eleven fields in both directions. These are identity, status, name, type, calculation
 * method, price or percent, minimum and maximum transaction, master type and server. The caller's
 * context is used only when a new destination must be constructed, and is passed to its
 * constructor. Each mapping completes synchronously inside a logging try block and returns a
 * finished task. Lists go to a MapListAsync extension on the source, with this mapper for the
 * items.
 */
using EntityCache.Business.Global;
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
        #region  -- Instances --

        /// <summary>
        /// The public setter lets other code replace the shared mapper for every later user of
        /// Instance.
        /// </summary>
        public static WageMapper Instance { get; set; } = new WageMapper();

        #endregion

        #region  -- Mapping --

        public Task<WageBusiness> MapAsync(string contextGuid, WageBusiness source, WageBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Null source yields null; the destination argument is dropped.
                if (source == null) //source == null
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    // The only place contextGuid is used; a supplied destination keeps whatever
                    // context it already had.
                    destination = new WageBusiness(contextGuid);
                }

                // Values are copied as given, with no range check on PriceOrPercent or the
                // transaction bounds.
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
                // Logged with an empty message and rethrown unchanged.
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// The web-to-business overload, copying the same eleven fields as the one above.
        /// </summary>
        public Task<WageBusiness> MapAsync(string contextGuid, WebWage source, WageBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null web source produces null.
                if (source == null) //source == null
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    // Constructed with the caller's context only when no destination was passed.
                    destination = new WageBusiness(contextGuid);
                }

                // Straight copy; for example, PriceOrPercent 2.5 on the web wage becomes 2.5 on
                // the business wage.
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
                Log.Error(ex, "");
            }
            return Task.FromResult(destination);
        }

        public Task<List<WageBusiness>> MapListAsync(string contextGuid, IEnumerable<WageBusiness> source, List<WageBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // WageBusiness list mapping through the extension method.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        public Task<List<WageBusiness>> MapListAsync(string contextGuid, IEnumerable<WebWage> source, List<WageBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // WebWage list mapping; the source element type selects this overload.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        #endregion

    }
}
