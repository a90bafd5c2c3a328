/*
 * Maps bazaryab-customer links into BazaryabCustBusiness, either from another BazaryabCustBusiness
 * or from a WebBazaryabCust. Both directions copy the same five link fields and stamp the caller's
 * context. Each MapAsync overload returns null for a null source, creates a destination bound to
 * contextGuid when none is given, logs and rethrows exceptions, and returns a completed task. The
 * MapListAsync overloads hand sequences to the shared extension together with this mapper.
 */
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;

namespace EntityCache.Mapping.BusinessMappers
{
    public partial class BazaryabCustMapper :
        IItemAsyncMapper<BazaryabCustBusiness, WebBazaryabCust>,
        IItemAsyncMapper<BazaryabCustBusiness, BazaryabCustBusiness>,
        IItemAsyncMapper<WebBazaryabCust, BazaryabCustBusiness>
    {
        /// <summary>
        /// Single shared instance, created once when the type is initialized.
        /// </summary>
        public static BazaryabCustMapper Instance { get; private set; } = new BazaryabCustMapper();

        /// <summary>
        /// Business-to-web list overload; each element is converted through this mapper's
        /// business-to-web item mapping via the shared extension.
        /// </summary>
        public Task<List<WebBazaryabCust>> MapListAsync(string contextGuid, IEnumerable<BazaryabCustBusiness> source, List<WebBazaryabCust> destination = null, string tranName = "", CancellationToken token = default) => source.MapListAsync(contextGuid, this, destination, tranName);


        /// <summary>
        /// Copies one business link onto another, and tranName and token are not read.
        /// </summary>
        public Task<BazaryabCustBusiness> MapAsync(string contextGuid, BazaryabCustBusiness source, BazaryabCustBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null even if a destination was passed, and that
                // destination is left unchanged.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination is filled in place and returned; a new one is created
                // already bound to the caller's context.
                if (destination == null)
                {
                    destination = new BazaryabCustBusiness(contextGuid);
                }

                // ContextGuid comes from the argument, so a reused destination moves to the
                // caller's context rather than the source's.
                destination.ContextGuid = contextGuid;
                destination.BazaryabGuid = source.BazaryabGuid;
                destination.CustGuid = source.CustGuid;
                destination.Guid = source.Guid;
                destination.Description = source.Description;
                destination.MantagheGuid = source.MantagheGuid;
            }
            catch (Exception e)
            {

                // Logged, then rethrown with throw; so the original stack trace reaches the
                // caller.
                Serilog.Log.Error(e, "");
                throw;
            }

            return Task.FromResult(destination);

        }

        public Task<List<BazaryabCustBusiness>> MapListAsync(string contextGuid, IEnumerable<BazaryabCustBusiness> source, List<BazaryabCustBusiness> destination = null, string tranName = "", CancellationToken token = default) => source.MapListAsync(contextGuid, this, destination, tranName);

        /// <summary>
        /// Web-to-business direction, which assigns exactly the same fields as the business copy
        /// above, with ContextGuid again taken from the argument.
        /// </summary>
        public Task<BazaryabCustBusiness> MapAsync(string contextGuid, WebBazaryabCust source, BazaryabCustBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new BazaryabCustBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.BazaryabGuid = source.BazaryabGuid;
                destination.CustGuid = source.CustGuid;
                destination.Guid = source.Guid;
                destination.Description = source.Description;
                destination.MantagheGuid = source.MantagheGuid;
            }
            catch (Exception e)
            {

                Serilog.Log.Error(e, "");
                throw;
            }

            return Task.FromResult(destination);

        }


        /// <summary>
        /// Web-to-business list overload that uses the item mapping above through the shared
        /// extension.
        /// </summary>
        public Task<List<BazaryabCustBusiness>> MapListAsync(string contextGuid, IEnumerable<WebBazaryabCust> source, List<BazaryabCustBusiness> destination = null, string tranName = "", CancellationToken token = default) => source.MapListAsync(contextGuid, this, destination, tranName);
    }
}
