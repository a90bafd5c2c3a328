/*
 * Builds an in-memory list of default suggested bank entries, each tied to the given context
 * string. ListAllSugBanksDefault calls CreateObject once per fixed label, and CreateObject stamps
 * each entry with a fresh Guid and the current local time. Entries that fail to build come back as
 * null and are dropped, so the list keeps only those that succeeded. Failures are logged through
 * Serilog and never thrown to the caller. No state is shared between calls, so every call yields
 * new objects with new Guids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityCache.Business;

namespace JallaLio.Fendador
{
    public class DefaultBankSegestObjs
    {

        /// <summary>
        /// Returns one entry per label in the fixed order below, or an empty list if building the
        /// list throws. On failure the caller can't tell a failed build from having no entries.
        /// </summary>
        public static List<SuggestedBankBusiness> ListAllSugBanksDefault(string contextGuid)
        {
            try
            {
                // Most labels end in the same suffix followed by " : ", but a few do not.
                // Duplicate labels would not be merged, because each call to CreateObject gets its
                // own Guid.
                return new List<SuggestedBankBusiness>() {

                    CreateObject(contextGuid,"تجارت شعبه : "),
                 CreateObject(contextGuid,"رفاه کارگران شعبه : "),
                 CreateObject(contextGuid,"سپه شعبه : "),
                 CreateObject(contextGuid,"سپه طلایی"),
                 CreateObject(contextGuid,"پست بانک شعبه : "),
                 CreateObject(contextGuid,"صادرات شعبه : "),
                 CreateObject(contextGuid,"ملت شعبه : "),
                 CreateObject(contextGuid,"ملی شعبه : "),
                 CreateObject(contextGuid,"مهر ایران (بانک) شعبه : "),
                 CreateObject(contextGuid,"مهر بسیجیان (صندوق پس انداز قرض الحسنه) شعبه : "),
                 CreateObject(contextGuid,"توسعه شعبه : "),
                 CreateObject(contextGuid,"اقتصاد نوین شعبه : "),
                 CreateObject(contextGuid,"پارسیان شعبه : "),
                 CreateObject(contextGuid,"کارآفرین شعبه : "),
                 CreateObject(contextGuid,"سامان شعبه : "),
                 CreateObject(contextGuid,"پاسارگاد شعبه : "),
                 CreateObject(contextGuid,"سرمایه شعبه : "),
                 CreateObject(contextGuid,"سینا شعبه : "),
                 CreateObject(contextGuid,"تات شعبه : "),
                 CreateObject(contextGuid,"شهر شعبه : "),
                 CreateObject(contextGuid,"دی شعبه : "),
                 CreateObject(contextGuid,"انصار شعبه : "),
                 CreateObject(contextGuid,"توسعه صادرات شعبه : "),
                 CreateObject(contextGuid,"صنعت و معدن شعبه : "),
                 CreateObject(contextGuid,"کشاورزی شعبه : "),
                 CreateObject(contextGuid,"مسکن شعبه : "),
                 CreateObject(contextGuid,"توسعه تعاون شعبه : "),
                 CreateObject(contextGuid,"فرشتگان شعبه : "),
                 CreateObject(contextGuid,"میزان شعبه : "),
                 CreateObject(contextGuid,"عسکریه شعبه : "),
                 CreateObject(contextGuid,"الزهرا شعبه : "),
                 CreateObject(contextGuid,"امید شعبه : "),
                 CreateObject(contextGuid,"قوامین شعبه : "),
                 CreateObject(contextGuid,"کارسازان آینده شعبه : "),
                 CreateObject(contextGuid,"ثامن شعبه : "),
                 CreateObject(contextGuid,"قائم شعبه : "),
                 CreateObject(contextGuid,"صالحین شعبه : "),
                 CreateObject(contextGuid,"ثامن الائمه شعبه : "),
                 CreateObject(contextGuid,"ثامن الحجج شعبه : "),
                 CreateObject(contextGuid,"ایرانیان شعبه : "),
                 CreateObject(contextGuid,"اعتماد ایرانیان شعبه : "),
                 CreateObject(contextGuid,"دانشجویان و دانش آموختگان وحدت شعبه : "),
                 CreateObject(contextGuid,"قدس شعبه : "),
                 CreateObject(contextGuid,"وحدت شعبه : "),
                 CreateObject(contextGuid,"بدر توس شعبه : "),
                 CreateObject(contextGuid,"مولی الموحدین شعبه : "),
                 CreateObject(contextGuid,"دانش شعبه : "),
                 CreateObject(contextGuid,"امین طلاب شعبه : "),
                 CreateObject(contextGuid,"بهمن ایثار شعبه : "),
                 CreateObject(contextGuid,"افضل توس شعبه : "),
                 CreateObject(contextGuid,"معین الرضا شعبه : "),
                 CreateObject(contextGuid,"فردوسی شعبه : "),
                 CreateObject(contextGuid,"باران شعبه : "),
                 CreateObject(contextGuid,"ایران زمین شعبه : "),
                 CreateObject(contextGuid,"پیشگامان : ")

                }.Where(p => p != null).ToList();
            }
            catch (Exception ex)
            {
                // Logs with an empty message template, so only the exception itself identifies the
                // failure.
                Serilog.Log.Error(ex, "");
                return new List<SuggestedBankBusiness>();
            }
        }

        /// <summary>
        /// Wraps construction so that one failing entry yields null instead of aborting the whole
        /// list; the Where filter in ListAllSugBanksDefault removes such nulls.
        /// </summary>
        private static SuggestedBankBusiness CreateObject(string contextGuid,string name)
        {

            try
            {
                // ShobeCode and AccountNo start as empty strings rather than null. Modified uses
                // local time, so values from machines in different time zones are not directly
                // comparable.
                return new SuggestedBankBusiness(contextGuid)
                {
                    Guid = Guid.NewGuid(),
                    Modified = DateTime.Now,
                    BankName = name,
                    ShobeCode = "",
                    AccountNo = ""
                };
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Null here is the signal the caller filters on, so a list built from many
                // failures may have fewer entries than there are labels.
                return null;
            }
        }
    }
}
