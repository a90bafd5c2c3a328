/*
 * Extracts a file path from an error message into Name. The constructor matches immediately, only
 * the first match counts, and failures are logged with the last step reached.
 */
using System;
using PacketParser.Entities;
using System.Text.RegularExpressions;

namespace BridaDor.bussiness
{
    internal class FileDetection
    {
        /// <summary>
        /// Has two alternatives: "Write on" plus a quoted path fills FileName, while a space,
        /// "file" and a quoted path fill FileName2. The greedy .+ runs to the last quote on the
        /// line, so Write on "C:\a\b.txt" failed gives C:\a\b.txt.
        /// </summary>
        static string _regexAssebly = "Write on\\s*[\"\'](?<FileName>.+)['\"].*| file\\s*[\"\'](?<FileName2>.+)['\"]";
        string exceptionMessage;
        public string Name { get; internal set; } = "";

        public FileDetection(string exceptionMessage)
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

                Regex re = new Regex(_regexAssebly, RegexOptions.IgnoreCase);
                i = 1;
                MatchCollection lst = re.Matches(exceptionMessage);
                i = 2;
                if (lst.Count > 0)
                {
                    Match m = lst[0];
                    i = 3;
                    Name = m.Groups["FileName"]?.Value;
                    i = 4;
                    // When the second alternative matched, FileName is empty, so the path is read
                    // from FileName2.
                    if (string.IsNullOrEmpty(Name))
                        Name = m.Groups["FileName2"].Value;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("line={0}", i));
            }
        }

    }
}
