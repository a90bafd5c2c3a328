using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.WordPress;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    /// <summary>
    /// A user of a department on the server: the login and the device it is bound to (PC_Serial,
    /// AndroidIme), its expiry, the SMS panel it sends through, the accounting user it works as and,
    /// for shop users, how to reach its WordPress site.
    /// </summary>
    [Serializable]
    public class WebUser : Serializable<WebUser>, IUser
    {
        /// <summary>The user's own key/value settings in the department, kept as JSON beside its row.</summary>
        public System.Collections.Generic.List<WebUserDepMetaData> ListMetaData { get; set; }

        public int Id { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public short DepId { get; set; }
        public string Name { get; set; }
        public string UserFullName { get; set; }
        public string Pass { get; set; }
        public string Description { get; set; }
        public string Mail { get; set; }
        public string Mob { get; set; }
        public string MobileNo { get; set; }
        public ENSource Type { get; set; }
        public bool IsTest { get; set; }
        public DateTime DateRegister { get; set; }
        [JsonIgnore, XmlIgnore]
        public string DateRegisterSh => Calendar.MiladiToCalture(DateRegister);
        public DateTime ExpireDate { get; set; }
        [JsonIgnore, XmlIgnore]
        public string ExpireDateSh => Calendar.MiladiToCalture(ExpireDate);
        public DateTime LastLogin { get; set; }
        public long AndroidIme { get; set; }
        public string PC_Serial { get; set; }
        public Guid DBGuid { get; set; }
        public string Server_Parameters { get; set; }
        public string PanelDomain { get; set; }
        public string PanelUName { get; set; }
        public string PanelPass { get; set; }
        public string SMSLine { get; set; }
        public SMSSendType SmsType { get; set; }
        public short UserAccId { get; set; }
        public Guid UserAccGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public int DefDepotId { get; set; }
        public Guid DefDepotGuid { get; set; }
        public Guid DefaultCusGroup { get; set; }
        public LastSavedNumbers LastSaved { get; set; } = new LastSavedNumbers();
        public WordPressBasicSettings WordPressBasicSettings { get; set; } = new WordPressBasicSettings();
        /// <summary>
        /// The bot that reports problems of the data transfer with the WordPress site.
        /// </summary>
        public WebTelegramConfig WordPressTransferDataLogger { get; set; }
        /// <summary>What the web-shop sync may overwrite in the shop's products, categories and customers.</summary>
        public WordPressSyncSettings WordPressSyncSettings { get; set; } = new WordPressSyncSettings();
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
    }

    /// <summary>One of a user's own key/value settings in the department (WebUser.ListMetaData).</summary>
    public class WebUserDepMetaData
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
