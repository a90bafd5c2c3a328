/*
 * Holds the settings of one occasion message (pattern, status, ordinal, optional send window and
 * coupon Guid). FillSmsText turns an SMS pattern into final text by putting a person's name parts
 * into bracketed placeholders.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models
{
    public class OccasionCalendarModel
    {
        public string Title { get; set; }
        public string Value { get; set; }
        public string SmsPattern { get; set; }
        public bool Status { get; set; }
        public bool Required { get; set; }
        public short Ordinal { get; set; }
        public DateTime? StartSendTime { get; set; }
        public DateTime? EndSendTime { get; set; }

        public Guid? BaseCouponDiscountGuid { get; set; }

        public static string FillSmsText(string smsPatern, string name, string family, string fullName)
        {
            try
            {
                // A null or empty pattern returns "" rather than null, so callers can use the
                // result directly.
                if (String.IsNullOrEmpty(smsPatern))
                {
                    return "";
                }

                // The replacements run in order on text that has already been changed. If the name
                // value itself contains the full-name placeholder, that text is replaced in a
                // later step. Each Replace swaps every occurrence, not just the first.
                if (smsPatern.Contains("[نام]"))
                {
                    smsPatern = smsPatern.Replace("[نام]", name);
                }
                if (smsPatern.Contains("[نام خانوادگی]"))
                {
                    smsPatern = smsPatern.Replace("[نام خانوادگی]", family);
                }
                if (smsPatern.Contains("[نام کامل]"))
                {
                    smsPatern = smsPatern.Replace("[نام کامل]", fullName);
                }

                return smsPatern;
            }
            catch (Exception ex)
            {
                // The exception is logged under the method name and rethrown with throw, which
                // keeps the original stack trace.
                WebErrorLog.Instance.StartLog(ex, "", "FillSmsText");
                throw;
            }
        }

    }
}
