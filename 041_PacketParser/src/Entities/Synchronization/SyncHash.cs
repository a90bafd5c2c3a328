/*
 * Holds a hash byte buffer together with its integer identifier.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using PacketParser.BusinessLayer;
using System.Collections.Concurrent;
using Newtonsoft.Json;



namespace PacketParser.Entities.Synchronization;

public class SyncHash
{
    

    public byte[] HashData { get; set; }
    public int HashId { get; set; }
}
