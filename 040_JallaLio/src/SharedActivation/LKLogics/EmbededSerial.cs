/*
 * Splits an activation string into a numeric part, LkSerial, and a software serial that
 * SoftWareSerial parses, then derives validity and a source type from the result. The constructor
 * runs ParseActivationCode, which picks the split by the input's length and prefix. IsValid starts
 * true and is only ever lowered, by exceptions, unmatched shapes or combination with
 * SoftWareSerial.Isvalid. Version and Source read from the parsed SoftWareSerial; Source maps its
 * package to an EnSource value.
 */
using System;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using EnSource = PacketParser.Entities.ENSource;
using Serilog;

namespace SharedActivation.LKLogics
{
    public class EmbededSerial
    {
        private long _lkSerial;
        private SoftWareSerial _SoftWareSerial;
        public bool IsDemo;

        public string Version
        {
            get { return SoftWareSerial?.Version!; }
        }

        /// <summary>
        /// Several packages share Intel4_Gladius. Tiara gives UnDefine, and a package not listed
        /// also gives UnDefine after writing a log entry.
        /// </summary>
        public EnSource Source
        {
            get
            {
                try
                {
                    var v = SoftWareSerial?.InstancePackage ?? default(Package);
                    switch (v)
                    {
                        case Package.Tiara:
                            return EnSource.UnDefine;
                        case Package.Gladius:
                            return EnSource.Intel4_Gladius;
                        case Package.Solomon:
                            return EnSource.Intel10;
                        case Package.Jfs:
                            return EnSource.Intel4_Gladius;
                        case Package.Esra:
                            return EnSource.Esra;
                        case Package.Enz:
                            return EnSource.Intel4_Gladius;
                        case Package.ADjust:
                            return EnSource.Intel4_Gladius;
                        case Package.Era:
                            return EnSource.Intel4_Gladius;
                        case Package.Akva:
                            return EnSource.Intel4_Gladius;
                        case Package.Embedded_Esra:
                            return EnSource.Esra;
                        case Package.Embedded_Enz:
                            return EnSource.Intel10;
                        case Package.Espresso:
                            return EnSource.Intel4_Gladius;
                        default:
                            WebErrorLog.Instance.StartLog($"Package({SoftWareSerial!.InstancePackage}) not defined!");
                            return EnSource.UnDefine;
                    }
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    return EnSource.UnDefine;
                }
            }
        }

        public long LkSerial
        {
            get { return _lkSerial; }
            set { _lkSerial = value; }
        }

        public SoftWareSerial SoftWareSerial
        {
            get { return _SoftWareSerial; }
            set { _SoftWareSerial = value; }
        }

        /// <summary>
        /// Set to true before the constructor body runs. ParseActivationCode depends on this
        /// because it combines with &amp;= rather than assigning.
        /// </summary>
        public bool IsValid = true;

        public EmbededSerial(string? EmbededSerial)
        {
            ParseActivationCode(EmbededSerial);
        }

        /// <summary>
        /// Exactly 12 characters are parsed wholly into LkSerial. Longer than 10 and starting with
        /// the fixed prefix 1234567890, the prefix becomes LkSerial and the rest is the soft
        /// serial. Other lengths from 11 to 17 use 1234567890 as LkSerial and the whole input as
        /// the soft serial. Longer inputs split after 12 characters; for example, a 29-character
        /// input gives a 12-digit LkSerial and a 17-character soft serial.
        /// </summary>
        private void ParseActivationCode(string? embededSerial)
        {
            // line marks the last branch reached and is logged with the raw input if parsing
            // throws.
            int line = 0;
            try
            {
                if (string.IsNullOrEmpty(embededSerial))
                {
                    IsValid = false;
                    return;
                }

                string softSerial = "";
                line = 5;
                if (embededSerial.Length == 12)
                {
                    LkSerial = Utilities.ParseToLong(embededSerial);
                }
                else if (embededSerial.Length > 10)
                {
                    line = 10;
                    if (embededSerial.Substring(0, 10) == "1234567890")
                    {
                        LkSerial = Utilities.ParseToLong(embededSerial.Substring(0, 10));
                        softSerial = embededSerial.Remove(0, 10);
                    }
                    else if (embededSerial.Length <= 17)
                    {
                        line = 15;
                        LkSerial = 1234567890;
                        softSerial = embededSerial;
                    }
                    else if (embededSerial.Length > 12)
                    {
                        line = 20;
                        LkSerial = Utilities.ParseToLong(embededSerial.Substring(0, 12));
                        softSerial = embededSerial.Remove(0, 12);
                    }
                    else
                        IsValid = false;
                    line = 25;
                }

                // A soft serial object is created on every path that does not throw, even when no
                // branch assigned softSerial; its own length checks then decide Isvalid.
                SoftWareSerial = new SoftWareSerial(softSerial);
                line = 26;
                IsValid &= SoftWareSerial.Isvalid;
                line = 27;
            }
            catch (Exception x)
            {
                Log.Error(x, $"Line:{line}//Input:{embededSerial}");
                // Any exception marks the whole activation string invalid.
                IsValid = false;
            }
        }
    }
}
