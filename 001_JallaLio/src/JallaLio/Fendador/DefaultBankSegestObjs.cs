/*
 * Builds an in-memory list of default suggested-bank records, one for each hard-coded Persian
 * bank-name label, each tied to the caller's context identifier. ListAllSugBanksDefault calls
 * CreateObject once per label. CreateObject returns null when construction throws, and the list
 * method drops those nulls before returning. Both methods log exceptions through WebErrorLog and
 * fall back to a value instead of rethrowing, so callers never see an exception from this code.
 * Each call produces new objects with new identifiers.
 */
using EntityCache.Business;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace JallaLio.Fendador
{
    /// <summary>
    /// Holds only static members, so callers use it without creating an instance.
    /// </summary>
    public class DefaultBankSegestObjs
    {
        /// <summary>
        /// Returns one record per label, in the order the labels are written, minus any that failed
        /// to build. With all 55 labels succeeding, the result has 55 items. contextGuid is passed
        /// unchanged to every record.
        /// </summary>
        public static List<SuggestedBankBusiness> ListAllSugBanksDefault(string contextGuid)
        {
            try
            {
                // Most labels end with the same trailing word followed by " : ". Two entries
                // differ: one has no colon, and one has the colon but not the trailing word.
                List<SuggestedBankBusiness> listCustTypeBusiness = new List<SuggestedBankBusiness>()
                { 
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
                    CreateObject(contextGuid,"پیشگامان : "),
                };
                // Removes the nulls CreateObject returns on failure, so a record that fails to
                // build shortens the list instead of leaving a null entry in it.
                return listCustTypeBusiness.Where(p => p != null).ToList();
            }
            catch (Exception ex)
            {
                string addInf = "";
                // Logs the exception with an empty extra-info string, the current method name read
                // through reflection, and a fixed source-location pair.
                WebErrorLog.Instance.StartLog(ex, addInf, System.Reflection.MethodBase.GetCurrentMethod().Name, "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Fendador\\DefaultBankSegestObjs.cs", 80);
                // If building the list fails, the method returns an empty list rather than null,
                // so callers can enumerate the result without a null check.
                return new List<SuggestedBankBusiness>();
            }
        }

        /// <summary>
        /// Builds a single record for one label. A null return means construction failed, and
        /// callers must handle it.
        /// </summary>
        static SuggestedBankBusiness CreateObject(string contextGuid, string name)
        {
            try
            {
                // Each record gets a fresh Guid and the current local time as Modified, so records
                // from separate calls never share an identifier. The branch code and account
                // number start as empty strings, not null.
                return new SuggestedBankBusiness(contextGuid) { Guid = Guid.NewGuid(), Modified = DateTime.Now, BankName = name, ShobeCode = "", AccountNo = "" };
            }
            catch (Exception ex)
            {
                string addInf = "";
                WebErrorLog.Instance.StartLog(ex, addInf, System.Reflection.MethodBase.GetCurrentMethod().Name, "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Fendador\\DefaultBankSegestObjs.cs", 101);
                // Null is the failure signal that ListAllSugBanksDefault filters out.
                return null;
            }
        }
    }
}
