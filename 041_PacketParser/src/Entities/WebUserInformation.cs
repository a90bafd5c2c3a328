/*
 * A property bag with no logic of its own: every member is an auto-property, so a consumer reads
 * exactly what the sender or a serializer put in. It derives from Serializable<WebUserInformation>
 * and implements IUserInformation. Reference members, such as the lists, settings objects and
 * strings, have no initializer and stay null until assigned.
 */
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.PayOnline;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// What a station receives about the user that logged in: who it is, its department and accounting
    /// user, its sync state and last document numbers, the department's settings and site texts, and
    /// the customer and account it stands for.
    /// </summary>
    [Serializable]
    public class WebUserInformation : Serializable<WebUserInformation>, IUserInformation
    {
        public short DepId { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string UserEmail { get; set; }
        public string UserMobile { get; set; }
        public string UserDescription { get; set; }
        public Guid UserDepGuid { get; set; }
        /// <summary>
        /// Unset, both dates hold DateTime.MinValue, the default of DateTime, not null.
        /// </summary>
        public DateTime UserRegisterDateM { get; set; }
        public DateTime UserExpireDateM { get; set; }
        /// <summary>
        /// Null until assigned; the type itself neither hashes nor checks these bytes.
        /// </summary>
        public byte[] HashedPassword { get; set; }
        /// <summary>
        /// Unset, this holds the ENSource value numbered 0.
        /// </summary>
        public ENSource Source { get; set; }
        public short UserAccId { get; set; }
        public Guid UserAccGuid { get; set; }
        public Guid UserAccountingGuid { get; set; }
        public WebUserAcc UserAcc { get; set; }
        /// <summary>
        /// Like every list here, this is null rather than empty unless the sender fills it, so
        /// iterate it only after a null check.
        /// </summary>
        public List<UserAccCompact> UserAccCompacts { get; set; }
        public Guid CashierGuid { get; set; }
        public int HesabTreeId { get; set; }
        /// <summary>
        /// The only nullable Guid here: it reads null when unset, while the other Guid members read
        /// Guid.Empty.
        /// </summary>
        public Guid? TafsilGuid { get; set; }
        public Guid DefaultCusGroup { get; set; }
        public WebCus CustomerInfo { get; set; }
        public WebHesabTree HesabInfo { get; set; }
        public WebOrder Order { get; set; }
        public Sync SyncInfo { get; set; }
        public LastSavedNumbers LastSaved { get; set; }
        public bool SyncsKolMoeinTafsil { get; set; }
        /// <summary>
        /// An auto-property, so it keeps the value that was set and does not advance with the clock
        /// afterwards.
        /// </summary>
        public DateTime CurrentServerTime { get; set; }
        public AccGlobalSettings GlobalSettings { get; set; }
        public HesabyarSettings HesabyarSettings { get; set; }
        public BajeSettings BajeSettings { get; set; }
        public PayOnlineGlobalSettings PayOnline { get; set; }
        public string CacheApiURL { get; set; }
        public string PaymentURL { get; set; }
        public string RelativePath { get; set; }
        public string SiteUrl { get; set; }
        public SiteType SiteType { get; set; }
        public bool GpsEnable { get; set; }
        public bool AndroidPrint { get; set; }
        public List<AndroidPrintStyle> AndroidPrintStyles { get; set; }
        public bool IsHaveTicketting { get; set; }
        public string DepartmentDescription { get; set; }
        public string MetaDescription { get; set; }
        public string MetaKeyword { get; set; }
        public string Script { get; set; }
        public string ScriptHeader { get; set; }
        public string ScriptFooter { get; set; }
        public string ScriptCounter { get; set; }
        public string ScriptEnamad { get; set; }
        public List<SocialNetwork> LstSocialNetwork { get; set; }
        public List<MediaLinks> LstMediaLinks { get; set; }
    }
}
