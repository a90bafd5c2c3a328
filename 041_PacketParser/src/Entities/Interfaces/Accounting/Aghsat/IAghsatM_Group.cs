namespace PacketParser.Entities.Interfaces.Accounting.Aghsat
{
    /// <summary>
    /// A group of instalments: their total and their number.
    /// </summary>
    public interface IAghsatM_Group : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        decimal Sum { get; set; }
        int Count { get; set; }
    }
}
