/*
 * Controls the external PayamakGSM.exe program in the startup folder and does nothing when
 * CLSSMS.GsmEnable is false. StartGSMEngine kills running PayamakGSM processes through StopEngine,
 * then starts the executable with the argument START. Each Execute overload starts a separate
 * instance with the message and number as arguments. The longer overloads also pass priority, the
 * delivery flag and the encoding, and string values are quoted with QuoteArgument. Start and stop
 * failures are logged, while Execute failures are shown to the user in an error dialog.
 */
using PayamakDAL.Business;
using System;
using System.Text;
using System.Web;
using PayamakSettings;

namespace PayamakUi.Classes
{
    public class Process
    {
        public static void StartGSMEngine()
        {
            try
            {
                string str = System.Windows.Forms.Application.StartupPath + @"\\PayamakGSM.exe";
                if (!CLSSMS.GsmEnable) return;
                // Stopping first kills any instance that is already running before the new one
                // starts.
                StopEngine();
                System.Diagnostics.Process.Start(str, "START");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Wraps a value in double quotes using Windows command-line escaping rules. Backslashes
        /// stay literal unless they come before a quote, so a run of n backslashes before a quote
        /// becomes 2n+1, and a trailing run is doubled so the closing quote stays unescaped. For
        /// example, a\"b becomes "a\\\"b" and C:\dir\ becomes "C:\dir\\".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // A null value becomes the empty argument "".
            if (value == null) value = "";
            var sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    // Backslashes are held back because how many to emit depends on the character
                    // that follows them.
                    continue;
                }
                if (c == '"')
                    sb.Append('\\', backslashes * 2 + 1);
                else
                    sb.Append('\\', backslashes);
                sb.Append(c);
                backslashes = 0;
            }
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        public static void StopEngine()
        {
            try
            {
                if (!CLSSMS.GsmEnable) return;

                // The process name is matched without the .exe extension.
                foreach (var item in System.Diagnostics.Process.GetProcessesByName("PayamakGSM"))
                {
                    // Each kill has its own try, so one failure does not stop the remaining
                    // processes from being killed.
                    try
                    {
                        item.Kill();
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public static void Execute(string message, string Number, short Priority, bool Delivery, string Encoding)
        {
            try
            {
                if (!CLSSMS.GsmEnable) return;
                string str = System.Windows.Forms.Application.StartupPath + @"\\PayamakGSM.exe";
                // Arguments go in the order message, number, priority, delivery, encoding. The +98
                // prefix is removed from the number, so +98123 is passed as 123, and the bool is
                // written as True or False; priority and the bool are not quoted.
                System.Diagnostics.Process.Start(str, QuoteArgument(message) + " " + QuoteArgument(Number.Replace("+98", "")) + " " + Priority.ToString() + " " + Delivery.ToString() + " " + QuoteArgument(Encoding.ToString()));
            }
            catch (Exception Error)
            {
                // A null number or a failed launch ends up in this dialog rather than in the log.
                System.Windows.Forms.MessageBox.Show("خطا در ارسال پیامک به سرویس پبامک\\n" + Error.Message, "خطا", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The shorter overloads send the same leading arguments and leave out the trailing ones.
        /// </summary>
        public static void Execute(string message, string Number, short Priority, bool Delivery)
        {
            try
            {
                if (!CLSSMS.GsmEnable) return;
                string str = System.Windows.Forms.Application.StartupPath + @"\\PayamakGSM.exe";
                System.Diagnostics.Process.Start(str, QuoteArgument(message) + " " + QuoteArgument(Number.Replace("+98", "")) + " " + Priority.ToString() + " " + Delivery.ToString());
            }
            catch (Exception Error)
            {
                System.Windows.Forms.MessageBox.Show("خطا در ارسال پیامک به سرویس پبامک\\n" + Error.Message, "خطا", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        public static void Execute(string message, string Number, short Priority)
        {
            try
            {
                if (!CLSSMS.GsmEnable) return;
                string str = System.Windows.Forms.Application.StartupPath + @"\\PayamakGSM.exe";
                System.Diagnostics.Process.Start(str, QuoteArgument(message) + " " + QuoteArgument(Number.Replace("+98", "")) + " " + Priority.ToString());
            }
            catch (Exception Error)
            {
                System.Windows.Forms.MessageBox.Show("خطا در ارسال پیامک به سرویس پبامک\\n" + Error.Message, "خطا", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        public static void Execute(string message, string Number)
        {
            try
            {
                if (!CLSSMS.GsmEnable) return;
                string str = System.Windows.Forms.Application.StartupPath + @"\\PayamakGSM.exe";
                System.Diagnostics.Process.Start(str, QuoteArgument(message) + " " + QuoteArgument(Number.Replace("+98", "")));
            }
            catch (Exception Error)
            {
                System.Windows.Forms.MessageBox.Show("خطا در ارسال پیامک به سرویس پبامک\\n" + Error.Message, "خطا", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
    }
}
