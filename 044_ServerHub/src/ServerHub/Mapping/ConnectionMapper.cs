/*
 * Copies connection details between ClsConnectionData and ConnectionData in both directions,
 * through one shared Instance that holds no state. Each MapAsync copies the same nineteen
 * properties one by one and awaits nothing, so its task is already complete on return. The
 * MapListAsync overloads hand a whole sequence, together with this mapper, to the MapListAsync
 * extension. Any exception during a copy is logged through WebErrorLog and swallowed, so a caller
 * can get back a partly filled object instead of an error.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Mapping;
using ServerHub.Connection;
using PacketParser.Entities;
using PacketParser.Entities.Utility;

namespace ServerHub.Mapping
{
    public class ConnectionMapper : IItemAsyncMapper<ClsConnectionData, ConnectionData>, IItemAsyncMapper<ConnectionData, ClsConnectionData>
    {

        
        
        /// <summary>
        /// Single shared mapper; the private setter keeps other code from replacing it.
        /// </summary>
        public static ConnectionMapper Instance { get; private set; } = new ConnectionMapper();


        public async Task<ConnectionData> MapAsync(string contextGuid, ClsConnectionData source,
            ConnectionData destination = null, string tranName = "")
        {
            try
            {
                // A null source yields null even when a destination was passed in; that object is
                // left as it was and not returned.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                
                
                // The destination is typed ConnectionData but a ClsConnectionData is created,
                // which compiles because ClsConnectionData is assignable to ConnectionData;
                // callers passing no destination therefore get that type back.
                if(destination == null) destination = new ClsConnectionData();
                
                
                destination.UserDepGuid = source.UserDepGuid;
                destination.AndroidIme = source.AndroidIme;
                destination.ClientVersion = source.ClientVersion;
                destination.CompressedMode = source.CompressedMode;
                destination.ConnectionStartTime = source.ConnectionStartTime;
                destination.Context = source.Context;
                destination.CustomerTafsilGuid = source.CustomerTafsilGuid;
                destination.DbGuid = source.DbGuid;
                destination.DepId = source.DepId;
                destination.Guid = source.Guid;
                destination.HashId = source.HashId;
                destination.Ip = source.Ip;
                destination.LkSerial = source.LkSerial;
                destination.Source = source.Source;
                destination.TotalRecivedBytes = source.TotalRecivedBytes;
                destination.TotalRecivedForDisplay = source.TotalRecivedForDisplay;
                destination.UserAccGuid = source.UserAccGuid;
                destination.UserAccId = source.UserAccId;
                destination.UserId = source.UserId;                
            }
            catch (Exception e)
            {
                // Logged and swallowed: properties assigned before the failure keep their new
                // values, and the rest keep whatever destination already held.
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
            
            return destination;
        }

        public Task<List<ConnectionData>> MapListAsync(string contextGuid, IEnumerable<ClsConnectionData> source, List<ConnectionData> destination = null, string tranName = "") => source.MapListAsync(contextGuid, this,destination,tranName);

        /// <summary>
        /// Reverse direction of the overload above, copying the same property list onto a
        /// ClsConnectionData.
        /// </summary>
        public async Task<ClsConnectionData> MapAsync(string contextGuid, ConnectionData source,
            ClsConnectionData destination = null, string tranName = "")
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                
                
                if(destination == null) destination = new ClsConnectionData();

                destination.UserDepGuid = source.UserDepGuid;
                destination.AndroidIme = source.AndroidIme;
                destination.ClientVersion = source.ClientVersion;
                destination.CompressedMode = source.CompressedMode;
                destination.ConnectionStartTime = source.ConnectionStartTime;
                destination.Context = source.Context;
                destination.CustomerTafsilGuid = source.CustomerTafsilGuid;
                destination.DbGuid = source.DbGuid;
                destination.DepId = source.DepId;
                destination.Guid = source.Guid;
                destination.HashId = source.HashId;
                destination.Ip = source.Ip;
                destination.LkSerial = source.LkSerial;
                destination.Source = source.Source;
                destination.TotalRecivedBytes = source.TotalRecivedBytes;
                destination.TotalRecivedForDisplay = source.TotalRecivedForDisplay;
                destination.UserAccGuid = source.UserAccGuid;
                destination.UserAccId = source.UserAccId;
                destination.UserId = source.UserId;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
            
            return destination;
        }

        /// <summary>
        /// Same delegation as the other MapListAsync, for the reverse direction; unlike the compact
        /// mappers, this one does not check for a null source before delegating.
        /// </summary>
        public Task<List<ClsConnectionData>> MapListAsync(string contextGuid, IEnumerable<ConnectionData> source, List<ClsConnectionData> destination = null, string tranName = "") => source.MapListAsync(contextGuid, this,destination,tranName);
        
        
    }
}
