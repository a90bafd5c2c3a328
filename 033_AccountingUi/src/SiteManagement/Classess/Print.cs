/*
 * Holds three process-wide print settings: printer type, preview and design. Each is a static
 * property backed by a private static field, so the last value written applies to every caller.
 */
using PacketParser.Entities;
using System.Windows.Forms;
using AccountingUi.Properties;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.SiteManagement.Classess
{
    public class Print
    {
        private static ENPrintType _PrinterType;
        public static ENPrintType PrinterType
        {
            get { return Print._PrinterType; }
            set { Print._PrinterType = value; }
        }
        private static bool _ShowPreview;
        public static bool ShowPreview
        {
            get { return Print._ShowPreview; }
            set { Print._ShowPreview = value; }
        }
        private static bool _ShowDesign;
        public static bool ShowDesign
        {
            get { return _ShowDesign; }
            set { _ShowDesign = value; }
        }
    }
}
