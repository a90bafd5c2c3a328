/*
 * Copies a VisitorCityBusiness, which links a VisitorGuid to a CityGuid with an IsChecked flag,
 * into a new or supplied instance bound to contextGuid. Single items go through MapAsync.
 * Sequences go to MapperUtilities.MapListAsync, which receives this mapper.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class VisitorCityMapper : PacketParser.Mapping.IItemAsyncMapper<VisitorCityBusiness, VisitorCityBusiness>
    {
        public static VisitorCityMapper Instance { get; private set; } = new VisitorCityMapper();
        public System.Threading.Tasks.Task<VisitorCityBusiness> MapAsync(string contextGuid, VisitorCityBusiness source, VisitorCityBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {

                if (source == null) { destination = null; return Task.FromResult(destination); }
                // A new destination gets contextGuid through its constructor. The ContextGuid
                // assignment below covers the case where the destination came from the caller.
                if (destination == null) { destination = new VisitorCityBusiness(contextGuid); }
                #region BaseEntity Map
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                #endregion BaseEntity Map
                destination.VisitorGuid = source.VisitorGuid;
                destination.CityGuid = source.CityGuid;
                // Only the fields listed here are copied. A property added to VisitorCityBusiness
                // stays at its default on a new destination, or keeps its old value on a supplied
                // one, until a line for it is added here.
                destination.IsChecked = source.IsChecked;

            }
            catch (Exception ex)
            { Log.Error(ex, ""); throw; }
            return Task.FromResult(destination);
        }
        public Task<List<VisitorCityBusiness>> MapListAsync(string contextGuid, IEnumerable<VisitorCityBusiness> source, List<VisitorCityBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
