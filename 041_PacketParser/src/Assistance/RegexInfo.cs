/*
 * Extracts fields from text by running a list of regular expressions over it. Each method tries
 * the patterns in order and appends the results of every match to one flat list, so each match
 * adds a fixed number of entries. Calc adds whole matches, CalcNumber three groups per match,
 * CalcDialFromServer, CalcOtherEvent and CalcIncomingCallEvent four, and CalcOutgoingCallEvent
 * five. Errors are logged, and whatever was collected before them is returned.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
namespace PacketParser.Assistance
{
    /// <summary>
    /// Runs each pattern over the text and collects values from the named groups. Text and patterns
    /// are both upper-cased (Calc instead matches its patterns ignoring case), so matching is
    /// case-insensitive in effect, and group names must be written in upper case.
    /// </summary>
    public class RegexInfo
    {
        /// <summary>
        /// Adds each whole match value rather than groups, so entries follow pattern order and then
        /// position in the text. Null data or an invalid pattern throws; the exception is logged
        /// with the last line marker, and the results gathered up to that point are kept.
        /// </summary>
        public static List<string> Calc(string data, List<string> reg, string content)
        {
            List<string> ret = new List<string>();
            int line = 0;
            try
            {
                data = data.ToUpper();
                foreach (var aa in reg)
                {
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(aa, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    var matches = (regex).Matches(data);
                    System.Text.RegularExpressions.Match c = null;
                    line = 11;
                    foreach (System.Text.RegularExpressions.Match a in matches)
                    {
                        line = 12;
                        c = a;
                        ret.Add((string)c.Value);
                        line = 7;
                    }
                }

            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp, $"Line:{line}");
            }
            return ret;
        }
        /// <summary>
        /// Each match adds DEVICE, LINE and NUMBER in that order, so two matches yield six entries.
        /// A group that the pattern does not define adds an empty string, which keeps the count per
        /// match intact.
        /// </summary>
        public static List<string> CalcNumber(string data, List<string> reg)
        {
            List<string> ret = new List<string>();

            try
            {
                // Because the input is upper-cased, every captured value comes back in upper case.
                data = data.ToUpper();
                foreach (var aa in reg)
                {
                    // Upper-casing the pattern also changes lowercase escapes: \d becomes \D and
                    // matches non-digits, and \s becomes \S. A pattern keeps its meaning here only
                    // if it has no lowercase escapes, and the same holds in the methods below.
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(aa.ToUpper());
                    foreach (System.Text.RegularExpressions.Match a in regex.Matches(data))
                    {
                        ret.Add(a.Groups["DEVICE"].Value);
                        ret.Add(a.Groups["LINE"].Value);
                        ret.Add(a.Groups["NUMBER"].Value);
                    }
                }

            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
            return ret;
        }
        /// <summary>
        /// Four entries per match: DEVICE, LINE, DURATION, NUMBER. NUMBER comes last here but third
        /// in CalcNumber.
        /// </summary>
        public static List<string> CalcDialFromServer(string data, List<string> regexDialedFromServer)
        {
            List<string> ret = new List<string>();
            try
            {
                data = data.ToUpper();
                foreach (var aa in regexDialedFromServer)
                {
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(aa.ToUpper());
                    foreach (System.Text.RegularExpressions.Match a in regex.Matches(data))
                    {
                        ret.Add(a.Groups["DEVICE"].Value);
                        ret.Add(a.Groups["LINE"].Value);
                        ret.Add(a.Groups["DURATION"].Value);
                        ret.Add(a.Groups["NUMBER"].Value);
                    }
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
            return ret;
        }
        /// <summary>
        /// Four entries per match: DEVICE, LINE, ACTION, MSG.
        /// </summary>
        public static List<string> CalcOtherEvent(string data, List<string> reg)
        {
            List<string> ret = new List<string>();
            try
            {
                data = data.ToUpper();
                foreach (var aa in reg)
                {
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(aa.ToUpper());
                    var matches = regex.Matches(data);
                    System.Text.RegularExpressions.Match b = null;
                    // MatchCollection is enumerated as object here, hence the cast to Match.
                    foreach (var a in matches)
                    {
                        b = (System.Text.RegularExpressions.Match)a;
                        ret.Add(b.Groups["DEVICE"].Value);
                        ret.Add(b.Groups["LINE"].Value);
                        ret.Add(b.Groups["ACTION"].Value);
                        ret.Add(b.Groups["MSG"].Value);
                    }
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
            return ret;
        }

        /// <summary>
        /// Four entries per match: DATE, LINE, NUMBER, DURATION. Unlike the methods above, there is
        /// no DEVICE group.
        /// </summary>
        public static List<string> CalcIncomingCallEvent(string data, List<string> reg)
        {
            List<string> ret = new List<string>();
            try
            {
                data = data.ToUpper();
                foreach (var aa in reg)
                {
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(aa.ToUpper());
                    var matches = regex.Matches(data);
                    System.Text.RegularExpressions.Match b = null;
                    foreach (var a in matches)
                    {
                        b = (System.Text.RegularExpressions.Match)a;
                        ret.Add(b.Groups["DATE"].Value);
                        ret.Add(b.Groups["LINE"].Value);
                        ret.Add(b.Groups["NUMBER"].Value);
                        ret.Add(b.Groups["DURATION"].Value);
                    }
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
            return ret;
        }

        /// <summary>
        /// Five entries per match: DATE, LINE, NUMBER, CONUMBER, DURATION; this is the only method
        /// that adds five.
        /// </summary>
        public static List<string> CalcOutgoingCallEvent(string data, List<string> reg)
        {
            List<string> ret = new List<string>();
            try
            {
                data = data.ToUpper();
                foreach (var aa in reg)
                {
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(aa.ToUpper());
                    var matches = regex.Matches(data);
                    System.Text.RegularExpressions.Match b = null;
                    foreach (var a in matches)
                    {
                        b = (System.Text.RegularExpressions.Match)a;
                        ret.Add(b.Groups["DATE"].Value);
                        ret.Add(b.Groups["LINE"].Value);
                        ret.Add(b.Groups["NUMBER"].Value);
                        ret.Add(b.Groups["CONUMBER"].Value);
                        ret.Add(b.Groups["DURATION"].Value);
                    }
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
            return ret;
        }
    }
}
