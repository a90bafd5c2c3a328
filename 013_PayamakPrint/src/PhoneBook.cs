/*
 * Wraps a ReportGenerator fixed to the PhoneBook report type, so callers can print, send straight
 * to the printer, preview or open the design view. The paper type comes either from a constructor
 * argument or from the current user's stored setting, and one constructor also supplies a
 * DataView.
 */
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using System;
using System.Data;

namespace PayamakPrint
{
    public class PhoneBook
    {
        private DataSet _DS;
        private DataView _DV;
        private ReportGenerator CLS;
        private Print.ENPrinterType _Paper;
        public PhoneBook(Print.ENPrinterType PaPer)
        {
            try
            {
                _Paper = PaPer;
                CLS = new ReportGenerator(STIType.PhoneBook, _Paper);
            }
            catch (Exception ex)
            {
                // The failure is logged and swallowed. The instance is still created, but CLS is
                // null and the forwarding methods throw.
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\PhoneBook.vb", 14);
                ProjectData.ClearProjectError();
            }
        }

        public PhoneBook()
        {
            try
            {
                // Reads Print.PrinterType, which returns AllA4Printers when the stored value
                // cannot be converted to a number.
                _Paper = PayamakPrint.Print.PrinterType;
                CLS = new ReportGenerator(STIType.PhoneBook, _Paper);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\PhoneBook.vb", 23);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// The given view goes to the generator's DataView overload as the report's source.
        /// </summary>
        public PhoneBook(Print.ENPrinterType PaPer, DataView Dv)
        {
            try
            {
                _Paper = PaPer;
                _DV = Dv;
                CLS = new ReportGenerator(STIType.PhoneBook, _Paper, _DV);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\Print\PhoneBook.vb", 33);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Always returns true; failures show up only as exceptions from the generator.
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
        /// Adds another view to the same generator.
        /// </summary>
        public void AddView(DataView dv)

        {
            CLS.AddView(dv);
        }
    }
}
