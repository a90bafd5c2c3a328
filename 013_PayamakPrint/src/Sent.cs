/*
 * Wraps a ReportGenerator fixed to the Sent report type and passes print, direct-print, preview,
 * design and extra views to it. Four constructors cover the paper type alone, the current user's
 * stored paper type, and paper together with either a DataSet or a DataView as data.
 */
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using System;
using System.Data;

namespace PayamakPrint
{
    public class Sent
    {
        private DataSet _DS;
        private DataView _DV;
        private ReportGenerator CLS;
        private Print.ENPrinterType _Paper;
        public Sent(Print.ENPrinterType PaPer)
        {
            try
            {
                _Paper = PaPer;
                CLS = new ReportGenerator(STIType.Sent, _Paper);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed. The object is built with CLS null, so
                // later calls throw a NullReferenceException.
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\Sent.vb", 13);
                ProjectData.ClearProjectError();
            }
        }

        public Sent()
        {
            try
            {
                // The paper type is read from the current user's setting once, at construction.
                _Paper = PayamakPrint.Print.PrinterType;
                CLS = new ReportGenerator(STIType.Sent, _Paper);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\Sent.vb", 22);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Passes the DataSet to the generator's DataSet overload, and _DS keeps the same
        /// reference.
        /// </summary>
        public Sent(Print.ENPrinterType PaPer, DataSet DS)
        {
            try
            {
                _Paper = PaPer;
                _DS = DS;
                CLS = new ReportGenerator(STIType.Sent, _Paper, DS);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\Sent.vb", 31);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Follows the same pattern with a DataView, which is sent to the generator's view
        /// overload.
        /// </summary>
        public Sent(Print.ENPrinterType PaPer, DataView Dv)
        {
            try
            {
                _Paper = PaPer;
                _DV = Dv;
                CLS = new ReportGenerator(STIType.Sent, _Paper, _DV);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\Sent.vb", 40);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// These forwarding methods all return true. Nothing from the generator is checked, and its
        /// exceptions reach the caller.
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
        /// Adds a further view to the generator, whichever constructor was used.
        /// </summary>
        public void AddView(DataView dv)

        {
            CLS.AddView(dv);
        }
    }
}
