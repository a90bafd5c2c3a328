/*
 * Describes a disposable form context with a connection string, a context guid, a system and a
 * settable data-validity flag.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Assistance
{
    public interface ICacheBaseForm : INpDisposable
    {
        string ConnectionString { get; }
        string ContextGuid { get; }
        bool DataIsValid { get; set; }
        EnSystem system { get; }
    }
}
