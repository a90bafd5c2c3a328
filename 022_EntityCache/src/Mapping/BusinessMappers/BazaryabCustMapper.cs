/*
 * Maps bazaryab-customer links into BazaryabCustBusiness, either from another BazaryabCustBusiness
 * or from a WebBazaryabCust, copying five link fields and stamping the caller's context. Each
 * MapAsync overload returns null for a null source and otherwise fills the given destination, or
 * one created with contextGuid. The result is returned in a completed task, and exceptions are
 * logged through Serilog and rethrown. The list overloads route sequences through MapperUtilities
 * with this mapper as the item mapper.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    public class BazaryabCustMapper :
        IItemAsyncMapper<BazaryabCustBusiness, BazaryabCustBusiness>,
        IItemAsyncMapper<WebBazaryabCust, BazaryabCustBusiness>
    {
        /// <summary>
        /// Shared instance; the class declares no fields, so one object serves every caller.
        /// </summary>
        public static BazaryabCustMapper Instance { get; private set; } = new BazaryabCustMapper();

        /// <summary>
        /// Business-to-business copy; the work is synchronous, and tranName and token are not read.
        /// </summary>
        public Task<BazaryabCustBusiness> MapAsync(
            string contextGuid,
            BazaryabCustBusiness source,
            BazaryabCustBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // A null source yields null regardless of the destination argument, which is left
                // untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A passed destination is updated in place and returned as the same instance.
                if (destination == null)
                    destination = new BazaryabCustBusiness(contextGuid);
                // ContextGuid is taken from the argument, not the source, so a reused destination
                // switches to the caller's context.
                destination.ContextGuid = contextGuid;
                destination.BazaryabGuid = source.BazaryabGuid;
                destination.CustGuid = source.CustGuid;
                destination.Guid = source.Guid;
                destination.Description = source.Description;
                destination.MantagheGuid = source.MantagheGuid;

                // Returned inside the try, so a setter failure is logged before it propagates.
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logged, then rethrown with throw; so callers see the original exception and
                // stack trace.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<BazaryabCustBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<BazaryabCustBusiness> source,
            List<BazaryabCustBusiness> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            // Passes the sequence, context, destination list and tranName to MapperUtilities with
            // explicit type arguments.
            return MapperUtilities.MapListAsync<BazaryabCustBusiness, BazaryabCustBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Web-to-business direction, which assigns the same five link fields and context as the
        /// business copy above.
        /// </summary>
        public Task<BazaryabCustBusiness> MapAsync(
            string contextGuid,
            WebBazaryabCust source,
            BazaryabCustBusiness destination = null,
            string tranName = "",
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
                    destination = new BazaryabCustBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.BazaryabGuid = source.BazaryabGuid;
                destination.CustGuid = source.CustGuid;
                destination.Guid = source.Guid;
                destination.Description = source.Description;
                destination.MantagheGuid = source.MantagheGuid;

                // The result is returned from inside the try, so any failure during the copy is
                // logged first.
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<BazaryabCustBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<WebBazaryabCust> source,
            List<BazaryabCustBusiness> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            // Web-to-business list mapping through MapperUtilities, with each element converted by
            // the item overload above.
            return MapperUtilities.MapListAsync<WebBazaryabCust, BazaryabCustBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
