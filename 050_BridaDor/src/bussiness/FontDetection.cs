/*
 * Extracts a font name from an error message into FontName. The constructor runs the regex
 * immediately and uses only the first match; failures are logged and leave FontName empty.
 */
using PacketParser.Entities;
using System;
using System.Text.RegularExpressions;

namespace BridaDor.bussiness
{
    internal class FontDetection
    {
        public string FontName { get; internal set; } = "";

        public FontDetection(string exceptionMessage)
        {
            this.exceptionMessage = exceptionMessage;
            GetInfo();
        }

        void GetInfo()
        {
            int i = 0;
            try
            {
                using var l4 = new JaegerMonitor();

                Regex re = new Regex(_regex, RegexOptions.IgnoreCase);
                i = 1;
                MatchCollection lst = re.Matches(exceptionMessage);
                i = 2;
                if (lst.Count > 0)
                {
                    Match m = lst[0];
                    i = 3;
                    FontName = m.Groups["FontName"].Value;
                }
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("line={0}", i)); }
        }

        /// <summary>
        /// The name stops at the first character that is not a word character, space, dot or
        /// hyphen, such as the closing quote: font 'My Font 2.ttf' gives My Font 2.ttf.
        /// </summary>
        static string _regex = "font\\s*'(?<FontName>[\\w\\s.-]+)";
        string exceptionMessage;
    }
}
