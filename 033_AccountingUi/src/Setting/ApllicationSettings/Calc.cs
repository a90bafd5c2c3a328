/*
 * Keeps at most one calculator window alive through a static field: each show call closes and
 * disposes any previous window, then creates, wires and shows a new one owned by the given window,
 * logging any error.
 */
using System;
using System.Windows.Forms;
using Serilog;

namespace AccountingUi.Setting.ApllicationSettings
{
    public class Calc
    {
        private static FRMCalc _Calc;

        public static void show(string contextGuid,IWin32Window owner)
        {
            try
            {
                if (_Calc != null)
                {
                    _Calc.KeyDown -= _Calc.FRMCalc_KeyDown;
                    _Calc.Close();
                    _Calc.Dispose();
                }

                _Calc = new FRMCalc(contextGuid);

                _Calc.KeyDown += _Calc.FRMCalc_KeyDown;
                _Calc.Show(owner);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
