/*
 * Holds a customer's bank details, which split stored Shaba and card number strings into
 * fixed-position fragments and map a bank enum to logo image bytes. It also holds a customer
 * metadata wrapper that copies a generic metadata record and resolves its string key to a
 * CustomerMetaKey. The key can be read from either a numeric string or one of a fixed set of
 * Persian text labels. Writing MetaKey always stores the numeric form, so later reads take the
 * numeric path.
 */
using EntityCache.Business.Accounting;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;
using System;
using System.Xml.Serialization;

namespace EntityCache.Business.Global
{
    /// <summary>
    /// Only the raw fields and Ordinal are serialized to JSON, because every fragment property is
    /// marked JsonIgnore and is rebuilt from ShabaNumber or CardNumber on each read.
    /// </summary>
    public class CustomerBankInfo
    {
        public EnBank BankType { get; set; }
        public string ShabaNumber { get; set; }
        public string CardNumber { get; set; }
        public string HesabNumber { get; set; }
        public string OwnerName { get; set; }
        public string OwnerNationalCode { get; set; }
        public short Ordinal { get; set; }

        /// <summary>
        /// Each Shaba fragment returns an empty string unless ShabaNumber reaches the fragment's
        /// last index, so Substring never throws on a short or null value. Shaba2 takes the
        /// characters at indexes 2 and 3, so a 3-character value yields "".
        /// </summary>
        [JsonIgnore]
        public string Shaba2
        {
            get
            {
                if (!string.IsNullOrEmpty(ShabaNumber) && ShabaNumber.Length >= 4)
                    return this.ShabaNumber.Substring(2, 2);
                else
                    return "";
            }
        }

        /// <summary>
        /// Three characters at indexes 4 to 6. Together the fragments cover indexes 2 to 25 in
        /// groups of 2, 3, 1, 4, 4, 4, 4 and 2.
        /// </summary>
        [JsonIgnore]
        public string Shaba3
        {
            get
            {
                if (!string.IsNullOrEmpty(ShabaNumber) && ShabaNumber.Length >= 7)
                    return this.ShabaNumber.Substring(4, 3);
                else
                    return "";
            }
        }

        /// <summary>
        /// A single character at index 7, which needs a length of at least 8.
        /// </summary>
        [JsonIgnore]
        public string Shaba4
        {
            get
            {
                if (!string.IsNullOrEmpty(ShabaNumber) && ShabaNumber.Length >= 8)
                    return this.ShabaNumber.Substring(7, 1);
                else
                    return "";
            }
        }

        /// <summary>
        /// Indexes 8 to 11. From here on, the Shaba groups have four characters until Shaba9.
        /// </summary>
        [JsonIgnore]
        public string Shaba5
        {
            get
            {
                if (!string.IsNullOrEmpty(ShabaNumber) && ShabaNumber.Length >= 12)
                    return this.ShabaNumber.Substring(8, 4);
                else
                    return "";
            }
        }

        [JsonIgnore]
        public string Shaba6
        {
            get
            {
                if (!string.IsNullOrEmpty(ShabaNumber) && ShabaNumber.Length >= 16)
                    return this.ShabaNumber.Substring(12, 4);
                else
                    return "";
            }
        }

        [JsonIgnore]
        public string Shaba7
        {
            get
            {
                if (!string.IsNullOrEmpty(ShabaNumber) && ShabaNumber.Length >= 20)
                    return this.ShabaNumber.Substring(16, 4);
                else
                    return "";
            }
        }

        [JsonIgnore]
        public string Shaba8
        {
            get
            {
                if (!string.IsNullOrEmpty(ShabaNumber) && ShabaNumber.Length >= 24)
                    return this.ShabaNumber.Substring(20, 4);
                else
                    return "";
            }
        }

        /// <summary>
        /// The last two characters at indexes 24 and 25. Characters past index 25 are not exposed
        /// by any fragment, and neither are indexes 0 and 1.
        /// </summary>
        [JsonIgnore]
        public string Shaba9
        {
            get
            {
                if (!string.IsNullOrEmpty(ShabaNumber) && ShabaNumber.Length >= 26)
                    return this.ShabaNumber.Substring(24, 2);
                else
                    return "";
            }
        }

