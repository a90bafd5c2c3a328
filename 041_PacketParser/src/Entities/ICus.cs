/*
 * Declares the full customer contract: the members of IHasGuid, IHasModified, IHasStatus and
 * IHasJustGuid plus plain get/set properties, with no methods, so implementers must keep any rule
 * between fields.
 */
using System;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    /// <summary>
    /// A customer (person or company) with its contact, credit, price and group data, its place
    /// in the tafsil tree and its visitor and supervisor links.
    /// </summary>
    public interface ICus : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        int IdPath { get; set; }
        short Title { get; set; }
        string Name { get; set; }
        string Family { get; set; }
        /// <summary>
        /// FullName is settable here, unlike the read-only FullName of ICusCompact, so nothing in
        /// this interface ties it to Name and Family.
        /// </summary>
        string FullName { get; set; }
        string Address1 { get; set; }
        string Address2 { get; set; }
        string Description { get; set; }
        string Zip { get; set; }
        string EghtesadiNo { get; set; }
        string CodeMeli { get; set; }
        string Company { get; set; }
        string Job { get; set; }
        string Email { get; set; }
        string Location { get; set; }
        decimal EtebarCheck { get; set; }
        decimal Etebar { get; set; }
        DateTime Date { get; set; }
        string PicFace { get; set; }
        string PicSign { get; set; }
        string Password { get; set; }
        string User { get; set; }
        EnPriceType DefPrice { get; set; }
        bool IsBazaryab { get; set; }
        bool IsSupervisor { get; set; }
        bool IsEtebari { get; set; }
        bool Special { get; set; }
        bool InPlacePayment { get; set; }
        CustomerType CustType { get; set; }
        short TafsilLevel { get; set; }
        /// <summary>
        /// BPercent is a float, while EtebarCheck and Etebar are decimal, so it is subject to
        /// binary rounding.
        /// </summary>
        float BPercent { get; set; }
        /// <summary>
        /// These links are non-nullable Guid, so every customer carries a value for each, unlike
        /// the nullable links of IVam.
        /// </summary>
        Guid GroupGuid { get; set; }
        Guid TitleGuid { get; set; }
        Guid VisitorGuid { get; set; }
        Guid SupervisorGuid { get; set; }
        Guid TafsilGroupGuid { get; set; }
    }
}
