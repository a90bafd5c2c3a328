/*
 * Produces the default introduction methods for a context. ListAllDefault builds sixteen
 * IntroductionMethodBusiness objects through CreateObject, each with a translated name and a new
 * random Guid, and then drops null entries. Unlike the role and wage defaults, a failure of the
 * whole list yields an empty list instead of null, so this method always returns a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityCache.Business.Global;
using PacketParser;

namespace SharedAccEntityFramworkPersistence.Fendador
{
    public class DefualtIntroductionMethod
    {
        #region Add Objects
        public static List<IntroductionMethodBusiness> ListAllDefault(string contextGuid)
        {
            try
            {
                // Each name goes through Utilities.GetTranslate with a bracketed key, so the
                // stored Name is whatever that lookup returns.
                var list = new List<IntroductionMethodBusiness>()
                {
                    CreateObject(contextGuid,Utilities.GetTranslate("[دارای سابقه خرید]")),
                    CreateObject(contextGuid,Utilities.GetTranslate("[دارای معرف]")),
                    CreateObject(contextGuid,Utilities.GetTranslate("[دیوار]")),
                    CreateObject(contextGuid,Utilities.GetTranslate("[شیپور]")),
                    CreateObject(contextGuid,Utilities.GetTranslate("[اینستاگرام]")),
                    CreateObject(contextGuid,Utilities.GetTranslate("[تراکت و بروشور]")),
                    CreateObject(contextGuid,Utilities.GetTranslate("[پیامک صوتی]")),
                    CreateObject(contextGuid,Utilities.GetTranslate("[پیامک متنی]")),
                    CreateObject(contextGuid,Utilities.GetTranslate("[واتساپ]")),
                    CreateObject(contextGuid,Utilities.GetTranslate("[دیجی کالا]")),
                    CreateObject(contextGuid,Utilities.GetTranslate("[نماینده]")),
                    CreateObject(contextGuid,Utilities.GetTranslate("[نمایشگاه]")),
                    CreateObject(contextGuid,Utilities.GetTranslate("[بنر و بیلبورد]")),
                    CreateObject(contextGuid,Utilities.GetTranslate("[موتور جستجوگر]")),
                    CreateObject(contextGuid,Utilities.GetTranslate("[ویزیت حضوری]")),
                    CreateObject(contextGuid,Utilities.GetTranslate("[ویزیت تلفن]"))
                };

                // Filtering removes entries for which CreateObject caught an exception, so the
                // count can be below sixteen.
                return list.Where(p => p != null).ToList();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                // An exception anywhere in building the list is logged and an empty list is
                // returned.
                return new List<IntroductionMethodBusiness>();
            }
        }

        /// <summary>
        /// Creates one entry with Status true and Modified set to now. Because the Guid is new on
        /// each call, calling ListAllDefault twice yields two distinct sets of keys. Exceptions are
        /// logged and reported as null, which ListAllDefault filters out.
        /// </summary>
        private static IntroductionMethodBusiness CreateObject(string contextGuid, string name)
        {
            try
            {
                return new IntroductionMethodBusiness(contextGuid)
                {
                    Guid = Guid.NewGuid(),
                    Modified = DateTime.Now,
                    Status = true,
                    Name = name
                };

            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }
        #endregion

    }
}
