/*
 * Static helpers for text exchanged with the modem. GetInputNumber pulls key digits out of a
 * reply, RemoveNotValidCharacters filters a string down to a fixed character set, and
 * IsNoResponseCommand tells ExecCommnad which commands to send without reading a reply. Each
 * method logs any exception through WebErrorLog and returns null, or false in the case of
 * IsNoResponseCommand.
 */
using System;
using System.Linq;
using PacketParser.Entities;

namespace Tele
{
    public class ATCommandManager
    {
        /// <summary>
        /// در ورودی فقط عدد بدست می آورد
        /// </summary>
        public static string GetInputNumber(string Input)
        {
            try
            {
                // The match is case-sensitive, so only uppercase H0 and H1 are removed.
                Input = Input.Replace("H0", "").Replace("H1","");
                // Every digit directly next to a '+' or '=' is removed together with that sign.
                // For example, "H1+3=27" becomes "+3=27", then "+37" at i=2, then "7" at i=3, and
                // that is what RemoveNoNumbers receives.
                for (int i = 0; i < 10; i++)
                {
                    Input = Input.Replace(i + "+", "");
                    Input = Input.Replace("+" + i, "");

                    Input = Input.Replace(i + "=", "");
                    Input = Input.Replace("=" + i, "");
                }
                return PacketParser.Text.RemoveNoNumbers(Input, "");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "GetInputNumber");
                return null;
            }
        }
         /// <summary>
        /// رشته ورودی  را می گیرد و همه حروف غیر استاندارد را حذف می کند
        /// </summary>
        public static string RemoveNotValidCharacters(string input)
        {
            try
            {
                string output = "";
                
                for (int i = 0; i < input.Length; i++)
                {
                    string c = input.ToCharArray()[i].ToString();
                    // Kept are ASCII digits and letters plus CR, LF, space and the signs ; + ! - *
                    // % # &. Every other character, including non-ASCII letters, is dropped.
                    string validChars = "0123456789" + "abcdefghijklmnopqrstuvwxyz" + "ABCDEFGHIJKLMNOPQRSTUVWXYZ" + "\r\n;+ !-+*%#&";
                    if(validChars.Contains(c))
                    {
                        output += c;
                    }
                }
                
                return output;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "RemoveNotValidCharacters");
                return null;
            }
        }
        /// <summary>
        /// True only for commands beginning with uppercase "ATD", such as "ATD!123;H" or the bare
        /// "ATD" sent by HookOn. The check is case-sensitive, so "atd" gives false.
        /// </summary>
        public static bool IsNoResponseCommand(string Command)
        {
            try
            {
                if (Command.ToUpper() == "ATZ")
                    return false;
                
                if (Command.StartsWith("ATD"))
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "IsNoResponseCommand");
                return false;
            }
        }
    }
}
