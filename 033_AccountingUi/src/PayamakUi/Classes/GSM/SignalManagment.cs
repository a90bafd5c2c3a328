/*
 * Keeps the current signal strength as a registry value and notifies subscribers through the
 * static Signal event whenever it is set. Reading it returns 0 once no update has arrived for more
 * than 200 seconds, because the getter then overwrites the stored value with 0.
 */
using PayamakSettings;
using Serilog;
using System;

namespace PayamakUi.Classes.GSM
{
    public class SignalManagment
    {
        public delegate void SignalEventHandler(short Signal);
        public static event SignalEventHandler Signal;
        static TimeSpan _LastUpdate = DateTime.Now.TimeOfDay;

        public static short SignalStrength
        {
            get
            {
                try
                {
                    // Compares times of day rather than full timestamps. The absolute value means
                    // the order of the subtraction does not matter.
                    if (Math.Abs(_LastUpdate.Subtract(DateTime.Now.TimeOfDay).TotalSeconds) > 200)
                    {
                        DalnenorSettings.Registry.Write("SignalStrength", "0");
                        _LastUpdate = DateTime.Now.TimeOfDay;
                    }
                    // A stored value that does not parse as a short is logged and read as 0.
                    return short.Parse(DalnenorSettings.Registry.Read("SignalStrength"));

                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    return 0;
                }
            }
            set
            {
                try
                {
                    _LastUpdate = DateTime.Now.TimeOfDay;
                    DalnenorSettings.Registry.Write("SignalStrength", value);
                    Signal?.Invoke(value);
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                }
            }
        }

    }
}
