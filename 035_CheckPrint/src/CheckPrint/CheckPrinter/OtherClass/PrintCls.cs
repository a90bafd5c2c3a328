/*
 * Maps stored setting text to print enums and exposes the print settings as static properties.
 * Each property reads and writes strings through CheckSettings.CLSRegistry under a fixed key.
 * GetType and GetType_ turn either a member name or a numeric code into ENPrintType or ENFRMPrint.
 * The PrinterType and FRMPrint setters store the member name, which those parsers accept on the
 * next read. Boolean settings are stored as "True" or "False" and read back through
 * PacketParser.Utilities.ParseToBoolean, while ShowDesign lives only in memory.
 */
using System;

namespace CheckPrint.CheckPrinter.OtherClass
{
    public class PrintCls
    {
        /// <summary>
        /// Backing field for ShowDesign. Being static and never persisted, it is shared by all
        /// callers and starts false in each process.
        /// </summary>
        private static bool _showDesign;

        /// <summary>
        /// Accepts either the member name or its numeric code, so "8" and "RecieptPrinter8cm" both
        /// give RecieptPrinter8cm. Any other text, including null, falls to the default: for
        /// example, "3" gives AllA4Printers.
        /// </summary>
        public static PacketParser.Entities.ENPrintType GetType(string value)
        {
            switch (value)
            {
                case "None":
                case "-1":
                    return PacketParser.Entities.ENPrintType.None;
                case "AllA4Printers":
                case "0":
                    return PacketParser.Entities.ENPrintType.AllA4Printers;
                case "AllA5Printers":
                case "1":
                    return PacketParser.Entities.ENPrintType.AllA5Printers;
                case "Rasmi":
                case "2":
                    return PacketParser.Entities.ENPrintType.Rasmi;
                case "RecieptPrinter8cm":
                case "8":
                    return PacketParser.Entities.ENPrintType.RecieptPrinter8cm;
                default:
                    return PacketParser.Entities.ENPrintType.AllA4Printers;
            }
        }
        /// <summary>
        /// Same scheme as GetType, but for ENFRMPrint: "2" or "DisplayForMotefareghe" gives that
        /// member. Unrecognised or null text gives DisplayForAll rather than None.
        /// </summary>
        public static PacketParser.Entities.ENFRMPrint GetType_(string value)
        {
            switch (value)
            {
                case "None":
                case "-1":
                    return PacketParser.Entities.ENFRMPrint.None;
                case "NotShow":
                case "0":
                    return PacketParser.Entities.ENFRMPrint.NotShow;
                case "DisplayForAll":
                case "1":
                    return PacketParser.Entities.ENFRMPrint.DisplayForAll;
                case "DisplayForMotefareghe":
                case "2":
                    return PacketParser.Entities.ENFRMPrint.DisplayForMotefareghe;
                default:
                    return PacketParser.Entities.ENFRMPrint.DisplayForAll;
            }
        }
        public static PacketParser.Entities.ENPrintType PrinterType
        {
            get
            {
                // This is the only getter here that catches exceptions. On any exception it logs
                // the error and returns AllA4Printers, the same value GetType's default gives.
                try
                {
                    // بازیابی مقدار PrinterType از رجیستری
                    return GetType(CheckSettings.CLSRegistry.Read("PRNT009U"));
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return PacketParser.Entities.ENPrintType.AllA4Printers;
                }
            }
            // For each listed member, ToString writes the name, and GetType accepts that name, so
            // the value round-trips.
            set
            {
                // ذخیره مقدار PrinterType در رجیستری
                CheckSettings.CLSRegistry.Write("PRNT009U",
                    value.ToString());
            }
        }
        public static bool ShowPreview
        {
            //اگر قبل ازچاپ نمایش داده شود
            get
            {
                // This getter is not wrapped in try/catch, so an exception from Read or
                // ParseToBoolean reaches the caller.
                return PacketParser.Utilities.ParseToBoolean(CheckSettings.CLSRegistry.Read("PRNT010U"), false);
            }
            set
            {
                // bool.ToString stores "True" or "False".
                CheckSettings.CLSRegistry.Write("PRNT010U",
                    value.ToString());
            }
        }
        /// <summary>
        /// Unlike the other settings, this one is not written to the registry, so it is lost when
        /// the process ends.
        /// </summary>
        public static bool ShowDesign
        {
            get
            {
                return _showDesign;
            }
            set
            {
                _showDesign = value;
            }
        }
        public static bool AutoPrintAfterAdd
        {
            // اگر اطلاعات ثبت شد فرم مورد نظر چاپ گردد
            get
            {
                return PacketParser.Utilities.ParseToBoolean(CheckSettings.CLSRegistry.Read("PRNT011U"), false);
            }
            set
            {
                CheckSettings.CLSRegistry.Write("PRNT011U", value.ToString());
            }
        }
        public static bool AskWouldYouLikeToPrint
        {
            get
            {
                return PacketParser.Utilities.ParseToBoolean(CheckSettings.CLSRegistry.Read("PRNT019U"), false);
            }
            set
            {
                CheckSettings.CLSRegistry.Write("PRNT019U", value.ToString());
            }
        }
        public static PacketParser.Entities.ENFRMPrint FRMPrint
        {
            get
            {
                return GetType_(CheckSettings.CLSRegistry.Read("PRNT021U"));
            }
            set
            {
                // The interpolation stores the same text as value.ToString(), the member name,
                // which GetType_ reads back.
                CheckSettings.CLSRegistry.Write("PRNT021U", $"{value}");
            }
        }
        public static bool AutoPrintAfterUpdate
        {
            //اگر اطلاعات بروزرسانی شد فرم مورد نظر چاپ گردد
            get
            {
                return PacketParser.Utilities.ParseToBoolean(CheckSettings.CLSRegistry.Read("PRNT012U"), false);
            }
            set
            {
                CheckSettings.CLSRegistry.Write("PRNT012U", value.ToString());
            }
        }
        public static bool AskQuestionForPrint
        {
            //سوال بشود چاپ بشود یا نه اگر اطلاعات بروزرسانی شد فرم مورد نظر چاپ گردد
            get
            {
                return PacketParser.Utilities.ParseToBoolean(CheckSettings.CLSRegistry.Read("PRNT013U"), false);
            }
            set
            {
                CheckSettings.CLSRegistry.Write("PRNT013U", value.ToString());
            }
        }
    }
}
