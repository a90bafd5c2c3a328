/*
 * Maps SarNakhNumbersBusiness items either onto another SarNakhNumbersBusiness or onto a
 * TafsilNumberBusiness. The first conversion demands a caller-supplied destination and copies the
 * parent link, number and title. The second creates a destination when none is given and turns the
 * textual number into a long. SarNakhMapper uses both, passing a factory-made or freshly
 * constructed destination for each child, and list mapping for either target goes through
 * MapperUtilities.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Global.Tasks;
using PacketParser;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Global.Tasks
{
    public class SarNakhNumbersMapper : IItemAsyncMapper<SarNakhNumbersBusiness, SarNakhNumbersBusiness>, IItemAsyncMapper<SarNakhNumbersBusiness, TafsilNumberBusiness>
    {
        public Task<SarNakhNumbersBusiness> MapAsync(string contextGuid, SarNakhNumbersBusiness source, SarNakhNumbersBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // This check runs before the null-source test and outside the try, so a missing
            // destination throws even when source is null, and that exception is not logged here.
            if (destination == null)
            {
                throw new ArgumentNullException("Please Pass New Destination");
            }

            try
            {
                if (source == null)
                {
                    // With a supplied destination and a null source, null is returned and the
                    // passed object is left unchanged.
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination.ContextGuid = contextGuid;
                destination.SarNakhGuid = source.SarNakhGuid;
                destination.Number = source.Number;
                destination.Title = source.Title;

                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }


        public Task<TafsilNumberBusiness> MapAsync(string contextGuid, SarNakhNumbersBusiness source, TafsilNumberBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new TafsilNumberBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Title = source.Title;
                // Number is text on the source and is converted with the ParseToLong extension,
                // given 0 as its argument. SarNakhGuid is not carried to this target.
                destination.OriginalNumber = source.Number.ParseToLong(0);

                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public Task<List<SarNakhNumbersBusiness>> MapListAsync(string contextGuid, IEnumerable<SarNakhNumbersBusiness> source,
            List<SarNakhNumbersBusiness> destination = null, string tranName = "",
            CancellationToken token = default)
        {

            return MapperUtilities.MapListAsync(source, contextGuid, this, destination , tranName);
        }

        public Task<List<TafsilNumberBusiness>> MapListAsync(string contextGuid, IEnumerable<SarNakhNumbersBusiness> source, List<TafsilNumberBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination , tranName);
        }

        static public SarNakhNumbersMapper Instance { get; private set; } = new SarNakhNumbersMapper();
    }
}
