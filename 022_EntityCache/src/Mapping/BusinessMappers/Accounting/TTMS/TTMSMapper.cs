/*
 * Clones a TTMS business object into another under the caller's context. A fixed set of header
 * properties is copied synchronously and wrapped in a completed task. The list form relies on
 * MapperUtilities with inferred type arguments.
 */
using EntityCache.Business.Accounting.TTMS;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting.TTMS
{
    public class TTMSMapper : IItemAsyncMapper<TTMSBusiness, TTMSBusiness>
    {

        #region Singleton Pattern
        public static TTMSMapper Instance { get; private set; } = new TTMSMapper();
        #endregion
        #region Mapping Code
        /// <summary>
        /// The copy is synchronous. The token is not consulted, so cancelling it does not stop a
        /// mapping that has already started.
        /// </summary>
        public Task<TTMSBusiness> MapAsync(string contextGuid, TTMSBusiness source, TTMSBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // The constructor gives a new object its context, and a reused object is handled
                // by the assignment at the end.
                if (destination == null)
                {
                    destination = new TTMSBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.DateM = source.DateM;
                destination.FilePath= source.FilePath;
                destination.Priod= source.Priod;
                destination.Year= source.Year;
                destination.State= source.State;
                // The context always comes from the parameter, replacing whatever a reused
                // destination held before.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
            return Task.FromResult(destination);
        }

        #endregion
        #region Mapping List

        public Task<List<TTMSBusiness>> MapListAsync(string contextGuid, IEnumerable<TTMSBusiness> source, List<TTMSBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The generic arguments are inferred from the source sequence and the destination list
            // types.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        #endregion
    }
}
