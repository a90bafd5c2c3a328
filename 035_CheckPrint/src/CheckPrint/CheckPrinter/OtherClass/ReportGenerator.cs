/*
 * Wraps a Stimulsoft StiReport held in _sti and passes it to a new clsPrint instance to print,
 * preview or design it. Any exception is logged with Serilog, and the failure is reported as false
 * or an empty string. Most constructors record the report type and preview flag, then create a
 * fresh, empty StiReport through SetSti. The StiReport constructor instead adopts a report built
 * elsewhere.
 */
using DevComponents.DotNetBar;
using System;
using Stimulsoft.Report;

namespace CheckPrint.CheckPrinter.OtherClass
{
    public class ReportGenerator
    {
        PacketParser.Entities.StiType _reportType;
        bool _displayPrintPreview;
        /// <summary>
        /// This field is public so callers can load or replace the report before printing. Every
        /// operation uses whatever report it holds at call time.
        /// </summary>
        public StiReport _sti;

        public bool DisplayePrintPreview { get => _displayPrintPreview; set => _displayPrintPreview = value; }

        public ReportGenerator(PacketParser.Entities.StiType reportType)
        {
            _reportType = reportType;
            // Only this constructor takes the preview flag from the persisted ShowPreview setting.
            // The others take it from an argument or leave it false.
            _displayPrintPreview = PrintCls.ShowPreview;
            SetSti(PacketParser.Entities.ENPrintType.AllA4Printers);
        }
        public ReportGenerator(StiReport sti)
        {
            _sti = sti;
        }
        public ReportGenerator(PacketParser.Entities.StiType reportType, PacketParser.Entities.ENPrintType paper)
        {
            _reportType = reportType;
            _sti = SetSti(paper);
        }
        public ReportGenerator(PacketParser.Entities.StiType reportType, bool preview, PacketParser.Entities.ENPrintType paper)
        {
            _reportType = reportType;            
            _displayPrintPreview = preview;
            SetSti(paper);
        }

        public ReportGenerator(PacketParser.Entities.StiType reportType, bool preview, PacketParser.Entities.ENPrintType paper, int id, int dptId)
        {
            _reportType = reportType;
            _displayPrintPreview = preview;
            SetSti(paper);
        }

        public bool Print2Printer()
        {

            try
            {
                // clsPrint's result is discarded, so true only means that no exception was thrown.
                _ = new clsPrint().Print2Printer(_sti);
                return true;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return false;
            }
        }
        public bool Print()
        {

            return Print2Printer();
        }
        public bool PrintPreview()
        {

            try
            {
                _ = new clsPrint().PrintPreview(_sti);
                return true;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return false;
            }
        }
        public string Design()
        {
            try
            {
                // Returns the string from clsPrint.Design, or "" if Design throws.
                return new clsPrint().Design(_sti);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return "";
            }
        }

        public StiReport SetSti(PacketParser.Entities.ENPrintType paper)
        {
            try
            {
                // If the StiReport constructor throws, the error is logged and _sti keeps its
                // previous value, which is then returned. That value is null when SetSti is called
                // from a constructor.
                _sti = new StiReport();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return _sti;
        }
    }
}