        /// <summary>
        /// The card is split into four groups of four. For "1234567812345678", Card1 to Card4 give
        /// "1234", "5678", "1234" and "5678". A 10-character value fills only Card1 and Card2, and
        /// the others return "".
        /// </summary>
        [JsonIgnore]
        public string Card1
        {
            get
            {
                if (!string.IsNullOrEmpty(CardNumber) && CardNumber.Length >= 4)
                    return this.CardNumber.Substring(0, 4);
                else
                    return "";
            }
        }

        [JsonIgnore]
        public string Card2
        {
            get
            {
                if (!string.IsNullOrEmpty(CardNumber) && this.CardNumber.Length >= 8)
                    return this.CardNumber.Substring(4, 4);
                else
                    return "";
            }
        }

        [JsonIgnore]
        public string Card3
        {
            get
            {
                if (!string.IsNullOrEmpty(CardNumber) && this.CardNumber.Length >= 12)
                    return this.CardNumber.Substring(8, 4);
                else
                    return "";
            }
        }

        [JsonIgnore]
        public string Card4
        {
            get
            {
                if (!string.IsNullOrEmpty(CardNumber) && this.CardNumber.Length >= 16)
                    return this.CardNumber.Substring(12, 4);
                else
                    return "";
            }
        }

        /// <summary>
        /// Uses this record's BankType, so the result follows whatever BankType holds at call time.
        /// </summary>
        public byte[] GetBankLogo()
        {
            return GetBankLogo(this.BankType);
        }
        /// <summary>
        /// Maps each listed bank to its resource image. Any enum value without a case leaves the
        /// switch and gets null, so callers must handle a missing logo. Exceptions raised while the
        /// resource loads are logged and then rethrown, so they still reach the caller.
        /// </summary>
        public static byte[] GetBankLogo(EnBank bankType)
        {
            try
            {
                switch (bankType)
                {
                    case EnBank.Dey: return Utilities.ImageResourceManager.BankLogo_Dey;
                    case EnBank.EghtesadTelvebex: return Utilities.ImageResourceManager.BankLogo_EghtesadTelvebex;
                    case EnBank.Gardeshgari: return Utilities.ImageResourceManager.BankLogo_Gardeshgari;
                    case EnBank.IranZamin: return Utilities.ImageResourceManager.BankLogo_IranZamin;
                    case EnBank.KarAfarin: return Utilities.ImageResourceManager.BankLogo_KarAfarin;
                    case EnBank.Keshavarzi: return Utilities.ImageResourceManager.BankLogo_Keshavarzi;
                    case EnBank.Markazi: return Utilities.ImageResourceManager.BankLogo_Markazi;
                    case EnBank.Maskan: return Utilities.ImageResourceManager.BankLogo_Maskan;
                    case EnBank.MehrIran: return Utilities.ImageResourceManager.BankLogo_MehrIran;
                    case EnBank.Mellat: return Utilities.ImageResourceManager.BankLogo_Mellat;
                    case EnBank.Melli: return Utilities.ImageResourceManager.BankLogo_Melli;
                    case EnBank.Parsian: return Utilities.ImageResourceManager.BankLogo_Parsian;
                    case EnBank.Pasargad: return Utilities.ImageResourceManager.BankLogo_Pasargad;
                    // The resource name here is BankLogo_Post, which does not follow the enum
                    // member's name.
                    case EnBank.PostBank: return Utilities.ImageResourceManager.BankLogo_Post;
                    case EnBank.Refah: return Utilities.ImageResourceManager.BankLogo_Refah;
                    case EnBank.Resalat: return Utilities.ImageResourceManager.BankLogo_Resalat;
                    case EnBank.Saderat: return Utilities.ImageResourceManager.BankLogo_Saderat;
                    case EnBank.Saman: return Utilities.ImageResourceManager.BankLogo_Saman;
                    // The resource is spelled BankLogo_SanadMadan, unlike the enum member
                    // SanatMadan.
                    case EnBank.SanatMadan: return Utilities.ImageResourceManager.BankLogo_SanadMadan;
                    case EnBank.Sepah: return Utilities.ImageResourceManager.BankLogo_Sepah;
                    case EnBank.Sarmaye: return Utilities.ImageResourceManager.BankLogo_Sarmaye;
                    case EnBank.Shahr: return Utilities.ImageResourceManager.BankLogo_Shahr;
                    case EnBank.Sina: return Utilities.ImageResourceManager.BankLogo_Sina;
                    case EnBank.Tejarat: return Utilities.ImageResourceManager.BankLogo_Tejarat;
                    case EnBank.ToseeSaderat: return Utilities.ImageResourceManager.BankLogo_ToseeSaderat;
                    case EnBank.ToseeTaavon: return Utilities.ImageResourceManager.BankLogo_ToseeTaavon;
                }
                return null;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }
    }

