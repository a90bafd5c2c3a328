/*
 * Declares one bundle of user and site state. It holds account identifiers, dates, URLs, page
 * metadata and scripts, payment and sync settings, and nested customer, order and account objects.
 * Every member has a getter and a setter.
 */
using PacketParser.Settings.Host;
using PacketParser.Settings.PayOnline;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities.Interfaces
{
    public interface IUserInformation
    {
        string CacheApiURL { get; set; }
        short DepId { get; set; }
        string PaymentURL { get; set; }
        string UserName { get; set; }
        string UserEmail { get; set; }
        string UserMobile { get; set; }
        int UserId { get; set; }
        Guid UserAccGuid { get; set; }
        Guid CashierGuid { get; set; }
        Guid UserDepGuid { get; set; }
        /// <summary>
        /// UserRegisterDateM and UserExpireDateM are non-nullable, so an unset auto-property
        /// implementation reads as DateTime.MinValue rather than null.
        /// </summary>
        DateTime UserRegisterDateM { get; set; }
        DateTime UserExpireDateM { get; set; }
        string RelativePath { get; set; }
        string UserDescription { get; set; }
        bool GpsEnable { get; set; }
        string SiteUrl { get; set; }
        SiteType SiteType { get; set; }
        bool AndroidPrint { get; set; }
        Sync SyncInfo { get; set; }
        ENSource Source { get; set; }
        LastSavedNumbers LastSaved { get; set; }
        WebCus CustomerInfo { get; set; }
        WebOrder Order { get; set; }
        List<AndroidPrintStyle> AndroidPrintStyles { get; set; }
        bool IsHaveTicketting { get; set; }
        WebHesabTree HesabInfo { get; set; }
        string DepartmentDescription { get; set; }
        string MetaDescription { get; set; }
        string MetaKeyword { get; set; }
        string Script { get; set; }
        string ScriptHeader { get; set; }
        string ScriptFooter { get; set; }
        string ScriptCounter { get; set; }
        string ScriptEnamad { get; set; }
        /// <summary>
        /// The List members have setters, so a whole list can be replaced, or left null, rather
        /// than only edited.
        /// </summary>
        List<SocialNetwork> LstSocialNetwork { get; set; }
        PayOnlineGlobalSettings PayOnline { get; set; }
        DateTime CurrentServerTime { get; set; }
        byte[] HashedPassword { get; set; }
        List<MediaLinks> LstMediaLinks { get; set; }
        List<UserAccCompact> UserAccCompacts { get; set; }
        /// <summary>
        /// TafsilGuid is nullable while UserAccountingGuid and DefaultCusGroup are not, so only
        /// TafsilGuid can mark an absent link.
        /// </summary>
        Guid? TafsilGuid { get; set; }
        Guid UserAccountingGuid { get; set; }
        Guid DefaultCusGroup { get; set; }
        bool SyncsKolMoeinTafsil { get; set; }
    }
}
