/*
 * Static helpers that convert between second or minute counts and clock-style text. Minute values
 * become "HH:mm" text and back, and seconds are formatted through a DateTime. Most methods log
 * failures to WebErrorLog and return 0 or an empty string.
 */
using System;
using PacketParser.Entities;

namespace PacketParser
{
    public class Time
    {
        /// <summary>
        /// Passes the format on, so the call reaches the seconds overload below; fractions are
        /// truncated, so 90.9 becomes 90.
        /// </summary>
        public static string IntToTime(double second, string format = "mm:ss")
        {
            return IntToTime((int)second, format);

        }
        /// <summary>
        /// A call with only an int, such as IntToTime(90), binds to the minutes overload
        /// IntToTime(int min), because C# prefers the overload that needs no default arguments.
        /// Pass a format to reach this one.
        /// </summary>
        public static string IntToTime(int second,string format= "mm:ss")
        {
            try
            {
                // Seconds are added to midnight, so 125 gives "02:05". Hours are not shown by
                // "mm:ss", so 3700 gives "01:40".
                var dt = new DateTime(1900, 1, 1).AddSeconds(second);
                
                return dt.ToString(format);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"second:{second}//format:{format}");
                return "";
            }
        }

        /// <summary>
        /// The whole difference is returned in minutes, hours included: "10:00"
        /// to "11:30" gives 90.
        /// </summary>
        public static int Diff(string d1, string d2)
        {
            try
            {
                if (String.IsNullOrEmpty(d1))
                    d1 = "00:00";
                if (String.IsNullOrEmpty(d2))
                    d2 = "00:00";

                DateTime startTime = Convert.ToDateTime(d1);
                DateTime endTime = Convert.ToDateTime(d2);

                TimeSpan span = endTime - startTime;
                // The cast drops fractional minutes toward zero, and the result is negative when
                // d2 is earlier than d1.
                return (int)span.TotalMinutes;

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
            }
        }


        /// <summary>
        /// تابع تبدیل دقایق به ساعت و دقیقه ی استاندارد
        /// 
        /// مثال :
        /// 
        /// استفاده از تابع به صورت ایستا
        /// 
        /// Time.Hour(IntMin);
        /// 
        /// </summary>
        /// <param name="minutes"></param>
        /// <returns></returns>
        public static int Hour(int minutes)
        {
            try
            {
                // Integer division truncates toward zero: 150 gives 2, and -90 gives -1.
                return minutes / 60;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
            }
        }

        /// <summary>
        /// تابع تبدیل دقایق به ساعت و دقیقه ی استاندارد
        /// 
        /// مثال :
        /// 
        /// استفاده از تابع به صورت ایستا
        /// 
        /// Time.Min(IntMin);
        /// </summary>
        /// <param name="minutes"></param>
        /// <returns></returns>
        public static int Min(int minutes)
        {
            try
            {
                // The remainder keeps the sign of the input: 150 gives 30, and -90 gives -30.
                return minutes % 60;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
            }
        }

        /// <summary>
        /// تبدیل ساعت و دقیقه به دقیقه
        /// مثال
        /// PacketParser.Time.IntToTime("05:30");
        /// </summary>
        /// <param name="min">دقیقه با فرمت استاندارد</param>
        /// <returns></returns>
        public static int IntToTime(string min)
        {
            try
            {
                // A null argument throws here; the catch logs it and returns 0.
                if (string.IsNullOrEmpty(min.Trim()))
                    return 0;

                int interval;
                int t2 = 0;
                int breakPoint = min.IndexOf(":", StringComparison.Ordinal);
                if (breakPoint > -1)
                {
                    // "05:30" gives 5 * 60 + 30 = 330, and a bare "7" is read as hours, giving
                    // 420. Text after a second colon, as in "1:2:3", fails to parse and returns 0.
                    interval = int.Parse(min.Substring(0, breakPoint));
                    t2 = int.Parse(min.Substring(breakPoint + 1));
                }
                else
                {
                    interval = int.Parse(min);
                }
                return interval * 60 + t2;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
            }
        }

        /// <summary>
        /// تبدیل دقیقه به ساعت و دقیقه
        /// 
        /// مثال
        /// 
        /// End.TextMin = PacketParser.Time.IntToTime(End.IntMin);
        /// 
        /// </summary>
        /// <param name="min"></param>
        /// <returns></returns>
        public static string IntToTime(int min)
        {
            // The sign is dropped, so -330 and 330 both give "05:30", while 0 gives an empty
            // string.
            if (min < 0)
                min = min * -1;

            if (min == 0)
                return "";

            short t2 = short.Parse((min % 60).ToString());
            // Hours are zero-padded to two digits but not capped: 65 gives "01:05", and 6000 gives
            // "100:00".
            short t1 = short.Parse(((min - t2) / 60).ToString());

            string ret;
            
            if (t1 < 10)
                ret = "0" + t1.ToString();
            else
                ret = t1.ToString();

            if (t2 < 10)
                ret = ret + ":0" + t2;
            else
                ret = ret + ":" + t2;

            return ret;
        }


        /// <summary>
        /// تابع تبدیل رشته تاریخ به دقیقه
        /// 
        /// مثال :
        /// PacketParser.Time.TimeToInt("05:30");
        /// 
        /// </summary>
        /// <param name="min"></param>
        /// <returns></returns>
        public static int TimeToInt(string min)
        {
            try
            {
                if (string.IsNullOrEmpty(min.Trim()))
                    return 0;

                int hour = 0;
                int minute = 0;
                var breakPoint = min.IndexOf(":", StringComparison.Ordinal);
                if (breakPoint > -1)
                {
                    // Same arithmetic as IntToTime(string), but each part goes through
                    // Utilities.ParseToInt with 0 as its second argument, so "05:30" gives 330.
                    hour = Utilities.ParseToInt(min.Substring(0, breakPoint), 0);
                    minute = Utilities.ParseToInt(min.Substring(breakPoint + 1), 0);
                }
                else
                {
                    hour = Utilities.ParseToInt(min, 0);
                }
                return hour * 60 + minute;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return 0;
            }
        }

    }
}
