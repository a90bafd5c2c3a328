/*
 * Runs a regular expression case-insensitively over a message and keeps the capture-group values
 * of each match. The pattern comes either straight from the caller or from the string
 * PacketParser.Utilities.GetDescription returns for an EnumRegexType. Both constructors do all the
 * matching at once, so Data is ready when construction ends.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BridaDor.bussiness
{
    public class RegexDetection
    {
        public PacketParser.Entities.EnumRegexType MyProperty { get; set; }
        /// <summary>
        /// Stays null when the pattern is null or empty. Otherwise it holds one inner list per
        /// match, and the outer list is empty when nothing matches or the regex throws.
        /// </summary>
        public List<List<RegexMatchItem>> Data { get; private set; }

        private string exceptionMessage;
        private string RegexStr = "";
        public RegexDetection(string exceptionMessage, PacketParser.Entities.EnumRegexType regexType)
        {
            using (JaegerMonitor jaeger = new JaegerMonitor())
            {
                this.exceptionMessage = exceptionMessage;
                RegexStr = PacketParser.Utilities.GetDescription(regexType);
                if (string.IsNullOrEmpty(RegexStr))
                    return;
                Data = GetMatchedInfo();
            }
        }

        public RegexDetection(string exceptionMessage, string regexStr)
        {
            using (JaegerMonitor jaeger = new JaegerMonitor())
            {
                this.exceptionMessage = exceptionMessage;
                RegexStr = regexStr;
                if (string.IsNullOrEmpty(RegexStr))
                    return;
                Data = GetMatchedInfo();
            }
        }

        private List<List<RegexMatchItem>> GetMatchedInfo()
        {
            using (JaegerMonitor jaeger = new JaegerMonitor())
            {
                var result = new List<List<RegexMatchItem>>();
                // Records how far the work got so the error log shows it: 0 means building the
                // pattern failed, 1 means matching threw, and 2 means reading the matches threw.
                int line = 0;
                try
                {
                    Regex regex = new Regex(RegexStr, RegexOptions.IgnoreCase);
                    line = 1;
                    MatchCollection matches = regex.Matches(exceptionMessage);
                    line = 2;
                    if (matches.Count > 0)
                    {
                        foreach (Match match in matches)
                        {
                            var lst = new List<RegexMatchItem>();
                            // Group 0 is the whole match and is skipped, and the other groups are
                            // named by position. For example, the pattern (\w+)@(\w+) run over
                            // "a@b c@d" gives two lists, each holding Group1 and Group2.
                            for (var j = 1; j < match.Groups.Count; j++)
                            {
                                lst.Add(new RegexMatchItem { GroupName = "Group" + j.ToString(), GroupValue = match.Groups[j].Value });
                            }
                            result.Add(lst);
                        }
                    }
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"line={line}");
                }
                return result;
            }
        }
    }
    public class RegexMatchItem
    {
        public string GroupName { get; set; }
        public string GroupValue { get; set; }
    }
}
