/*
 * Writes a dated marker setting when the current local hour matches a fixed hour and the stored
 * value under that name does not parse as true. DailyBackUP is the entry point and starts only the
 * midnight variant; the 7 and 23 hour variants take the same steps with their own name prefix.
 * Each variant builds the setting name, reads it through CLSSettings, and saves a new setting with
 * Val "True" when the read value is not true. Errors inside a variant are logged, not thrown.
 */
using System;
using PacketParser.Entities;
using System.Threading.Tasks;
using BridaDor.bussiness;



namespace Settings.BackUP
{
    public class clsBackUP
    {
       
        public static void DailyBackUP(string User, string Pass)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // The returned task is not awaited, so DailyBackUP returns once BackUP_Hour24
                // reaches its first pending await; errors inside it are logged there and never
                // reach this catch.
                BackUP_Hour24(User, Pass);
            }
            catch (Exception)
            {
                throw;
            }
        }

        static async Task BackUP_Hour7(string User, string Pass)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (DateTime.Now.Hour == 7)
                {
                    String BackUP = "BackUp_Hour7_" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();
                    CLSSettings sett = new CLSSettings(BackUP);
                    bool ISBackUP7 = false;
                    bool.TryParse(sett.Val, out ISBackUP7);
                    if (!ISBackUP7)
                    {
                        sett = new CLSSettings() { Name=BackUP ,Val= "True"};
                        await sett.SaveAsync();
                    }
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        static async Task BackUP_Hour24(string User, string Pass)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Outside hour 0 of local time nothing is read or written, so a call at 00:59 acts
                // and one at 01:00 does not.
                if (DateTime.Now.Hour == 0)
                {
                    // Month and day are not zero-padded: month 3, day 5 gives a name ending in the
                    // year followed by "35".
                    String BackUP = "BackUp_Hour00_" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();
                    CLSSettings sett = new CLSSettings(BackUP);
                    bool ISBackUP00 = false;
                    // bool.TryParse yields false for null, empty or non-boolean text, so a missing
                    // or odd value leads to a save; the "True" written below parses as true.
                    bool.TryParse(sett.Val, out ISBackUP00);
                    if (!ISBackUP00)
                    {
                        sett = new CLSSettings() { Name = BackUP, Val = "True" };
                        await sett.SaveAsync();
                    }
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        static async Task BackUP_Hour23(string User, string Pass)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (DateTime.Now.Hour == 23)
                {
                    String BackUP = "BackUp_Hour23_" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();
                    CLSSettings sett = new CLSSettings(BackUP);
                    bool ISBackUP23 = false;
                    bool.TryParse(sett.Val, out ISBackUP23);
                    if (!ISBackUP23)
                    {
                        sett = new CLSSettings() { Name = BackUP, Val = "True" };
                        await sett.SaveAsync();
                    }
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

    }
}
