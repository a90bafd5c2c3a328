/*
 * Wraps a ReportGenerator fixed to the Bulk report type and chooses its paper and, optionally, its
 * data source at construction. It then passes print, direct-print, preview, design and added views
 * to that generator. Every constructor logs and swallows a failure from the generator, which
 * leaves CLS null, so any later call on that instance throws a NullReferenceException.
 */
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using System;
using System.Data;

namespace PayamakPrint
{
    public class Bulk
    {
        private DataSet _DS;
        private DataView _DV;
        private ReportGenerator CLS;
        private Print.ENPrinterType _Paper;
        public Bulk(Print.ENPrinterType PaPer)
        {
            try
            {
                _Paper = PaPer;
                CLS = new ReportGenerator(STIType.Bulk, _Paper);
            }
            catch (Exception ex)
            {
                // ProjectData records the exception in the Visual Basic runtime's Err state and
                // clears it again after logging. The log call receives the constructor name and a
                // fixed location tag.
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\Bulk.vb", 14);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Takes the paper type from the current user's stored setting at construction, so a later
        /// change to that setting does not affect this instance.
        /// </summary>
        public Bulk()
        {
            try
            {
                _Paper = PayamakPrint.Print.PrinterType;
                CLS = new ReportGenerator(STIType.Bulk, _Paper);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\Bulk.vb", 23);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Hands the whole DataSet to the generator as the report's data, and keeps the same
        /// reference in _DS.
        /// </summary>
        public Bulk(Print.ENPrinterType PaPer, DataSet DS)
        {
            try
            {
                _Paper = PaPer;
                _DS = DS;
                CLS = new ReportGenerator(STIType.Bulk, _Paper, _DS);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\Bulk.vb", 32);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Works like the DataSet form but passes a DataView to the generator's matching overload.
        /// </summary>
        public Bulk(Print.ENPrinterType PaPer, DataView Dv)
        {
            try
            {
                _Paper = PaPer;
                _DV = Dv;
                CLS = new ReportGenerator(STIType.Bulk, _Paper, _DV);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\Bulk.vb", 41);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Each of these methods always returns true. Success is not checked, and an exception from
        /// the generator passes to the caller.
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
        /// Passes a further view to the generator after construction, whichever constructor form
        /// was used.
        /// </summary>
        public void AddView(DataView dv)

        {
            CLS.AddView(dv);
        }
    }
}
