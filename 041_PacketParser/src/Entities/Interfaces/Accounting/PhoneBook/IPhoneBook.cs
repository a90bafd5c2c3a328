/*
 * Phone book contact with optional title, name parts, company, date, description, two address
 * lines and a zip; the numbers themselves sit in IPhoneBookNumbers rows carrying a MasterGuid.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.PhoneBook 
{
    public interface IPhoneBook : IHasGuid,IHasModified,IHasStatus, IHasJustGuid
    {
        Guid? TitleGuid { get; set; }
        string Name { get; set; }
        string Family { get; set; }
        string Company { get; set; }
        DateTime Date { get; set; }
        string Description { get; set; }
        string Address1 { get; set; }
        string Address2 { get; set; }
        string Zip { get; set; }
    }
}
