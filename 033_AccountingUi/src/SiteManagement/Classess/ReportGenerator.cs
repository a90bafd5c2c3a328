/*
 * Loads a report template for one print type when constructed and then sends it, with the item
 * list, to _CLSPrint for printing, preview or design. ContextGuid should be set before any output
 * call, because each call creates a _CLSPrint from it.
 */
using AccountingUi.SiteManagement;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AccountingUi.SiteManagement.Classess
{
    public class ReportGenerator: PacketParser.Entities.Interfaces.IHasContext
    {
        public string ContextGuid { get; set; }
        PrintType _ReportType;
        StiReport _STI;
        List<object> _Lst;
        bool _DisplayePrintPreview;
        public ReportGenerator(PrintType ReportType, ENPrintType Paper, List<object> List)
        {
            try
            {
                _ReportType = ReportType;
                
                _Lst = List;
                // Nothing in this class changes this flag after construction, so Print always
                // takes the Print2Printer path.
                _DisplayePrintPreview = false;
                SETsti(Paper);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        public bool Print2Printer()
        {
            try
            {
                _CLSPrint p = new _CLSPrint(ContextGuid);
                p.Print2Printer(_STI, _Lst);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }
        public bool Print()
        {
            try
            {
                _CLSPrint p = new _CLSPrint(ContextGuid);
                 
                // This returns the chosen method's own result. The _CLSPrint created just above is
                // not used.
                return _DisplayePrintPreview ? PrintPreview() : Print2Printer();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }
        public bool PrintPreview()
        {
            try
            {
                _CLSPrint p = new _CLSPrint(ContextGuid);
                p.PrintPreview(_STI, _Lst);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }
        /// <summary>
        /// Returns the string from _CLSPrint.Design, or null if an exception occurs.
        /// </summary>
        public string Design()
        {
            try
            {
                _CLSPrint p = new _CLSPrint(ContextGuid);

                return p.Design(_STI, _Lst);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
        void SETsti(ENPrintType PaPer)
        {
            try
            {
                // A fresh report is created here. GetSTI either returns it loaded or returns null
                // on failure, in which case _STI becomes null.
                _STI = new StiReport();
                _STI = ClsContact.GetSTI(_STI, PaPer, _ReportType);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
