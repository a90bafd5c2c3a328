/*
 * Wraps a ReportGenerator fixed to the Blacklist report type and passes print, direct-print,
 * preview, design and extra-view requests to it. A constructor picks the paper type, either passed
 * in or read from the current user's stored setting. The later calls work only if that constructor
 * succeeds, since each one goes straight to CLS.
 */
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using PayamakDAL;
using System;
using System.Data;

namespace PayamakPrint
{
    public class BlackList
    {
        private DSSMS _DS;
        private ReportGenerator CLS;
        private Print.ENPrinterType _Paper;
        public BlackList(Print.ENPrinterType PaPer)
        {
            _DS = new DSSMS();
            try
            {
                _Paper = PaPer;
                CLS = new ReportGenerator(STIType.Blacklist, _Paper);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so construction still completes but CLS
                // stays null and later calls on this instance throw.
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\BlackList.vb", 13);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Reads the paper type once. Unlike the other constructor, it does not catch an exception
        /// from ReportGenerator, so that exception reaches the caller.
        /// </summary>
        public BlackList()
        {
            _DS = new DSSMS();
            _Paper = PayamakPrint.Print.PrinterType;
            CLS = new ReportGenerator(STIType.Blacklist, _Paper);
        }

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

        public void AddView(DataView dv)

        {
            CLS.AddView(dv);
        }
    }
}