    /// <summary>
    /// Adds a typed view of the key on top of the generic metadata fields inherited from
    /// MetaDataBusiness.
    /// </summary>
    public class CustomerMetaDataBusiness : MetaDataBusiness
    {
        /// <summary>
        /// Copies five fields from master into a new object bound to contextGuid. A null master
        /// throws when its first member is read. That exception is logged and not rethrown, so
        /// construction still finishes with the fields at their defaults.
        /// </summary>
        public CustomerMetaDataBusiness(string contextGuid, MetaDataBusiness master): base(contextGuid)
        {
            try
            {
                this.EntityGuid = master.EntityGuid;
                this.EntityType = master.EntityType;
                this.Key = master.Key;
                this.Value = master.Value;
                this.DataType = master.DataType;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }

        /// <summary>
        /// Sets only the context through the base constructor and leaves every metadata field at
        /// its default.
        /// </summary>
        public CustomerMetaDataBusiness(string contextGuid):base(contextGuid)
        {
        }

        public CustomerMetaKey MetaKey
        {
            get
            {
                try
                {
                    // A numeric key is cast straight to the enum. For example, "7" becomes
                    // (CustomerMetaKey)7. A number with no matching member still comes back as
                    // that raw value rather than UnDefined.
                    if (short.TryParse(this.Key, out short keyNumber))
                        return (CustomerMetaKey)keyNumber;
                    // Text keys must equal a label exactly, including spaces and the ASCII digits
                    // in labels such as the numbered account and card entries. Any other spelling
                    // falls through.
                    switch (this.Key)
                    {
                        case "نحوه آشنایی": return CustomerMetaKey.legalMpComeAsHear;
                        case "شماره حساب 1": return CustomerMetaKey.bankAccountNumber1;
                        case "شماره حساب 2": return CustomerMetaKey.bankAccountNumber2;
                        case "شماره کارت 1": return CustomerMetaKey.bankCardNumber1;
                        case "شماره کارت 2": return CustomerMetaKey.bankCardNumber2;
                        case "آدرس 1": return CustomerMetaKey.Address1;
                        case "آدرس 2": return CustomerMetaKey.Address2;
                        case "آدرس ذخیره سازی آهنگ زنگ": return CustomerMetaKey.ringToneLocation;
                        case "آدرس سایت": return CustomerMetaKey.webSite;
                        case "تاریخ تولد": return CustomerMetaKey.BirthDate;
                        case "تاریخ اعتبار": return CustomerMetaKey.CreditDate;
                        case "تاریخ 3": return CustomerMetaKey.Date3;
                        case "تاریخ 4": return CustomerMetaKey.Date4;
                        case "تاریخ 5": return CustomerMetaKey.Date5;
                        case "دوره ویزیت": return CustomerMetaKey.VisitPeriod;
                        case "اطلاعات بانکی":return CustomerMetaKey.BankInfo;
                    }
                    // Reached by unmatched text and also by a null Key, since TryParse fails on
                    // null and a switch on a null string matches no case.
                    return CustomerMetaKey.UnDefined;
                }
                catch (Exception exc)
                {
                    // Logged and rethrown, so a failing read still surfaces to the caller.
                    Log.Error(exc, "");
                    throw;
                }
            }
            // Always stores the enum's short value as text, replacing any Persian label. For
            // example, setting BankInfo writes its number, and the getter then returns it through
            // TryParse.
            set
            {
                this.Key = ((short)value).ToString();
            }
        }
    }

}
