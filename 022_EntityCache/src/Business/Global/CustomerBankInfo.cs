/*
 * Holds one customer bank record (bank type, Shaba and card numbers, account number, owner details
 * and an ordinal) and maps bank types to logo images from ImageResourceManager. The ShabaNumber
 * and CardNumber strings sit on top of ShabaNumberModel and CardNumberModel objects, which are
 * created on first assignment. The model properties themselves are excluded from JSON, so
 * serialized data carries only the strings. GetBankLogo turns one EnBank value into image bytes,
 * and GetAllLogo builds the full list of bank/logo pairs by calling it once per supported bank.
 */
using EntityCache.Utilities;
using Newtonsoft.Json;
using PacketParser.BusinessLayer.Models;
using PacketParser.BusinessLayer.Models.Banks;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;

namespace EntityCache.Business.Global
{
    public class CustomerBankInfo
    {
        public EnBank BankType { get; set; }
        /// <summary>
        /// Reads return an empty string when no ShabaModel exists yet, so callers never get null
        /// here; CardNumber returns null in the same situation.
        /// </summary>
        public string ShabaNumber
        {
            get => this.ShabaModel?.ShabaNumber ?? "";
            set
            {
                // The model is created on the first set, so during JSON reads this setter rebuilds
                // ShabaModel from the serialized string.
                if (this.ShabaModel == null)
                    this.ShabaModel = new ShabaNumberModel();
                this.ShabaModel.ShabaNumber = value;
            }
        }
        /// <summary>
        /// Excluded from JSON; the ShabaNumber string above is what is written and read, and its
        /// setter recreates this model.
        /// </summary>
        [JsonIgnore]
        public ShabaNumberModel ShabaModel { get; set; }
        public string CardNumber
        {
            // Returns null, not an empty string, when CardModel has not been created.
            get => this.CardModel?.CardNumber;
            set
            {
                // CardModel is created on first assignment, so setting CardNumber, including
                // during deserialization, is how a card model comes into being.
                if (this.CardModel == null)
                    this.CardModel = new CardNumberModel();
                this.CardModel.CardNumber = value;
            }
        }
        /// <summary>
        /// Kept out of JSON like ShabaModel; CardNumber carries the value instead.
        /// </summary>
        [JsonIgnore]
        public CardNumberModel CardModel { get; set; }
        public string HesabNumber { get; set; }
        public string OwnerName { get; set; }
        public string OwnerNationalCode { get; set; }
        public Int16 Ordinal { get; set; }

