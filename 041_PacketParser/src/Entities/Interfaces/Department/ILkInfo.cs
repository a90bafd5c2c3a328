/*
 * Declares LK data: package and type enums, a long LKSerial, a Tafsil Guid, start and expire
 * dates, feature flags, short counts and limits, special facilities, and optional failed and
 * activation-disable dates.
 */
using System;

namespace PacketParser.Entities.Interfaces.Department
{
    public interface ILkInfo:IHasModified,IHasStatus
    {
        AccountingPackage AccountingPackage { get; set; }
        ENCode TypeAccounting { get; set; }
        HozoorPackage HozoorType { get; set; }
        long LKSerial { get; set; }
        Guid TafsilGuid { get; set; }
        DateTime ExpireDate { get; set; }
        DateTime StartDate { get; set; }
        string Description { get; set; }
        bool Tolid { get; set; }
        bool BarCode { get; set; }
        bool Scale { get; set; }
        bool SpecialAccountingPackage { get; set; }
        TypeHozor Hozor_Hoghogh { get; set; }
        /// <summary>
        /// Short counts and limits: ScaleCount, MaxActivationDays and the three Net_ values.
        /// </summary>
        short ScaleCount { get; set; }
        short MaxActivationDays { get; set; }
        short Net_Accounting { get; set; }
        short Net_Hozor { get; set; }
        short Net_Scales { get; set; }
        bool CallerID { get; set; }
        DateTime? FailedDate { get; set; }
        string FailedDescription { get; set; }
        /// <summary>
        /// IsFailed and ExpireDateSh have only getters, so implementers supply them and callers
        /// cannot set them.
        /// </summary>
        bool IsFailed { get; }
        string ExpireDateSh { get; }
        DateTime? DisableActivationCodeDate { get; set; }
        EnLK_SpecialFacilities SpecialFacilities { get; set; }
    }
}
