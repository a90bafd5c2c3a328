/*
 * Polls a TelvebexPhone every 100 ms for keypad input until the given number of seconds has passed
 * since the call began. GetInput collects digits through ATCommandManager.GetInputNumber and stops
 * early on a reading of exactly "*" or "#", returning what it has gathered so far. GetChar returns
 * the first character of the digits from the first non-empty reading. Empty readings and "-" are
 * skipped, and a limit of zero or less returns an empty string at once.
 */
using System;
using System.Threading;
using PacketParser.Entities;

namespace Tele
{
    public class CLSNumberDetector
    {
        public static string GetInput(TelvebexPhone phone, short maxSeconds)
        {
            try
            {
                DateTime datetime = DateTime.Now;
                string number = "";
                string input = "";

                // The subtraction yields a negative span, so Math.Abs turns it into elapsed
                // seconds.
                while (Math.Abs(datetime.Subtract(DateTime.Now).TotalSeconds) < maxSeconds)
                {
                    Thread.Sleep(100);
                    input = phone.ReadLine();

                    if (input == "" || input == "-")
                        continue;
                    if (input == "*" || input == "#")
                        return number;
                    number = number +  ATCommandManager.GetInputNumber(input);
                }
                return number;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "GetInput");
                return null;
            }
         
        }

         public static string GetChar(TelvebexPhone phone, short maxSeconds)
        {
            try
            {
                DateTime datetime = DateTime.Now;
                string input = "";

                while (Math.Abs(datetime.Subtract(DateTime.Now).TotalSeconds) < maxSeconds)
                {
                    Thread.Sleep(100);
                    input = phone.ReadLine();;

                    if (input == "" || input == "-")
                        continue;

                    // If GetInputNumber leaves an empty string, Substring throws, and the method
                    // logs the exception and returns null.
                    return ATCommandManager.GetInputNumber(input).Substring(0, 1);


                }
                return "";
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "GetChar");
                return null;
            }

        }
    }
}
