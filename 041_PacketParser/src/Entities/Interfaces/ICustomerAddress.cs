namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// A delivery address of a customer: who receives it, where and how to reach them.
    /// </summary>
    public interface ICustomerAddress : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        short State { get; set; }
        short City { get; set; }
        string Address { get; set; }
        string PostalCode { get; set; }
        string FullName { get; set; }
        string Phone { get; set; }
        string CellPhone { get; set; }
        string NationalCode { get; set; }
    }
}
