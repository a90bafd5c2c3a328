/*
 * Wraps a ReportGenerator built for the StiType.CheckM layout and a chosen ENPrintType. Print,
 * printer, preview and design calls are passed to it, and each outcome comes back as a bool.
 */
using System;
using CheckPrint.CheckPrinter.OtherClass;
using PacketParser.Entities;
using Serilog;
using Stimulsoft.Report;

namespace CheckPrint.CheckPrinter.Print;

public class clsCheckM
{
    private ENPrintType _paper;
    private ReportGenerator _cls;
    private StiReport? _rpt;

    public clsCheckM(ENPrintType paper)
    {
        _paper = paper;
        _cls = new ReportGenerator(StiType.CheckM, _paper);
    }
    /// <summary>
    /// With no argument the paper defaults to ENPrintType.NFinal and the generator's report is kept
    /// at once. The other constructor leaves _rpt unset until Design runs.
    /// </summary>
    public clsCheckM()
    {
        _paper = ENPrintType.NFinal;
        _cls = new ReportGenerator(StiType.CheckM, _paper);
        _rpt = _cls._sti;
    }
    public bool Print()
    {
        return _cls.Print();
    }
    public bool PrintToPrinter()
    {
        return _cls.Print2Printer();
    }

    public bool PrintPreview()
    {
        return _cls.PrintPreview();
    }

    public bool Design()
    {

        try
        {
            _cls.Design();
            // Re-reads _sti after designing.
            _rpt = _cls._sti;
            return true;
        }
        catch (Exception ex)
        {
            // Any exception from the designer is logged and returned as false instead of thrown.
            Log.Error(ex, "");
            return false;
        }
    }
}
