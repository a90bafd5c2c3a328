/*
 * Clones a TTMS detail business object into another one under the caller's context. MapAsync
 * copies a fixed set of properties synchronously. MapListAsync gives the sequence and this mapper
 * to MapperUtilities, and type inference picks the generic arguments.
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
    public class TTMSDetailMapper : IItemAsyncMapper<TTMSDetBusiness, TTMSDetBusiness>
    {

        #region Singleton Pattern
        public static TTMSDetailMapper Instance { get; private set; } = new TTMSDetailMapper();
        #endregion
        #region Mapping Code
        /// <summary>
        /// A null source short-circuits to a completed task holding null. Otherwise the destination
        /// is either created or reused and filled in place.
        /// </summary>
        public Task<TTMSDetBusiness> MapAsync(string contextGuid, TTMSDetBusiness source, TTMSDetBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A newly built detail gets its context through the constructor. A reused one gets
                // it only from the assignment at the end.
                if (destination == null)
                {
                    destination = new TTMSDetBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.Description = source.Description;
                destination.MasterGuid = source.MasterGuid;
                // The context is taken from the parameter, so copying a source from context "A"
                // with contextGuid "B" leaves "B" on the destination.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
            // The exception path never reaches this line, because the catch logs through Serilog
            // and then rethrows.
            return Task.FromResult(destination);
        }

        #endregion
        #region Mapping List

        public Task<List<TTMSDetBusiness>> MapListAsync(string contextGuid, IEnumerable<TTMSDetBusiness> source, List<TTMSDetBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The source and destination types are enough to infer the generic arguments, so none
            // are written here.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        #endregion
    }
}
