/*
 * Declares the fields of one message sent through a contact form. Through IHasGuid the record also
 * carries the Guid key, change time and Status that generic repositories and caches read and set;
 * listing the other three interfaces again adds nothing to that.
 */
using System;

namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// A message sent through one of the site's contact forms (Type), with the sender's details.
    /// </summary>
    public interface IContactUs : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        string Family { get; set; }
        string Address { get; set; }
        string CodeMeli { get; set; }
        /// <summary>
        /// Nullable, so a message may come without a birth date, while DateM, not nullable, always
        /// holds a value.
        /// </summary>
        DateTime? DateBirth { get; set; }
        DateTime DateM { get; set; }
        string Description { get; set; }
        string Email { get; set; }
        string Fax { get; set; }
        bool Jensiat { get; set; }
        string Message { get; set; }
        string Mob { get; set; }
        string Mob2 { get; set; }
        string NahveAshnaee { get; set; }
        string Ostan { get; set; }
        string SabegheKari { get; set; }
        string Senf { get; set; }
        string Shahrestan { get; set; }
        string Shoghl { get; set; }
        string Subject { get; set; }
        string Tahsilat { get; set; }
        string Tel { get; set; }
        string Tel2 { get; set; }
        /// <summary>
        /// Type names the form the message came through.
        /// </summary>
        TypeContact Type { get; set; }
        string WebSite { get; set; }
        string Zip { get; set; }
        string Ip { get; set; }
    }
}
