/*
 * Wraps a ReportGenerator built for the StiType.CheckSh layout and a chosen ENPrintType. Print,
 * printer, preview and design calls are passed to it, and each outcome comes back as a bool.
 */
using System;
using CheckPrint.CheckPrinter.OtherClass;
using PacketParser.Entities;
using Serilog;
using Stimulsoft.Report;

namespace CheckPrint.CheckPrinter.Print;

public class clsCheckSh
{
    private ENPrintType _paper;
    private ReportGenerator _cls;
    private StiReport? _rpt;

    public clsCheckSh(ENPrintType paper)
    {
        _paper = paper;
        _cls = new ReportGenerator(StiType.CheckSh, _paper);
    }
    /// <summary>
    /// With no argument the paper defaults to ENPrintType.NFinal and _rpt takes the generator's
    /// report here. Otherwise _rpt stays unset until Design succeeds.
    /// </summary>
    public clsCheckSh()
    {
        _paper = ENPrintType.NFinal;
        _cls = new ReportGenerator(StiType.CheckSh, _paper);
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
            // Designer failures are logged and turned into false.
            Log.Error(ex, "");
            return false;
        }
    }
}
