namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// A stored record: its Guid key, its last change time and its Status. Generic repositories
    /// and caches read and set these three on any row type that has it.
    /// </summary>
    public interface IHasGuid : IHasJustGuid, IHasModified, IHasStatus
    {
    }
}
