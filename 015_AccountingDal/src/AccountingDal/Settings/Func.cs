/*
 * Filters key presses for numeric entry by setting SuppressKeyPress on the KeyEventArgs it is
 * given.
 */
using System;
using Serilog;
using Exception = System.Exception;

namespace AccountingDal.Settings
{
    public class Func
    {

        public void set_number(System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Allows top-row and numpad digits, Enter, the four arrows, Backspace and Delete;
                // every other key is suppressed. KeyCode excludes modifiers, so Shift with a digit
                // key also passes.
                if ((e.KeyCode >= System.Windows.Forms.Keys.NumPad0 & e.KeyCode <= System.Windows.Forms.Keys.NumPad9) |
                    (e.KeyCode >= System.Windows.Forms.Keys.D0 & e.KeyCode <= System.Windows.Forms.Keys.D9) |
                    e.KeyCode == System.Windows.Forms.Keys.Enter |
                    e.KeyCode == System.Windows.Forms.Keys.Up |
                    e.KeyCode == System.Windows.Forms.Keys.Down |
                    e.KeyCode == System.Windows.Forms.Keys.Back |
                    e.KeyCode == System.Windows.Forms.Keys.Delete |
                    e.KeyCode == System.Windows.Forms.Keys.Right |
                    e.KeyCode == System.Windows.Forms.Keys.Left)
                {
                    e.SuppressKeyPress = false;
                }
                else
                {
                    e.SuppressKeyPress = true;

                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");

            }
        }


    }

}
