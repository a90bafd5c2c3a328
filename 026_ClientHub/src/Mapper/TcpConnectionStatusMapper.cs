/*
 * Converts a connection status held in a mapper container into the PacketParser connection-state
 * enum, either one item at a time or as a list. MapAsync does the conversion with a switch, and
 * MapListAsync hands the whole list to MapperUtilities together with this mapper.
 */
using PacketParser.Mapping;
using PacketParser.Scale;
using Serilog;
using System;
using System.Threading.Tasks;

namespace ClientHub.Mapper
{
    public class TcpConnectionStatusMapper : IItemAsyncMapper<MapperItemContainer<ConnectionStatus>, MapperItemContainer<PacketParser.Entities.EnConnectionState>>
    {
        /// <summary>
        /// One shared instance is enough because the mapper keeps no state between calls.
        /// </summary>
        public static TcpConnectionStatusMapper Instance { get; private set; } = new TcpConnectionStatusMapper();

        public Task<MapperItemContainer<PacketParser.Entities.EnConnectionState>> MapAsync(string contextGuid, MapperItemContainer<ConnectionStatus> source, MapperItemContainer<PacketParser.Entities.EnConnectionState> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            // A new container is created only when the caller passes none, so a caller can either
            // supply a container to fill or let the mapper allocate one.
            if (destination == null) destination = new MapperItemContainer<PacketParser.Entities.EnConnectionState>();
            try
            {
                // Only Connected, Connecting and Disconnected are matched; any other source value
                // leaves destination.Value as it was, whether that is a caller-supplied value or a
                // fresh container's default.
                switch (source.Value)
                {
                    case ConnectionStatus.Connected: destination.Value = PacketParser.Entities.EnConnectionState.Connected; break;
                    case ConnectionStatus.Connecting: destination.Value = PacketParser.Entities.EnConnectionState.Connecting; break;
                    case ConnectionStatus.Disconnected: destination.Value = PacketParser.Entities.EnConnectionState.Disconnected; break;
                }
                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return null;
        }

        public Task<System.Collections.Generic.List<MapperItemContainer<PacketParser.Entities.EnConnectionState>>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<MapperItemContainer<ConnectionStatus>> source, System.Collections.Generic.List<MapperItemContainer<PacketParser.Entities.EnConnectionState>> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            // Delegates the list to MapperUtilities with the context, this mapper, the optional
            // destination list and the transaction name; the 20 is passed on as given.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
