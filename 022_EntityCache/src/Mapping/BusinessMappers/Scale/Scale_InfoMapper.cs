/*
 * Copies a Scale_InfoBusiness into a new or supplied instance stamped with contextGuid. The copy
 * covers connection settings (IP, PortNumber, ConnectionType, TimerInterval), identity (Name,
 * Model, Serial, ScaleGuid), shop and message text, accounting fields and the Deleted and MNGLock
 * flags. MapAsync fills the destination and returns it in a completed task. MapListAsync hands a
 * sequence and this mapper to MapperUtilities.MapListAsync.
 */
using EntityCache.Business.Scale;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Scale
{
    public class Scale_InfoMapper : PacketParser.Mapping.IItemAsyncMapper<Scale_InfoBusiness, Scale_InfoBusiness>
    {
        public static Scale_InfoMapper Instance { get; private set; } = new Scale_InfoMapper();
        public Task<Scale_InfoBusiness> MapAsync(string contextGuid, Scale_InfoBusiness source, Scale_InfoBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {

                if (source == null) { destination = null; return Task.FromResult(destination); }
                // Without a supplied destination, a fresh one is built with contextGuid. With one,
                // that object is filled in place and returned.
                if (destination == null) { destination = new Scale_InfoBusiness(contextGuid); }

                destination.ScaleGuid = source.ScaleGuid;
                destination.PortNumber = source.PortNumber;
                destination.TimerInterval = source.TimerInterval;
                destination.Name = source.Name;
                destination.ScaleGuid = source.ScaleGuid;
                // Deleted is copied like any other field, so a record marked deleted in the source
                // stays marked in the destination; this mapper does no filtering.
                destination.Deleted = source.Deleted;
                destination.IP = source.IP;
                destination.EndMessage = source.EndMessage;
                destination.ShopName = source.ShopName;
                destination.AccountingMemory = source.AccountingMemory;
                destination.AccountingDivision = source.AccountingDivision;
                // The Accounting fields (memory, division, IP, date and ID) are copied with no
                // checks, so the destination's accounting setup mirrors the source at the moment
                // of mapping.
                destination.AccountingIP = source.AccountingIP;
                destination.MNGLock = source.MNGLock;
                destination.FactorNumber = source.FactorNumber;
                destination.ConnectionType = source.ConnectionType;
                destination.Model = source.Model;
                destination.Serial = source.Serial;
                destination.Description = source.Description;
                destination.AccountingDate = source.AccountingDate;
                destination.Guid = source.Guid;
                destination.AccountingID = source.AccountingID;
                // ContextGuid comes from the argument rather than from source, so the copy belongs
                // to the caller's context.
                destination.ContextGuid = contextGuid;

            }
            catch (Exception ex)
            { Log.Error(ex, ""); throw; }
            return Task.FromResult(destination);
        }
        public Task<List<Scale_InfoBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_InfoBusiness> source, List<Scale_InfoBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
