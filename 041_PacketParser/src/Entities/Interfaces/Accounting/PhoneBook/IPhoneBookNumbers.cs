using System;

namespace PacketParser.Entities.Interfaces.Accounting.PhoneBook 
{
    /// <summary>
    /// One titled number for a contact; it is stored as a long, so leading zeros are not kept.
    /// </summary>
    public interface IPhoneBookNumbers
    {
        Guid MasterGuid { get; set; }
        string Title { get; set; }
        long Number { get; set; }
    }
}
