/*
 * Wraps a ReportGenerator for one print type and item list. The constructor builds the generator.
 * Print, PrintToPrinter, PrintPreview and Design each delegate to it and turn exceptions into
 * false.
 */
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;
using AccountingUi.Properties;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.SiteManagement.Classess
{
    public class ClsPrint
    {
        ReportGenerator CLS;
        ENPrintType _Paper;
        /// <summary>
        /// This is the list of objects handed to the report as its data.
        /// </summary>
        List<object> _List;
        PrintType _PrintType;

        public ClsPrint(PrintType PrintType, List<object> Lst)
        {
            try
            {
                _List = Lst;
                _PrintType = PrintType;

                // _Paper is not set anywhere in this class, so the generator receives the enum's
                // default value.
                CLS = new ReportGenerator(_PrintType,_Paper, _List);
            }
            catch (Exception ex)
            {
                // If construction fails, CLS may stay null. Each later call then throws inside its
                // try block and returns false.
                Log.Error(ex,"");
            }
        }
        /// <summary>
        /// True means only that no exception escaped. The generator's own boolean result is not
        /// checked.
        /// </summary>
        public bool Print()
        {
            try
            {
                CLS.Print();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                return false;
            }
        }
        public bool PrintToPrinter()
        {
            try
            {
                CLS.Print2Printer();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                return false;
            }
        }
        public bool PrintPreview()
        {
            try
            {
                CLS.PrintPreview();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                return false;
            }
        }
        public bool Design()
        {
            try
            {
                CLS.Design();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                return false;
            }
        }


    }
}
