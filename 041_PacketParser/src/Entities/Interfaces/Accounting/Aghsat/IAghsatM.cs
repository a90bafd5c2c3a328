/*
 * Shape of a due-dated money entry tied to an account: Gregorian dates paired with string forms, a
 * price with sum and remaining amount, grouping, and a summary of a linked reception record. It
 * adds no behaviour of its own; identity, status and modified time come from the inherited
 * interfaces.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.Aghsat
{
    public interface IAghsatM : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        int ID2 { get; set; }
        Guid HGuid { get; set; }
        HesabType HType { get; set; }
        string Description { get; set; }
        /// <summary>
        /// DateSarresidSH and DateSH are string companions to DateSarresid and DateM; nothing in
        /// this interface keeps each pair in step.
        /// </summary>
        DateTime DateSarresid { get; set; }
        string DateSarresidSH { get; set; }
        DateTime DateM { get; set; }
        string DateSH { get; set; }
        Guid UGuid { get; set; }
        Guid ReceptionGuid { get; set; }
        decimal Price { get; set; }
        decimal PriceSum { get; set; }
        decimal PriceMande { get; set; }
        Guid GuidGroup { get; set; }
        int Count { get; set; }
        string Mounth { get; set; }
        short PardakhtType { get; set; }
        bool Checked { get; set; }
        string UserName { get; set; }
        string Code { get; set; }
        string FullCode { get; set; }
        string FullName { get; set; }
        /// <summary>
        /// These Reception-prefixed members sit beside ReceptionGuid; the interface itself does not
        /// load or check them against that record.
        /// </summary>
        decimal ReceptionSum { get; set; }
        string ReceptionDescription { get; set; }
        int ReceptionID2 { get; set; }
        string ReceptionSanadNO { get; set; }
        DateTime ReceptionDateM { get; set; }
        string ReceptionDateSH { get; set; }
    }
}
