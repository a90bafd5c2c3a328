using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Settings.PayOnline;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    /// <summary>
    /// A department: one customer company of the service, with its login (User, Pass), contact and
    /// company details, what it has bought (counts of Android, branch and print users, GPS, web
    /// service…), its expiry date and the texts of the SMS it sends.
    /// </summary>
    [Serializable]
    public class WebDepartment : Serializable<WebDepartment>
    {
        public short Id { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string User { get; set; }
        public string Pass { get; set; }
        public DateTime Date { get; set; }
        [JsonIgnore, XmlIgnore]
        public string DateSH => Calendar.MiladiToCalture(Date);
        public DateTime DateExpire { get; set; }
        [JsonIgnore, XmlIgnore]
        public string DateExpireSh => Calendar.MiladiToCalture(DateExpire);
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public EnDepartmentStatus StTaeed { get; set; }
        public int DefUserID { get; set; }
        public string Address { get; set; }
        public string Tel { get; set; }
        public string Fax { get; set; }
        public string Mob { get; set; }
        public string Mail { get; set; }
        public string Zip { get; set; }
        public string URL { get; set; }
        public string Companyinfo { get; set; }
        public string CompanyFullinfo { get; set; }
        public string CompanyDesc { get; set; }
        public string CompanyFullDesc { get; set; }
        public string Eghtesadi { get; set; }
        public string KeyWords { get; set; }
        public short MaxUsers { get; set; }
        public short AndroidCount { get; set; }
        public short BajeCount { get; set; }
        public short PrintCount { get; set; }
        public bool GPS { get; set; }
        public bool CloudeAttendance { get; set; }
        public bool RestApi { get; set; }
        public bool WebSiteWordPress { get; set; }
        public bool HaveBKWebService { get; set; }
        public EnBKWebService BKWebService { get; set; }
        public bool IsHaveTicketting { get; set; }
        /// <summary>The Android order-taker the department holds.</summary>
        public TypeSefareshgir Android_Sefareshgir { get; set; }
        /// <summary>The department's own key/value settings, kept as JSON beside its row.</summary>
        public List<WebDepaertmentMetaData> ListMetaData { get; set; }
        public bool UseOldAndroid { get; set; }
        public string SefareshgirLevel { get; set; }
        public string StrType { get; set; }
        public SiteType SiteType { get; set; }
        /// <summary>
        /// The department works with version 6 of the accounting program.
        /// </summary>
        public bool IsAccountingVerion6 { get; set; }
        /// <summary>
        /// Kol, Moein and Tafsil accounts are synced with the stations.
        /// </summary>
        public bool SyncsKolMoeinTafsil { get; set; }
        public Guid TafsilGuid { get; set; }
        public PayOnlineGlobalSettings PayOnline { get; set; } = new PayOnlineGlobalSettings();
        public string Script { get; set; }
        public string Script_Header { get; set; }
        public string Script_Footer { get; set; }
        public string Script_Counter { get; set; }
        public string Script_Enamad { get; set; }
        public string SMSReceptionAdmin { get; set; }
        public string SMSReceptionUser { get; set; }
        public string SMSTEmplate_Kala { get; set; }
        public string SMSTEmplate_OrdeAdmin { get; set; }
        public string SMSTEmplate_OrderUser { get; set; }
        public string SMSTEmplate_Site { get; set; }
        public string SMSTEmplate_User { get; set; }
        public string SMSTemplate_Singup { get; set; }
        /// <summary>The department's SMS text for a recovered password ([نام کاربری], [کلمه عبور] filled in).</summary>
        public string SMSTemplate_RecoveryPass { get; set; }
        public string MetaDescription { get; set; }
        public string PaymentURL { get; set; }
        public List<SocialNetwork> LstSocialNetwork { get; set; }
        public List<MediaLinks> LstMediaLinks { get; set; }

        /// <summary>
        /// Checks an active department before it is saved: it needs a name, a login (User and Pass) and
        /// an expiry date after its start date.
        /// </summary>
        public ReturnedSaveFuncInfo CheckValidation()
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrWhiteSpace(Name))
                    ret.AddReturnedValue(ReturnedState.Faild, "نام دپارتمان وارد نشده است", nameof(Name));
                if (string.IsNullOrWhiteSpace(User))
                    ret.AddReturnedValue(ReturnedState.Faild, "نام کاربری دپارتمان وارد نشده است", nameof(User));
                if (string.IsNullOrWhiteSpace(Pass))
                    ret.AddReturnedValue(ReturnedState.Faild, "کلمه عبور دپارتمان وارد نشده است", nameof(Pass));
                if (DateExpire != default && Date != default && DateExpire < Date)
                    ret.AddReturnedValue(ReturnedState.Faild, "تاریخ انقضا نمی تواند قبل از تاریخ شروع باشد", nameof(DateExpire));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
    }

    /// <summary>One of a department's own key/value settings (WebDepartment.ListMetaData).</summary>
    public class WebDepaertmentMetaData
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
