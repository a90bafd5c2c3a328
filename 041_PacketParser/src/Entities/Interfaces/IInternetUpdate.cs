/*
 * Pairs a FileManagement_Parts Source with a Version string.
 */
using System;
namespace PacketParser.Entities.Interfaces
{
    public interface IInternetUpdate
    {
        FileManagement_Parts Source { get; set; }
        string Version { get; set; }
    }
}
