/*
 * Maps production summary detail rows between TolidSummaryDetailBusiness and
 * WebTolidSummaryDetail, and copies one business row onto another. Every MapAsync does its work
 * synchronously and returns it through Task.FromResult. A null source yields a null result, and a
 * missing destination is created, bound to the context for business targets. The MapListAsync
 * overloads call the sequence extension with this mapper so each element goes through the matching
 * item overload's logic.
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
    /// Both overloads taking a TolidSummaryDetailBusiness source differ only by destination type,
    /// so direct callers must pass a typed destination to select one.
    /// </summary>
    public class TolidSummaryDetailMapper : IItemAsyncMapper<TolidSummaryDetailBusiness, WebTolidSummaryDetail>,
        IItemAsyncMapper<TolidSummaryDetailBusiness, TolidSummaryDetailBusiness>,
        IItemAsyncMapper<WebTolidSummaryDetail, TolidSummaryDetailBusiness>
    {
        /// <summary>
        /// One shared instance, created at type initialisation and replaceable only from inside the
        /// class.
        /// </summary>
        public static TolidSummaryDetailMapper Instance { get; private set; } = new();

        /// <summary>
        /// Business row to web object; the web target receives no context guid.
        /// </summary>
        public Task<WebTolidSummaryDetail?> MapAsync(string contextGuid, TolidSummaryDetailBusiness? source,
            WebTolidSummaryDetail? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Returns a completed task carrying null before anything else happens, so a
                // supplied destination is not modified.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Creates the web object only when the caller gave none; otherwise that instance
                // is overwritten and returned.
                destination ??= new WebTolidSummaryDetail();


                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ProductGuid = source.ProductGuid;
                destination.DepotGuid = source.DepotGuid;
                destination.TolidGuid = source.TolidGuid;
                destination.RealAmount = source.RealAmount;
                destination.AvailableAmount = source.AvailableAmount;
                destination.ProducedAmount = source.ProducedAmount;
                // MasterGuid is the last field copied; the amounts are transferred as stored, with
                // no arithmetic.
                destination.MasterGuid=source.MasterGuid;
            }
            catch (Exception exception)
            {
                // Since the method is not async, an exception is logged and rethrown synchronously
                // to the caller instead of arriving as a faulted task.
                Log.Error(exception, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Copies a business row onto another of the same type. A fresh copy of row X has X's Guid,
        /// amounts and MasterGuid, and the caller's context.
        /// </summary>
        public Task<TolidSummaryDetailBusiness?> MapAsync(string contextGuid, TolidSummaryDetailBusiness? source,
            TolidSummaryDetailBusiness? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }


                destination ??= new TolidSummaryDetailBusiness(contextGuid);

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ProductGuid = source.ProductGuid;
                destination.DepotGuid = source.DepotGuid;
                destination.TolidGuid = source.TolidGuid;
                destination.RealAmount = source.RealAmount;
                destination.AvailableAmount = source.AvailableAmount;
                destination.ProducedAmount = source.ProducedAmount;
                destination.MasterGuid=source.MasterGuid;
                // The context comes from the parameter, overriding the source's, so the copy
                // belongs to the caller's context.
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
        /// Web object back to business row; the context guid is supplied by the caller because it
        /// is taken from the parameter.
        /// </summary>
        public Task<TolidSummaryDetailBusiness?> MapAsync(string contextGuid, WebTolidSummaryDetail? source,
            TolidSummaryDetailBusiness? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }


                // A new business row is bound to the context at construction, and the same value
                // is assigned again below.
                destination ??= new TolidSummaryDetailBusiness(contextGuid);

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ProductGuid = source.ProductGuid;
                destination.DepotGuid = source.DepotGuid;
                destination.TolidGuid = source.TolidGuid;
                destination.RealAmount = source.RealAmount;
                destination.AvailableAmount = source.AvailableAmount;
                destination.ProducedAmount = source.ProducedAmount;
                destination.MasterGuid=source.MasterGuid;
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
        public Task<List<WebTolidSummaryDetail>> MapListAsync(string contextGuid,
            IEnumerable<TolidSummaryDetailBusiness>? source, List<WebTolidSummaryDetail>? destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName: tranName);
        }

        public Task<List<TolidSummaryDetailBusiness>> MapListAsync(string contextGuid,
            IEnumerable<TolidSummaryDetailBusiness>? source, List<TolidSummaryDetailBusiness>? destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName: tranName);
        }

        public Task<List<TolidSummaryDetailBusiness>> MapListAsync(string contextGuid,
            IEnumerable<WebTolidSummaryDetail>? source, List<TolidSummaryDetailBusiness>? destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName: tranName);
        }
    }
}
