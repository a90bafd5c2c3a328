/*
 * Each instance fetches a department's WebDepartmentEntitySummery and can also stand for one
 * Compare result. Such a result holds an EntityPart with its server and client counts, an IsSame
 * flag and a message. Compare accepts null for either side.
 */
namespace Server.Core;

public interface IDalDepartmentEntitySummery
{
    EntityPart Part { get; }
    int ServerCount { get; }
    int ClientCount { get; }

    bool IsSame { get; }

    Task<PacketParser.Entities.DepartmentEntitySummery.WebDepartmentEntitySummery?> GetAsync(short depId);

    List<IDalDepartmentEntitySummery> Compare(PacketParser.Entities.DepartmentEntitySummery.WebDepartmentEntitySummery? serverData, PacketParser.Entities.DepartmentEntitySummery.WebDepartmentEntitySummery? clientData);

    string GetMessage();
}
