/*
 * Builds the default list of customer introduction methods (how a customer came to the business)
 * for one context, one IntroductionMethodBusiness per Persian name. CreateObject gives each entry
 * a fresh Guid, the current time and an active status, and ListAllDefault drops any entry that
 * failed to build. Failures are logged, and the list method returns an empty list instead of null.
 */
namespace SharedAccEntityFramworkPersistence.Fendador
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using EntityCache.Business.Global;
    using PacketParser.Entities;
    using Serilog;

    public class DefualtIntroductionMethod
    {
        /// <summary>
        /// Returns at most sixteen items; the Where filter removes nulls from CreateObject, so a
        /// failed entry shortens the list instead of leaving a null in it.
        /// </summary>
        public static List<IntroductionMethodBusiness> ListAllDefault(string contextGuid)
        {
            try
            {
                // New Guids on every call mean two calls produce lists with different IDs for the
                // same names.
                return new List<IntroductionMethodBusiness>()
                {
                    CreateObject(contextGuid,"دارای سابقه خرید"),
                    CreateObject(contextGuid,"دارای معرف"),
                    CreateObject(contextGuid,"دیوار"),
                    CreateObject(contextGuid,"شیپور"),
                    CreateObject(contextGuid,"اینستاگرام"),
                    CreateObject(contextGuid,"تراکت و بروشور"),
                    CreateObject(contextGuid,"پیامک صوتی"),
                    CreateObject(contextGuid,"پیامک متنی"),
                    CreateObject(contextGuid,"واتساپ"),
                    CreateObject(contextGuid,"دیجی کالا"),
                    CreateObject(contextGuid,"نماینده"),
                    CreateObject(contextGuid,"نمایشگاه"),
                    CreateObject(contextGuid,"بنر و بیلبورد"),
                    CreateObject(contextGuid,"موتور جستجوگر"),
                    CreateObject(contextGuid,"ویزیت حضوری"),
                    CreateObject(contextGuid,"ویزیت تلفنی"),


                }.Where(p => p != null).ToList();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Unlike the role and wage defaults, failure yields an empty list, so callers can
                // iterate without a null check.
                return new List<IntroductionMethodBusiness>();
            }

        }

        private static IntroductionMethodBusiness CreateObject(string contextGuid, string name)
        {
            try
            {
                // Only Guid, Modified, Status and Name are set; other members keep whatever
                // IntroductionMethodBusiness gives them for contextGuid.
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
                Log.Error(ex, "");
                // The null is removed by the Where filter in ListAllDefault.
                return null;
            }
        }
    }
}