        /// <summary>
        /// Looks up the logo for this record's BankType through the static overload.
        /// </summary>
        public byte[] GetBankLogo()
        {
            return GetBankLogo(this.BankType);
        }
        /// <summary>
        /// Returns the embedded logo bytes for the given bank, or null for any EnBank value without
        /// a case below, so callers must handle a missing image. A newly supported bank needs both
        /// a case here and an entry in GetAllLogo.
        /// </summary>
        public static byte[] GetBankLogo(EnBank bankType)
        {
            try
            {
                switch (bankType)
                {
                    case EnBank.Dey:
                        return ImageResourceManager.BankLogo_Dey;
                    case EnBank.EghtesadTelvebex:
                        return ImageResourceManager.BankLogo_EghtesadTelvebex;
                    case EnBank.Gardeshgari:
                        return ImageResourceManager.BankLogo_Gardeshgari;
                    case EnBank.IranZamin:
                        return ImageResourceManager.BankLogo_IranZamin;
                    case EnBank.KarAfarin:
                        return ImageResourceManager.BankLogo_KarAfarin;
                    case EnBank.Keshavarzi:
                        return ImageResourceManager.BankLogo_Keshavarzi;
                    case EnBank.Markazi:
                        return ImageResourceManager.BankLogo_Markazi;
                    case EnBank.Maskan:
                        return ImageResourceManager.BankLogo_Maskan;
                    case EnBank.MehrIran:
                        return ImageResourceManager.BankLogo_MehrIran;
                    case EnBank.Mellat:
                        return ImageResourceManager.BankLogo_Mellat;
                    case EnBank.Melli:
                        return ImageResourceManager.BankLogo_Melli;
                    case EnBank.Parsian:
                        return ImageResourceManager.BankLogo_Parsian;
                    case EnBank.Pasargad:
                        return ImageResourceManager.BankLogo_Pasargad;
                    case EnBank.PostBank:
                        return ImageResourceManager.BankLogo_Post;
                    case EnBank.Refah:
                        return ImageResourceManager.BankLogo_Refah;
                    case EnBank.Resalat:
                        return ImageResourceManager.BankLogo_Resalat;
                    case EnBank.Saderat:
                        return ImageResourceManager.BankLogo_Saderat;
                    case EnBank.Saman:
                        return ImageResourceManager.BankLogo_Saman;
                    case EnBank.SanatMadan:
                        return ImageResourceManager.BankLogo_SanadMadan;
                    case EnBank.Sepah:
                        return ImageResourceManager.BankLogo_Sepah;
                    case EnBank.Sarmaye:
                        return ImageResourceManager.BankLogo_Sarmaye;
                    case EnBank.Shahr:
                        return ImageResourceManager.BankLogo_Shahr;
                    case EnBank.Sina:
                        return ImageResourceManager.BankLogo_Sina;
                    case EnBank.Tejarat:
                        return ImageResourceManager.BankLogo_Tejarat;
                    case EnBank.ToseeSaderat:
                        return ImageResourceManager.BankLogo_ToseeSaderat;
                    case EnBank.ToseeTaavon:
                        return ImageResourceManager.BankLogo_ToseeTaavon;
                    // Unlisted bank types, including a default or out-of-range enum value, produce
                    // null rather than an error.
                    default:
                        return null;
                }
            }
            catch (Exception ext)
            {
                // A failure while reading a resource is logged and rethrown, so the caller still
                // sees the exception.
                Log.Error(ext, "");
                throw;
            }
        }
        /// <summary>
        /// Builds one BankLogoModel per bank for the same 26 bank types the switch in GetBankLogo
        /// handles, in the same order. Each Image comes from GetBankLogo, so the list's images
        /// follow any change made there.
        /// </summary>
        public static List<BankLogoModel> GetAllLogo()
        {
            try
            {
                return new List<BankLogoModel>()
            {
                new BankLogoModel(){BankType=EnBank.Dey,Image=CustomerBankInfo.GetBankLogo(EnBank.Dey)},
                new BankLogoModel(){BankType=EnBank.EghtesadTelvebex,Image=CustomerBankInfo.GetBankLogo(EnBank.EghtesadTelvebex)},
                new BankLogoModel(){BankType=EnBank.Gardeshgari,Image=CustomerBankInfo.GetBankLogo(EnBank.Gardeshgari)},
                new BankLogoModel(){BankType=EnBank.IranZamin,Image=CustomerBankInfo.GetBankLogo(EnBank.IranZamin)},
                new BankLogoModel(){BankType=EnBank.KarAfarin,Image=CustomerBankInfo.GetBankLogo(EnBank.KarAfarin)},
                new BankLogoModel(){BankType=EnBank.Keshavarzi,Image=CustomerBankInfo.GetBankLogo(EnBank.Keshavarzi)},
                new BankLogoModel(){BankType=EnBank.Markazi,Image=CustomerBankInfo.GetBankLogo(EnBank.Markazi)},
                new BankLogoModel(){BankType=EnBank.Maskan,Image=CustomerBankInfo.GetBankLogo(EnBank.Maskan)},
                new BankLogoModel(){BankType=EnBank.MehrIran,Image=CustomerBankInfo.GetBankLogo(EnBank.MehrIran)},
                new BankLogoModel(){BankType=EnBank.Mellat,Image=CustomerBankInfo.GetBankLogo(EnBank.Mellat)},
                new BankLogoModel(){BankType=EnBank.Melli,Image=CustomerBankInfo.GetBankLogo(EnBank.Melli)},
                new BankLogoModel(){BankType=EnBank.Parsian,Image=CustomerBankInfo.GetBankLogo(EnBank.Parsian)},
                new BankLogoModel(){BankType=EnBank.Pasargad,Image=CustomerBankInfo.GetBankLogo(EnBank.Pasargad)},
                new BankLogoModel(){BankType=EnBank.PostBank,Image=CustomerBankInfo.GetBankLogo(EnBank.PostBank)},
                new BankLogoModel(){BankType=EnBank.Refah,Image=CustomerBankInfo.GetBankLogo(EnBank.Refah)},
                new BankLogoModel(){BankType=EnBank.Resalat,Image=CustomerBankInfo.GetBankLogo(EnBank.Resalat)},
                new BankLogoModel(){BankType=EnBank.Saderat,Image=CustomerBankInfo.GetBankLogo(EnBank.Saderat)},
                new BankLogoModel(){BankType=EnBank.Saman,Image=CustomerBankInfo.GetBankLogo(EnBank.Saman)},
                new BankLogoModel(){BankType=EnBank.SanatMadan,Image=CustomerBankInfo.GetBankLogo(EnBank.SanatMadan)},
                new BankLogoModel(){BankType=EnBank.Sepah,Image=CustomerBankInfo.GetBankLogo(EnBank.Sepah)},
                new BankLogoModel(){BankType=EnBank.Sarmaye,Image=CustomerBankInfo.GetBankLogo(EnBank.Sarmaye)},
                new BankLogoModel(){BankType=EnBank.Shahr,Image=CustomerBankInfo.GetBankLogo(EnBank.Shahr)},
                new BankLogoModel(){BankType=EnBank.Sina,Image=CustomerBankInfo.GetBankLogo(EnBank.Sina)},
                new BankLogoModel(){BankType=EnBank.Tejarat,Image=CustomerBankInfo.GetBankLogo(EnBank.Tejarat)},
                new BankLogoModel(){BankType=EnBank.ToseeSaderat,Image=CustomerBankInfo.GetBankLogo(EnBank.ToseeSaderat)},
                new BankLogoModel(){BankType=EnBank.ToseeTaavon,Image=CustomerBankInfo.GetBankLogo(EnBank.ToseeTaavon)}
            };
            }
            catch (Exception ext)
            {
                // As in GetBankLogo, an exception from any single lookup aborts the whole list: it
                // is logged and rethrown, and no partial list is returned.
                Log.Error(ext, "");
                throw;
            }
        }
    }
}
