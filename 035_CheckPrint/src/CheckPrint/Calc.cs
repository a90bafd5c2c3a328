/*
 * Keeps one calculator window open at a time: each call closes and disposes the previous one, then
 * shows a new one with key handling attached.
 */
using System;
using Serilog;
using Softgroup.NetCalculator;


namespace CheckPrint;
public class Calc
{
    private static FRMCalc _Calc;

    public static void show(string contextGuid)
    {
        try
        {
            _Calc?.Close();
            _Calc?.Dispose();
            _Calc = new FRMCalc(contextGuid);
            _Calc.KeyDown += _Calc.FRMCalc_KeyDown;
            _Calc.Show();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
}
