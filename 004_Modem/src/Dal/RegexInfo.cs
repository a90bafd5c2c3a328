/*
 * Holds the regex pattern lists that pick modem event text apart (hook on and off, dialing, caller
 * ID, rings, missed calls, device and line connection) and applies them to incoming strings. Each
 * list is a lazily cached static loaded from Modem.txt next to the executable, where each line is
 * a key prefix followed by one pattern. When no line carries a key, built-in defaults are seeded
 * and written back. Setters replace the cache and rewrite that key's lines. The Calc methods
 * uppercase both the data and each pattern, run every pattern in order, and return either whole
 * matches or named groups flattened into a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Forms;
using Serilog;
using Modem.Properties;

namespace Modem.Dal
{
    /// <summary>
    /// Every member is static, so each pattern list is shared by the whole process and there is no
    /// per-instance state.
    /// </summary>
    public class RegexInfo
    {
        /// <summary>
        /// Each cache is null until its getter first runs. After that the getter returns the cached
        /// list without rereading Modem.txt, so edits to the file while running are not seen until
        /// a setter replaces the list or the process restarts.
        /// </summary>
        static List<string> _regexHookOn;
        static List<string> _regexHookOff;
        static List<string> _regexDialed;
        static List<string> _regexDialedFromServer;
        static List<string> _regexCallerIdNumber;
        static List<string> _regexCallerIdNumberDataNumber;
        static List<string> _regexCallerIdNumberDataLine;
        /// <summary>
        /// Unlike the other lists, this one has no default, so its getter can return an empty list.
        /// </summary>
        static List<string> _initializer;
        static List<string> _regexMissCall;
        static List<string> _regexDeviceConnect;
        static List<string> _regexDeviceDisconnect;
        static List<string> _regexLineDisconnect;
        static List<string> _regexAnswer;
        static List<string> _regexRing;
        static List<string> _regexAnyAction;

        /// <summary>
        /// Df1 patterns match an L-prefixed form ending in @ and have no Device group. L* allows
        /// any number of L characters and the Line group may hold spaces, so "L 2:Onhook@" gives
        /// Line " 2".
        /// </summary>
        static string _regexHookOnDf1 = @"L*(?<Line>[ 0-9]*):Onhook@";
        /// <summary>
        /// Df2 patterns use the D&lt;device&gt;:L&lt;line&gt;: form. The final unescaped dot
        /// matches any one character, so the text needs one more character after HookOn.
        /// </summary>
        static string _regexHookOnDf2 = @"D(?<Device>[0-9]+):L(?<Line>[0-9]+):HookOn.";

        static string _regexHookOffDf1 = @"L*(?<Line>[ 0-9]*):Offhook@";
        static string _regexHookOffDf2 = @"D(?<Device>[0-9]+):L(?<Line>[0-9]+):HookOff.";

        static string _regexDialedDf1 = @"L*(?<Line>[ 0-9]*):Dialed:(?<Number>[0-9]*)@";
        /// <summary>
        /// Traced through CalcNumber, "D1:L2:Dial=123." gives the entries "1", "2", "123".
        /// </summary>
        static string _regexDialedDf2 = @"D(?<Device>[0-9]+):L(?<Line>[0-9]+):Dial=(?<Number>[0-9]+).";
        /// <summary>
        /// Duration may be empty because it uses [0-9]*, while Number needs at least one digit.
        /// CalcDialFromServer reads the groups in the order Device, Line, Duration, Number.
        /// </summary>
        static string _regexDialedFromServerDf1 = @"D(?<Device>[0-9]+):L(?<Line>[0-9]+):Duration=(?<Duration>[0-9]*):DialedFromServer=(?<Number>[0-9]+).";

        /// <summary>
        /// Both groups may be empty, so ":@" alone matches with an empty Line and an empty Number.
        /// </summary>
        static string _regexCallerIdNumberDf1 = @"L*(?<Line>[ 0-9]*):(?<Number>[0-9]*)@";
        /// <summary>
        /// Number may start with any run of B or + characters before its digits, so
        /// "CallerID=+123." gives Number "+123".
        /// </summary>
        static string _regexCallerIdNumberDf2 = @"D(?<Device>[0-9]+):L(?<Line>[0-9]+):CallerID=(?<Number>[Bb+]*[0-9]+).";

        /// <summary>
        /// This pattern and the next have no named groups and suit Calc, which returns whole
        /// matches. In "L2:123@" this one matches ":123@".
        /// </summary>
        static string _regexCallerIdNumberDataNumberDf = @":[0-9]+@";
        /// <summary>
        /// In "L2:123@" this pattern matches "L2:".
        /// </summary>
        static string _regexCallerIdNumberDataLineDf = "L*[ 0-9]*:";

        /// <summary>
        /// Through CalcOtherEvent, "D1:L3:MissedCall,Ring=4." gives "1", "3", "MISSEDCALL",
        /// "RING=4". The Action and Msg values come back uppercased.
        /// </summary>
        static string _regexMissCallDf = @"D(?<Device>[0-9]+):L(?<Line>[0-9]+):(?<Action>MissedCall),(?<Msg>Ring=(?<Other>[0-9]+)).";

        /// <summary>
        /// There is no Line group, so CalcOtherEvent puts an empty string in the Line slot.
        /// "D1:DeviceConnect,Serial=55,CountLine=2." gives "1", "", "DEVICECONNECT",
        /// "SERIAL=55,COUNTLINE=2".
        /// </summary>
        static string _regexDeviceConnectDf = @"D(?<Device>[0-9]+):(?<Action>DeviceConnect),(?<Msg>Serial=[0-9]+,CountLine=[0-9]+).";

        /// <summary>
        /// Only Device is captured here, so in CalcOtherEvent's output the Line, Action and Msg
        /// entries are empty strings.
        /// </summary>
        static string _regexDeviceDisconnectDf = @"D(?<Device>[0-9]+):DeviceDisconnect.";

        static string _regexLineDisconnectDf = @"D(?<Device>[0-9]+):L(?<Line>[0-9]+):LineDisconnect.";

        /// <summary>
        /// The group is spelled MSG here and Msg elsewhere. Patterns are uppercased before
        /// compiling, so both are found as "MSG". "D1:L2:Ring=3." gives "1", "2", "RING", "3".
        /// </summary>
        static string _regexRingDf = @"D(?<Device>[0-9]+):L(?<Line>[0-9]+):(?<Action>Ring)=(?<MSG>[0-9]*).";

        /// <summary>
        /// Matches any D:L: prefix followed by letters, digits and dots. It has no Action or Msg
        /// group, so CalcOtherEvent returns only Device and Line for it, with two empty entries.
        /// </summary>
        static string _regexAnyActionDf2 = @"D(?<Device>[0-9]+):L(?<Line>[0-9]+):[a-zA-Z0-9.]*";

        public static List<string> RegexHookOn
        {
            get
            {
                try
                {
                    #region[Retrive]

                    // ReadLineNo returns a list even when Modem.txt is missing or cannot be read,
                    // so the Count check below has a list to test.
                    if (_regexHookOn == null)
                    {
                        _regexHookOn = ReadLineNo("HookOn :");
                    }

                    // Seeding runs whenever no line carries the key, not only when the file is
                    // missing. The defaults are then saved under the key, so the next run reads
                    // them from the file.
                    if (_regexHookOn.Count == 0)
                    {
                        _regexHookOn.Add(_regexHookOnDf1);
                        _regexHookOn.Add(_regexHookOnDf2);
                        WriteLineNo("HookOn :", _regexHookOn);
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                // Patterns read from the file come back uppercased by ReadLineNo, while seeded
                // defaults keep their mixed case in the cache until the process restarts.
                return _regexHookOn;
            }
            set
            {
                try
                {
                    #region[Write]

                    // The cache is replaced before the write, so the new list is used for this run
                    // even if writing fails and is only logged. A null value makes WriteLineNo
                    // throw before the file is rewritten, and the null cache then makes the next
                    // get reread the file.
                    _regexHookOn = value;
                    WriteLineNo("HookOn :", value);

                    #endregion

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

        }

        public static List<string> RegexHookOff
        {
            get
            {
                try
                {
                    #region[Retrive]

                    if (_regexHookOff == null)
                    {
                        // Key matching in ReadLineNo ignores case, so a hand-edited "hookoff :"
                        // line is also read.
                        _regexHookOff = ReadLineNo("HookOff :");
                    }

                    if (_regexHookOff.Count == 0)
                    {
                        _regexHookOff.Add(_regexHookOffDf1);
                        _regexHookOff.Add(_regexHookOffDf2);
                        WriteLineNo("HookOff :", _regexHookOff);
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return _regexHookOff;
            }
            set
            {
                try
                {
                    #region[Write]

                    _regexHookOff = value;
                    WriteLineNo("HookOff :", value);

                    #endregion

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

        }

        public static List<string> RegexDialed
        {
            get
            {
                try
                {
                    #region[Retrive]

                    if (_regexDialed == null)
                    {
                        _regexDialed = ReadLineNo("Dialed :");
                    }

                    if (_regexDialed.Count == 0)
                    {
                        // Every Calc call tries both formats in list order, so one data string may
                        // yield matches from each.
                        _regexDialed.Add(_regexDialedDf1);
                        _regexDialed.Add(_regexDialedDf2);
                        WriteLineNo("Dialed :", _regexDialed);
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return _regexDialed;
            }
            set
            {
                try
                {
                    #region[Write]

                    _regexDialed = value;
                    WriteLineNo("Dialed :", value);

                    #endregion

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

        }

        public static List<string> RegexDialedFromServer
        {
            get
            {
                try
                {
                    #region[Retrive]

                    if (_regexDialedFromServer == null)
                    {
                        // The " :" at the end of each key keeps keys apart: "DIALEDFROMSERVER :"
                        // does not start with "DIALED :", so these lines are not read as plain
                        // dialed patterns.
                        _regexDialedFromServer = ReadLineNo("DialedFromServer :");
                    }

                    if (_regexDialedFromServer.Count == 0)
                    {
                        _regexDialedFromServer.Add(_regexDialedFromServerDf1);
                        WriteLineNo("DialedFromServer :", _regexDialedFromServer);
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return _regexDialedFromServer;
            }
            set
            {
                try
                {
                    #region[Write]

                    _regexDialedFromServer = value;
                    WriteLineNo("DialedFromServer :", value);

                    #endregion

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

        }

        public static List<string> RegexCallerIdNumber
        {
            get
            {
                try
                {
                    #region[Retrive]

                    if (_regexCallerIdNumber == null)
                    {
                        _regexCallerIdNumber = ReadLineNo("CallerID :");
                    }

                    if (_regexCallerIdNumber.Count == 0)
                    {
                        // Results follow list order, so matches from the L-prefixed form come
                        // before those from the D:L: form.
                        _regexCallerIdNumber.Add(_regexCallerIdNumberDf1);
                        _regexCallerIdNumber.Add(_regexCallerIdNumberDf2);
                        WriteLineNo("CallerID :", _regexCallerIdNumber);
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return _regexCallerIdNumber;
            }
            set
            {
                try
                {
                    #region[Write]

                    _regexCallerIdNumber = value;
                    WriteLineNo("CallerID :", value);

                    #endregion

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

        }

        public static List<string> RegexCallerIdNumberDataNumber
        {
            get
            {
                try
                {
                    #region[Retrive]

                    if (_regexCallerIdNumberDataNumber == null)
                    {
                        // A getter whose list has no patterns still returns that empty list, and
                        // the Calc methods then return no matches.
                        _regexCallerIdNumberDataNumber = ReadLineNo("Regex_CallerIDNumber_Data_Number :");
                    }

                    if (_regexCallerIdNumberDataNumber.Count == 0)
                    {
                        _regexCallerIdNumberDataNumber.Add(_regexCallerIdNumberDataNumberDf);
                        WriteLineNo("Regex_CallerIDNumber_Data_Number :", _regexCallerIdNumberDataNumber);
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return _regexCallerIdNumberDataNumber;
            }
            set
            {
                try
                {
                    #region[Write]

                    _regexCallerIdNumberDataNumber = value;
                    WriteLineNo("Regex_CallerIDNumber_Data_Number :", value);

                    #endregion

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

        }

        public static List<string> RegexCallerIdNumberDataLine
        {
            get
            {
                try
                {
                    #region[Retrive]

                    if (_regexCallerIdNumberDataLine == null)
                    {
                        _regexCallerIdNumberDataLine = ReadLineNo("Regex_CallerIDNumber_Data_Line :");
                    }

                    if (_regexCallerIdNumberDataLine.Count == 0)
                    {
                        _regexCallerIdNumberDataLine.Add(_regexCallerIdNumberDataLineDf);
                        WriteLineNo("Regex_CallerIDNumber_Data_Line :", _regexCallerIdNumberDataLine);
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return _regexCallerIdNumberDataLine;
            }
            set
            {
                try
                {
                    #region[Write]

                    _regexCallerIdNumberDataLine = value;
                    WriteLineNo("Regex_CallerIDNumber_Data_Line :", value);

                    #endregion

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

        }

        public static List<string> Initializer
        {
            get
            {
                try
                {
                    #region[Retrive]

                    // This key has no " :" separator. ReadLineNo strips every "INITIALIZER" from a
                    // matching line and trims the rest. With no defaults, a missing key gives an
                    // empty list.
                    if (_initializer == null)
                    {
                        _initializer = ReadLineNo("Initializer");
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return _initializer;
            }
            set
            {
                try
                {
                    #region[Write]

                    _initializer = value;
                    // Writes under the getter's key "Initializer", so saved values are read back.
                    WriteLineNo("Initializer", value);

                    #endregion

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

        }

        public static List<string> RegexMissCall
        {
            get
            {
                try
                {
                    #region[Retrive]

                    if (_regexMissCall == null)
                    {
                        _regexMissCall = ReadLineNo("MissedCall :");
                    }

                    if (_regexMissCall.Count == 0)
                    {
                        // One default only. Additional patterns can be added as more "MissedCall
                        // :" lines in Modem.txt.
                        _regexMissCall.Add(_regexMissCallDf);
                        WriteLineNo("MissedCall :", _regexMissCall);
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return _regexMissCall;
            }
            set
            {
                try
                {
                    #region[Write]

                    _regexMissCall = value;
                    WriteLineNo("MissedCall :", value);

                    #endregion

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

        }

        public static List<string> RegexDeviceConnect
        {
            get
            {
                try
                {
                    #region[Retrive]

                    if (_regexDeviceConnect == null)
                    {
                        _regexDeviceConnect = ReadLineNo("DeviceConnect :");
                    }

                    if (_regexDeviceConnect.Count == 0)
                    {
                        // The default has no Line group, which callers of CalcOtherEvent see as an
                        // empty second entry.
                        _regexDeviceConnect.Add(_regexDeviceConnectDf);
                        WriteLineNo("DeviceConnect :", _regexDeviceConnect);
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return _regexDeviceConnect;
            }
            set
            {
                try
                {
                    #region[Write]

                    _regexDeviceConnect = value;
                    WriteLineNo("DeviceConnect :", value);

                    #endregion

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

        }

        public static List<string> RegexDeviceDisconnect
        {
            get
            {
                try
                {
                    #region[Retrive]

                    if (_regexDeviceDisconnect == null)
                    {
                        _regexDeviceDisconnect = ReadLineNo("DeviceDisconnect :");
                    }

                    if (_regexDeviceDisconnect.Count == 0)
                    {
                        _regexDeviceDisconnect.Add(_regexDeviceDisconnectDf);
                        WriteLineNo("DeviceDisconnect :", _regexDeviceDisconnect);
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return _regexDeviceDisconnect;
            }
            set
            {
                try
                {
                    #region[Write]

                    _regexDeviceDisconnect = value;
                    WriteLineNo("DeviceDisconnect :", value);

                    #endregion

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

        }

        public static List<string> RegexLineDisconnect
        {
            get
            {
                try
                {
                    #region[Retrive]

                    if (_regexLineDisconnect == null)
                    {
                        _regexLineDisconnect = ReadLineNo("LineDisconnect :");
                    }

                    if (_regexLineDisconnect.Count == 0)
                    {
                        _regexLineDisconnect.Add(_regexLineDisconnectDf);
                        WriteLineNo("LineDisconnect :", _regexLineDisconnect);
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return _regexLineDisconnect;
            }
            set
            {
                try
                {
                    #region[Write]

                    _regexLineDisconnect = value;
                    WriteLineNo("LineDisconnect :", value);

                    #endregion

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

        }

        public static List<string> RegexRing
        {
            get
            {
                try
                {
                    #region[Retrive]

                    if (_regexRing == null)
                    {
                        _regexRing = ReadLineNo("Ring :");
                    }

                    if (_regexRing.Count == 0)
                    {
                        _regexRing.Add(_regexRingDf);
                        WriteLineNo("Ring :", _regexRing);
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return _regexRing;
            }
            set
            {
                try
                {
                    #region[Write]

                    _regexRing = value;
                    WriteLineNo("Ring :", value);

                    #endregion

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

        }

        public static List<string> RegexAnswer
        {
            get
            {
                try
                {
                    #region[Retrive]

                    if (_regexAnswer == null)
                    {
                        _regexAnswer = ReadLineNo("Answer :");
                    }

                    if (_regexAnswer.Count == 0)
                    {
                        _regexAnswer.Add(_regexRingDf);
                        WriteLineNo("Answer :", _regexAnswer);
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return _regexAnswer;
            }
            set
            {
                try
                {
                    #region[Write]

                    _regexAnswer = value;
                    WriteLineNo("Answer :", value);

                    #endregion

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

        }

        public static List<string> RegexAnyAction
        {
            get
            {
                try
                {
                    #region[Retrive]

                    if (_regexAnyAction == null)
                    {
                        _regexAnyAction = ReadLineNo("AnyAction :");
                    }

                    if (_regexAnyAction.Count == 0)
                    {
                        // This pattern matches any device and line event, so running it with the
                        // more specific lists on the same data reports those events a second time.
                        _regexAnyAction.Add(_regexAnyActionDf2);
                        WriteLineNo("AnyAction :", _regexAnyAction);
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return _regexAnyAction;
            }
            set
            {
                try
                {
                    #region[Write]

                    _regexAnyAction = value;
                    WriteLineNo("AnyAction :", value);

                    #endregion

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

        }

        /// <summary>
        /// Returns the whole text of every match of every pattern, in pattern order and then by
        /// position. Null or empty data returns null rather than an empty list, so callers must
        /// handle both.
        /// </summary>
        public static List<string> Calc(string data, List<string> reg)
        {
            List<string> result = new List<string>();
            try
            {
                if (string.IsNullOrEmpty(data)) { return null; }

                // Uppercasing both the data and the pattern makes literal text match regardless of
                // case. Matched values therefore come back uppercased.
                data = data.ToUpper();
                foreach (string regText in reg)
                {
                    // A new Regex is built for each pattern on each call. An invalid pattern
                    // throws here, the error is logged, and the matches collected so far are
                    // returned.
                    Regex regDigit = new Regex(regText.ToUpper());
                    MatchCollection matchs = regDigit.Matches(data);
                    Match matched = null;
                    foreach (var match in matchs)
                    {
                        matched = (Match)match;
                        result.Add(matched.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return result;
        }

        /// <summary>
        /// Flattens each match into three entries: Device, Line, Number. A group the pattern lacks
        /// yields an empty string, so the Df1 dialed form on "L2:Dialed:55@" gives "", "2", "55".
        /// </summary>
        public static List<string> CalcNumber(string data, List<string> reg)
        {
            List<string> result = new List<string>();
            try
            {
                // There is no null check here. Null data throws inside the try, the error is
                // logged, and the empty list is returned.
                data = data.ToUpper();
                foreach (string regText in reg)
                {
                    Regex regDigit = new Regex(regText.ToUpper());
                    MatchCollection matchs = regDigit.Matches(data);
                    foreach (Match match in matchs)
                    {
                        // The group names are looked up in uppercase because the pattern text was
                        // uppercased before compiling.
                        result.Add(match.Groups["DEVICE"].Value);
                        result.Add(match.Groups["LINE"].Value);
                        result.Add(match.Groups["NUMBER"].Value);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return result;
        }

        /// <summary>
        /// Reads RegexDialedFromServer directly, so the first call may load or seed that list. Each
        /// match adds four entries; "D1:L2:Duration=30:DialedFromServer=77." gives "1", "2", "30",
        /// "77".
        /// </summary>
        public static List<string> CalcDialFromServer(string data)
        {
            List<string> result = new List<string>();
            try
            {
                data = data.ToUpper();
                foreach (string regText in RegexDialedFromServer)
                {
                    Regex regDigit = new Regex(regText.ToUpper());
                    MatchCollection matchs = regDigit.Matches(data);
                    foreach (Match match in matchs)
                    {
                        result.Add(match.Groups["DEVICE"].Value);
                        result.Add(match.Groups["LINE"].Value);
                        result.Add(match.Groups["DURATION"].Value);
                        result.Add(match.Groups["NUMBER"].Value);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return result;
        }

        /// <summary>
        /// Each match adds four entries: Device, Line, Action, Msg. Like Calc, it returns null for
        /// null or empty data, and an empty list when nothing matches.
        /// </summary>
        public static List<string> CalcOtherEvent(string data, List<string> reg)
        {
            List<string> result = new List<string>();
            try
            {
                if (string.IsNullOrEmpty(data)) { return null; }

                data = data.ToUpper();
                foreach (string regText in reg)
                {
                    Regex regDigit = new Regex(regText.ToUpper());
                    MatchCollection matchs = regDigit.Matches(data);
                    Match matched = null;
                    foreach (var match in matchs)
                    {
                        matched = (Match)match;
                        // Entries are positional, so a caller reads match k at indexes 4k to 4k+3.
                        // Missing groups fill their slots with empty strings, which keeps the
                        // stride fixed.
                        result.Add(matched.Groups["DEVICE"].Value);
                        result.Add(matched.Groups["LINE"].Value);
                        result.Add(matched.Groups["ACTION"].Value);
                        result.Add(matched.Groups["MSG"].Value);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return result;
        }

        /// <summary>
        /// Collects the patterns stored under one key in Modem.txt. Key matching ignores case. Each
        /// matching line is uppercased, every occurrence of the key is removed (not only the
        /// leading one), and the rest is trimmed.
        /// </summary>
        static List<string> ReadLineNo(string sample)
        {
            List<string> regex = new List<string>();
            string value = "";
            sample = sample.ToUpper();
            try
            {
                // Application.StartupPath is the executable's folder, so the file lives beside the
                // program rather than in the working directory.
                string fr = Path.Combine(Application.StartupPath, "Modem.txt");

                if (!File.Exists(fr))
                {
                    // A missing file is not created here. Creating it is left to WriteLineNo,
                    // which runs when a getter seeds defaults.
                    return regex;
                }

                List<string> a = File.ReadAllLines(fr).ToList();
                foreach (string item in a)
                {
                    if (item.ToUpper().StartsWith(sample))
                    {
                        value = item.ToUpper().Replace(sample, "");
                        // "Ring : D(?<Device>[0-9]+)..." becomes "D(?<DEVICE>[0-9]+)...", so
                        // stored patterns lose their original case at this step.
                        regex.Add(value.Trim());
                    }
                }


            }
            catch (Exception ex)
            {
                // On a read error the lines gathered so far are returned, which can be an empty
                // list that makes the getter seed defaults.
                Log.Error(ex, "");
            }
            return regex;
        }

        /// <summary>
        /// Replaces every line that begins with the key with one line per item, each made of the
        /// key text followed by the item. Lines for other keys keep their order, and the new lines
        /// are added at the end of the file.
        /// </summary>
        static void WriteLineNo(string regText, List<string> data)
        {
            try
            {
                string fr = Path.Combine(Application.StartupPath, "Modem.txt");
                if (!File.Exists(fr))
                {
                    // Creates an empty file first so the read below has a file to open.
                    File.WriteAllText(fr, "");
                }

                List<string> a = File.ReadAllLines(fr).ToList();
                short i = 0;
                while (i < a.Count)
                {
                    // StartsWith here is case-sensitive, unlike in ReadLineNo, so only lines
                    // starting with the exact key text are removed.
                    if (a[i].StartsWith(regText))
                    {
                        // i is not advanced after a removal because the next line shifts into
                        // index i.
                        a.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }


                foreach (var item in data)
                {
                    // No separator is added. Keys such as "Ring :" carry their own, and ReadLineNo
                    // trims the space that follows.
                    a.Add(regText + item);
                }

                File.WriteAllLines(fr, a.ToArray());

                // The helper text from resources is written only when Modem_Helper.txt is absent,
                // so an existing copy is not overwritten. This happens only on writes, never on
                // reads.
                string fr2 = Path.Combine(Application.StartupPath, "Modem_Helper.txt");
                if (!File.Exists(fr2))
                {
                    File.WriteAllText(fr2, Resources.Modem_Helper);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }

    /// <summary>
    /// Backed by short with explicit values 0 to 2, so a short with one of those values casts
    /// straight to a member.
    /// </summary>
    public enum ModemStatus : short
    {
        Disable = 0,
        CouldNotLiasten = 1,
        Listen = 2,
    }
}
