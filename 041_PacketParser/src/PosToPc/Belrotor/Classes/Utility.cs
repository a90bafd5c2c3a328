using System;
using System.Globalization;
using PacketParser.Entities;

namespace PacketParser.PosToPc.Belrotor.Classes
{
    /// <summary>
    /// ابزارهای مشترک ارتباط با کارتخوان: LRC قاب، تبدیل BCD، تاریخ و ساعت شمسی، پیام وضعیت و ثبت خطا
    /// </summary>
    internal static class Utility
    {
        /// <summary>
        /// LRC of a frame: the XOR of all its bytes. Returned as a byte, since the receiver compares
        /// it with the boxed LRC byte of the frame.
        /// </summary>
        public static byte GetLRC(byte[] data)
        {
            byte lrc = 0;
            if (data == null)
                return lrc;
            foreach (var b in data)
                lrc ^= b;
            return lrc;
        }

        /// <summary>
        /// Packs a string of decimal digits two to a byte, the first digit in the high nibble. An
        /// odd count gets a leading 0 ("003" gives 0x00 0x03). With isLittleEndian the bytes come
        /// least significant first. A character that is not a digit throws FormatException.
        /// </summary>
        public static byte[] ConvertToBinaryCodedDecimal(bool isLittleEndian, string digits)
        {
            digits = digits ?? "";
            if (digits.Length % 2 != 0)
                digits = "0" + digits;

            var result = new byte[digits.Length / 2];
            for (int i = 0; i < result.Length; i++)
            {
                var high = DigitValue(digits[2 * i]);
                var low = DigitValue(digits[2 * i + 1]);
                result[i] = (byte)((high << 4) | low);
            }

            if (isLittleEndian)
                Array.Reverse(result);
            return result;
        }

        private static int DigitValue(char c)
        {
            if (c < '0' || c > '9')
                throw new FormatException($"'{c}' is not a decimal digit and cannot be written as BCD.");
            return c - '0';
        }

        /// <summary>
        /// True for a boxed number (integral, floating or decimal); enums, strings and other values
        /// give false.
        /// </summary>
        public static bool IsNumericType(object value)
        {
            if (value == null || value is Enum)
                return false;
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Today's Shamsi date of this PC, "yyyy/MM/dd".
        /// </summary>
        public static string GetPersianPcDate()
        {
            return PacketParser.Calendar.MiladiToShamsi(DateTime.Now);
        }

        /// <summary>
        /// The time of this PC, "HH:mm:ss".
        /// </summary>
        public static string GetPersianPcTime()
        {
            return DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The meaning of a PcPosStatusCode as the transaction classes set it: 0 no answer, 2
        /// cancelled, 3 ended by the terminal (EOT), 4 answer received, 5 bad or unexpected frame,
        /// 6 another sale in progress, 7 error reported by the terminal.
        /// </summary>
        public static string ErrorMessage(int pcPosStatusCode)
        {
            switch (pcPosStatusCode)
            {
                case 0: return "پاسخی از دستگاه کارتخوان دریافت نشد";
                case 2: return "تراکنش لغو شد";
                case 3: return "تراکنش در دستگاه کارتخوان پایان یافت";
                case 4: return "پاسخ دستگاه کارتخوان دریافت شد";
                case 5: return "پیام دریافتی از دستگاه کارتخوان نامعتبر است";
                case 6: return "تراکنش دیگری در حال انجام است";
                case 7: return "خطا در دستگاه کارتخوان";
                default: return "وضعیت نامشخص. کد: " + pcPosStatusCode;
            }
        }

        /// <summary>
        /// Logs an error of the card-reader link.
        /// </summary>
        public static void LogPcPos(Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, "PcPos");
        }
    }
}
