/*
 * Turns a parser connection status into the client's connection-state enum, for one container or
 * for a list. One shared instance does the work, and list mapping is delegated to MapperUtilities
 * with this mapper passed in.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.Scale;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.Mapper
{
    public class TcpConnectionStatusMapper :
        IItemAsyncMapper<MapperItemContainer<ConnectionStatus>, MapperItemContainer<EnConnectionState>>
    {
        /// <summary>
        /// Shared instance. The class keeps no per-call state, so one object serves all callers.
        /// </summary>
        public static TcpConnectionStatusMapper Instance { get; private set; } = new TcpConnectionStatusMapper();
        public Task<MapperItemContainer<EnConnectionState>> MapAsync(string contextGuid,
            MapperItemContainer<ConnectionStatus> source,
            MapperItemContainer<EnConnectionState> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            // Reuses the caller's container when one is given. A status that matches none of the
            // cases below leaves its Value as it was.
            destination ??= new();
            try
            {
                switch (source.Value)
                {
                    case ConnectionStatus.Connected:
                        // Connected is the one case that is renamed: it becomes BootConnected,
                        // while the other two keep their names.
                        destination.Value = EnConnectionState.BootConnected;
                        break;
                    case ConnectionStatus.OnlyAddress:
                        destination.Value = EnConnectionState.OnlyAddress;
                        break;
                    case ConnectionStatus.NotConnected:
                        destination.Value = EnConnectionState.NotConnected;
                        break;
                }
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // A null source throws at source.Value and ends up here, where the exception is
                // logged rather than rethrown.
                WebErrorLog.Instance.StartLog(ex);
            }

            return null;
        }

        public Task<List<MapperItemContainer<EnConnectionState>>> MapListAsync(string contextGuid,
            IEnumerable<MapperItemContainer<ConnectionStatus>> source, List<MapperItemContainer<EnConnectionState>> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
