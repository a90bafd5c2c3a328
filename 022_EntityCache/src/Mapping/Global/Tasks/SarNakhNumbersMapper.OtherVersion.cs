/*
 * Maps a SarNakh number entry in two ways: copying it onto a SarNakhNumbersBusiness supplied by
 * the caller, or converting it into a TafsilNumberBusiness whose OriginalNumber is parsed from
 * Number. SarNakhMapper uses the first when rebuilding a SarNakh record and the second when
 * turning one into a customer. Both return null for a null source, and both log and then rethrow
 * errors raised inside their try blocks.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global.Tasks;

namespace EntityCache.Mapping.Global.Tasks
{
    public class SarNakhNumbersMapper : PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Global.Tasks.SarNakhNumbersBusiness, SarNakhNumbersBusiness>
        , PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Global.Tasks.SarNakhNumbersBusiness, TafsilNumberBusiness>
    {
        /// <summary>
        /// This is a single shared instance with no instance fields, so calls from both
        /// SarNakhMapper paths can use it.
        /// </summary>
        public static SarNakhNumbersMapper Instance { get; private set; } = new SarNakhNumbersMapper();
        public Task<SarNakhNumbersBusiness> MapAsync(string contextGuid, SarNakhNumbersBusiness source, SarNakhNumbersBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // This overload never builds a destination. The check runs outside the try, so the
            // exception skips WebErrorLog.
            if (destination == null)
                throw new ArgumentNullException("Please Pass New Destination");
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Values are written into the instance that was passed in, and that same instance
                // is returned.
                destination.ContextGuid = contextGuid;
                destination.SarNakhGuid = source.SarNakhGuid;
                destination.Number = source.Number;
                destination.Title = source.Title;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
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

                // Unlike the copy overload, this one creates a TafsilNumberBusiness when none is
                // passed. Only Title and the parsed number are carried over; SarNakhGuid is not.
                if (destination == null)
                    destination = new EntityCache.Business.Accounting.TafsilNumberBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Title = source.Title;
                destination.OriginalNumber = PacketParser.Utilities.ParseToLong(source.Number, 0);
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public Task<List<SarNakhNumbersBusiness>> MapListAsync(string contextGuid, IEnumerable<SarNakhNumbersBusiness> source,
            List<SarNakhNumbersBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Like the single-item overloads, the two list methods differ only in the destination list
        /// type, which selects the matching mapping.
        /// </summary>
        public Task<List<TafsilNumberBusiness>> MapListAsync(string contextGuid, IEnumerable<SarNakhNumbersBusiness> source, List<TafsilNumberBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
