/*
 * Declares a record with a Name, an int Code, an ENMahiat Mahiat, a decimal Account, a System flag
 * and GardeshHesab bytes.
 */
using System;
namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface IKol : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        /// <summary>
        /// This is read-only here, so code that holds only IKol cannot reassign it.
        /// </summary>
        Guid GroupGuid { get; }
        ENMahiat Mahiat { get; set; }
        int Code { get; set; }
        string Description { get; set; }
        bool System { get; set; }
        decimal Account { get; set; }
        DateTime DateM { get; set; }
        byte[] GardeshHesab { get; set; }
    }
}
