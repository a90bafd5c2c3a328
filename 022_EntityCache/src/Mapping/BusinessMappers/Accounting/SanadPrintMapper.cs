/*
 * Maps SanadPrint records, with the fields Guid, Modified, Name, Tel, Address, Mob and DateM. It
 * maps from SanadPrintBusiness to WebSanadPrint, from WebSanadPrint to SanadPrintBusiness, and
 * from one SanadPrintBusiness to another. Each item MapAsync returns a completed task from inside
 * its try block: null for a null source, and otherwise the caller's destination or a new one with
 * every listed field overwritten. The three MapListAsync members at the end pass whole sequences
 * to MapperUtilities with this mapper, which routes each element back into the item overload whose
 * types match.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// A SanadPrintBusiness source fits both the web and business overloads, so the destination
    /// argument must be typed for the call to resolve.
    /// </summary>
    public class SanadPrintMapper : IItemAsyncMapper<SanadPrintBusiness, WebSanadPrint>
                                , IItemAsyncMapper<SanadPrintBusiness, SanadPrintBusiness>
                                , IItemAsyncMapper<WebSanadPrint, SanadPrintBusiness>
    {
        /// <summary>
        /// Stateless shared instance; the private setter stops outside code from replacing it.
        /// </summary>
        public static SanadPrintMapper Instance { get; private set; } = new SanadPrintMapper();

        #region IMapper<SanadPrintBusiness, WebSanadPrint>

        /// <summary>
        /// The web form gets the seven fields but no context. A passed destination is overwritten
        /// and returned as the same instance.
        /// </summary>
        public Task<WebSanadPrint> MapAsync(string contextGuid, SanadPrintBusiness source, WebSanadPrint destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    destination = new WebSanadPrint();
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Tel = source.Tel;
                destination.Address = source.Address;
                destination.Mob = source.Mob;
                destination.DateM = source.DateM;

                // The completed task is created only after all assignments succeed, so a failing
                // assignment never yields a partly filled result to the caller.
                return Task.FromResult(destination);
            }
            catch (Exception exp)
            {
                // Logs with an empty message template, then rethrows with `throw;` so the stack
                // trace is preserved.
                Log.Error(exp, "");
                throw;
            }
        }
        #endregion

        #region IMapper<SanadPrintBusiness, SanadPrintBusiness>

        /// <summary>
        /// Copies into a business object. ContextGuid is set to the caller's value before the
        /// fields, whether or not the destination was supplied.
        /// </summary>
        public Task<SanadPrintBusiness> MapAsync(string contextGuid, SanadPrintBusiness source, SanadPrintBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    // The constructor already receives the context. The explicit assignment below
                    // covers destinations that the caller created for some other context.
                    destination = new SanadPrintBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Tel = source.Tel;
                destination.Address = source.Address;
                destination.Mob = source.Mob;
                destination.DateM = source.DateM;

                return Task.FromResult(destination);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }
        #endregion

        #region IMapper<WebSanadPrint, SanadPrintBusiness>

        /// <summary>
        /// Web-to-business copy. It follows the same steps as the business-to-business overload,
        /// reading the fields from WebSanadPrint.
        /// </summary>
        public Task<SanadPrintBusiness> MapAsync(string contextGuid, WebSanadPrint source, SanadPrintBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    destination = new SanadPrintBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Tel = source.Tel;
                destination.Address = source.Address;
                destination.Mob = source.Mob;
                destination.DateM = source.DateM;

                return Task.FromResult(destination);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }
        #endregion

        #region IMapperList<SanadPrintBusiness, SanadPrintBusiness>

        /// <summary>
        /// Each element goes through the business-to-business overload, so every result carries the
        /// given contextGuid.
        /// </summary>
        public Task<List<SanadPrintBusiness>> MapListAsync(string contextGuid, IEnumerable<SanadPrintBusiness> source, List<SanadPrintBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken()) => MapperUtilities.MapListAsync<SanadPrintBusiness, SanadPrintBusiness>(source, contextGuid, this, destination, tranName);
        #endregion

        #region IMapperList<SanadPrintBusiness, WebSanadPrint>

        /// <summary>
        /// Each element goes through the business-to-web overload and carries no context.
        /// </summary>
        public Task<List<WebSanadPrint>> MapListAsync(string contextGuid, IEnumerable<SanadPrintBusiness> source, List<WebSanadPrint> destination = null, string tranName = "", CancellationToken token = new CancellationToken()) => MapperUtilities.MapListAsync<SanadPrintBusiness, WebSanadPrint>(source, contextGuid, this, destination, tranName);
        #endregion


        #region IMapperList<WebSanadPrint, SanadPrintBusiness>

        /// <summary>
        /// Each web record is mapped through the web-to-business overload above.
        /// </summary>
        public Task<List<SanadPrintBusiness>> MapListAsync(string contextGuid, IEnumerable<WebSanadPrint> source, List<SanadPrintBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken()) => MapperUtilities.MapListAsync<WebSanadPrint, SanadPrintBusiness>(source, contextGuid, this, destination, tranName);
        #endregion

    }
}
