/*
 * Wraps a ReportGenerator fixed to the Inbox report type. A constructor sets the paper, either
 * passed in or taken from the current user's stored PrinterType, and optionally supplies a
 * DataView as data. The remaining methods pass print, direct-print, preview, design and extra
 * views to that generator.
 */
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using System;
using System.Data;

namespace PayamakPrint
{
    public class Inbox
    {
        private DataSet _DS;
        private DataView _DV;
        private ReportGenerator CLS;
        private Print.ENPrinterType _Paper;
        public Inbox(Print.ENPrinterType PaPer)
        {
            try
            {
                _Paper = PaPer;
                CLS = new ReportGenerator(STIType.Inbox, _Paper);
            }
            catch (Exception ex)
            {
                // A failed generator is logged and swallowed, so the object still exists but CLS
                // is null and every later call on it throws.
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\Inbox.vb", 14);
                ProjectData.ClearProjectError();
            }
        }

        public Inbox()
        {
            try
            {
                // The stored setting is read once here. Its getter falls back to AllA4Printers
                // when the value cannot be converted.
                _Paper = PayamakPrint.Print.PrinterType;
                CLS = new ReportGenerator(STIType.Inbox, _Paper);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\Inbox.vb", 23);
                ProjectData.ClearProjectError();
            }
        }

        public Inbox(Print.ENPrinterType PaPer, DataView Dv)
        {
            try
            {
                _Paper = PaPer;
                _DV = Dv;
                CLS = new ReportGenerator(STIType.Inbox, _Paper, _DV);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\Inbox.vb", 33);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Always returns true, so the caller learns of a failure only through an exception.
        /// </summary>
        public bool Print()
        {
            CLS.Print();
            return true;
        }

        public bool PrintToPrinter()
        {
            CLS.Print2Printer();
            return true;
        }

        public bool PrintPreview()
        {
            CLS.PrintPreview();
            return true;
        }

        public bool Design()
        {
            CLS.Design();
            return true;
        }

        /// <summary>
        /// Adds a further view to the same generator after construction.
        /// </summary>
        public void AddView(DataView dv)

        {
            CLS.AddView(dv);
        }
    }
}
