namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// Implementing types expose Status read-only.
    /// </summary>
    public interface IHasStatus
    {
        /// <summary>
        /// System is Mendatory [ Status == true ]
        /// </summary>
        bool Status { get; }
    }
}
