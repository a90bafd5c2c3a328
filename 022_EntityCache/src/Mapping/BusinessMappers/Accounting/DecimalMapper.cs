/*
 * Converts records that carry a name, a symbol, a last price and status fields. It maps WebDecimal
 * to DecimalBusiness and back, copies one DecimalBusiness into another, and builds a
 * DecimalBusiness from a WebGoldAndCurrencyReport. Each single-item MapAsync runs synchronously
 * and returns an already completed task. A null source yields null, and a supplied destination is
 * overwritten field by field rather than replaced. The MapListAsync overloads pass whole
 * collections to the MapListAsync extension, with this mapper as the per-item converter, so each
 * of the four interface directions needs a matching item overload here.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.GoldAndCurrency;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// Two overloads take a DecimalBusiness source and differ only in destination type. A direct
    /// call that omits the destination, or passes a bare null, cannot choose between them and will
    /// not compile, so pass a typed destination or call through the interface.
    /// </summary>
    public class DecimalMapper: IItemAsyncMapper<DecimalBusiness,WebDecimal>,
        IItemAsyncMapper<DecimalBusiness,DecimalBusiness>,
        IItemAsyncMapper<WebDecimal,DecimalBusiness>,
        IItemAsyncMapper<WebGoldAndCurrencyReport,DecimalBusiness>
    {
        /// <summary>
        /// Shared instance created once with the type. The class has no fields, so concurrent
        /// callers share no per-call state through it.
        /// </summary>
        public static DecimalMapper Instance { get; private set; } = new();
        /// <summary>
        /// WebDecimal to DecimalBusiness. A caller-supplied destination is updated in place and
        /// returned, so the caller's reference and the result are the same object.
        /// </summary>
        public Task<DecimalBusiness> MapAsync(string contextGuid, WebDecimal source, DecimalBusiness destination = null,
            string tranName = "",  CancellationToken token = default)
        {
            try
            {
                // Null in gives null out, not an exception. The completed task carries null, so
                // callers must check the result.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Only a missing destination causes a new DecimalBusiness, built with the same
                // contextGuid. An existing destination keeps its identity.
                if (destination==null)
                    destination = new DecimalBusiness(contextGuid);
                // Assigned even when the constructor already received contextGuid, because a
                // reused destination may carry a different context that must be replaced.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Country = source.Country ;
                destination.Description = source.Description ;
                destination.Status = source.Status;
                destination.Abstract = source.Abstract;
                destination.LastUpdate = source.LastUpdate;
                destination.LastPrice = source.LastPrice;
                destination.IconIndex = source.IconIndex;
                destination.Symbol = source.Symbol;
                return Task.FromResult(destination);
            }
            catch (Exception exp)
            {
                // Logs with an empty message template and rethrows with the original stack.
                // Because this method is not async, the exception reaches the caller directly
                // instead of as a faulted task.
                Log.Error(exp,"");
                throw;
            }
        }


        /// <summary>
        /// Business-to-business copy of the same eleven fields plus the context. The result is a
        /// separate object unless the caller passes the source itself as destination.
        /// </summary>
        public Task<DecimalBusiness> MapAsync(string contextGuid, DecimalBusiness source, DecimalBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination==null)
                    destination = new DecimalBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Country = source.Country ;
                destination.Description = source.Description ;
                destination.Status = source.Status;
                destination.Abstract = source.Abstract;
                destination.LastUpdate = source.LastUpdate;
                destination.LastPrice = source.LastPrice;
                destination.IconIndex = source.IconIndex;
                destination.Symbol = source.Symbol;
                return Task.FromResult(destination);
            }
            catch (Exception exp)
            {
                Log.Error(exp,"");
                throw;
            }
        }

        /// <summary>
        /// Business to WebDecimal. Only the eleven shared fields are copied and no context is
        /// written, because the assignments below set nothing beyond those fields.
        /// </summary>
        public Task<WebDecimal> MapAsync(string contextGuid, DecimalBusiness source, WebDecimal destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Same effect as the null checks in the other overloads: a new WebDecimal is made
                // only when none was supplied.
                destination ??= new WebDecimal();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Country = source.Country ;
                destination.Description = source.Description ;
                destination.Status = source.Status;
                destination.Abstract = source.Abstract;
                destination.LastUpdate = source.LastUpdate;
                destination.LastPrice = source.LastPrice;
                destination.IconIndex = source.IconIndex;
                destination.Symbol = source.Symbol;
                return Task.FromResult(destination);
            }
            catch (Exception exp)
            {
                Log.Error(exp,"");
                throw;
            }
        }

        /// <summary>
        /// Builds a business record from a report instead of copying one. Identity, timestamps and
        /// fields the report lacks are generated or defaulted rather than read from the source.
        /// </summary>
        public Task<DecimalBusiness> MapAsync(string contextGuid, WebGoldAndCurrencyReport source, DecimalBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new DecimalBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                // A fresh Guid on every call, even for a supplied destination. Mapping the same
                // report twice yields two records with different Guids, and a reused destination
                // loses its old Guid.
                destination.Guid = Guid.NewGuid();
                // Local time, read separately here and for LastUpdate below, so the two values can
                // differ by the time between the two reads.
                destination.Modified = DateTime.Now;
                destination.Name = source.PersianName;
                // Fixed defaults for values the report does not supply: empty Country and
                // Description, Status true and IconIndex 0. Any earlier values on a reused
                // destination are replaced.
                destination.Country = "";
                destination.Description = "";
                destination.Status = true;
                destination.Abstract = source.Sign;
                destination.LastUpdate = DateTime.Now;
                // The report's Price becomes LastPrice, while its Sign goes to Abstract and its
                // Namad to Symbol.
                destination.LastPrice = source.Price ;
                destination.IconIndex = 0;
                destination.Symbol = source.Namad;
                return Task.FromResult(destination);
            }
            catch (Exception exp)
            {
                Log.Error(exp,"");
                throw;
            }
        }
        /// <summary>
        /// Each list overload differs only by element types. Those types select which MapAsync
        /// overload the extension calls for every item.
        /// </summary>
        public Task<List<DecimalBusiness>> MapListAsync(string contextGuid, IEnumerable<WebDecimal> source, List<DecimalBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid,this,destination, tranName);
        }

        public Task<List<DecimalBusiness>> MapListAsync(string contextGuid, IEnumerable<DecimalBusiness> source, List<DecimalBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {   
            return source.MapListAsync(contextGuid,this,destination, tranName);
        }

        public Task<List<WebDecimal>> MapListAsync(string contextGuid, IEnumerable<DecimalBusiness> source, List<WebDecimal> destination= null,
            string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid,this,destination, tranName);
        }

        public Task<List<DecimalBusiness>> MapListAsync(string contextGuid, IEnumerable<WebGoldAndCurrencyReport> source,
            List<DecimalBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid,this,destination, tranName);
        }
    }
}
