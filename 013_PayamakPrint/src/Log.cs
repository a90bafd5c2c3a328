/*
 * Wraps a ReportGenerator fixed to the Log report type, with the paper chosen at construction, and
 * passes print, direct-print, preview, design and extra views to it.
 */
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using PayamakDAL;
using System;
using System.Data;

namespace PayamakPrint
{
    public class Log
    {
        private DSSMS _DS;
        private ReportGenerator CLS;
        private Print.ENPrinterType _Paper;
        public Log(Print.ENPrinterType PaPer)
        {
            _DS = new DSSMS();
            try
            {
                _Paper = PaPer;
                CLS = new ReportGenerator(STIType.Log, _Paper);
            }
            catch (Exception ex)
            {
                // The failure is logged and swallowed. CLS is then null, and any later call on
                // this instance throws.
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\Log.vb", 13);
                ProjectData.ClearProjectError();
            }
        }

        public Log()
        {
            _DS = new DSSMS();
            try
            {
                // Uses the current user's stored paper type, read once when the object is built.
                _Paper = PayamakPrint.Print.PrinterType;
                CLS = new ReportGenerator(STIType.Log, _Paper);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\Log.vb", 22);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Each forwarding method returns true unconditionally, and exceptions from the generator
        /// reach the caller.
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
        /// Gives the generator another view to use, whichever constructor was used.
        /// </summary>
        public void AddView(DataView dv)

        {
            CLS.AddView(dv);
        }
    }
}
