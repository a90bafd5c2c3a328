/*
 * Wraps a ReportGenerator fixed to the Outbox report type and passes print, direct-print, preview,
 * design and extra views to it. Each constructor sets the paper type, either passed in or read
 * from the current user's stored setting. The DataView form also hands the generator its data.
 */
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using PayamakDAL;
using System;
using System.Data;

namespace PayamakPrint
{
    public class Outbox
    {
        private DSSMS _DS;
        private DataView _DV;
        private ReportGenerator CLS;
        private Print.ENPrinterType _Paper;
        public Outbox(Print.ENPrinterType PaPer)
        {
            _DS = new DSSMS();
            try
            {
                _Paper = PaPer;
                CLS = new ReportGenerator(STIType.Outbox, _Paper);
            }
            catch (Exception ex)
            {
                // The exception is logged and then discarded, so the constructor returns normally
                // with CLS null and later calls throw.
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\Outbox.vb", 14);
                ProjectData.ClearProjectError();
            }
        }

        public Outbox()
        {
            _DS = new DSSMS();
            try
            {
                // The stored setting is read once, so changing it later does not change this
                // instance's paper.
                _Paper = PayamakPrint.Print.PrinterType;
                CLS = new ReportGenerator(STIType.Outbox, _Paper);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\Outbox.vb", 23);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Passes the caller's view to the generator's DataView overload and also keeps it in _DV.
        /// </summary>
        public Outbox(Print.ENPrinterType PaPer, DataView Dv)
        {
            _DS = new DSSMS();
            try
            {
                _Paper = PaPer;
                _DV = Dv;
                CLS = new ReportGenerator(STIType.Outbox, _Paper, _DV);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\Outbox.vb", 32);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Returns true whether or not anything printed; only an exception signals failure.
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
        /// Adds another view to the generator after construction.
        /// </summary>
        public void AddView(DataView dv)

        {
            CLS.AddView(dv);
        }
    }
}
