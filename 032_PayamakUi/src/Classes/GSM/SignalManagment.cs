    /*
     * Keeps the last reported signal strength under "SignalStrength" in DalnenorSettings.Registry
     * rather than in memory. Setting it records the time, writes the value and raises Signal.
     * Reading it resets the stored value to "0" once more than 200 seconds have passed since the
     * last update, so a stale reading decays to zero.
     */
    using PayamakSettings;
    using DalnenorSettings = PayamakSettings.DalnenorSettings;
    using Serilog;
    using System;

    namespace PayamakUi.Classes.GSM
    {
        public class SignalManagment
        {
            #region properties
            public static event SignalEventHandler Signal;

            public static short SignalStrength
            {
                get
                {
                    try
                    {
                        // Compared on time of day only, and the gap counts in either direction.
                        var xSecond = LastUpdate.Subtract(DateTime.Now.TimeOfDay).TotalSeconds;
                        if (Math.Abs(xSecond) > 200)
                        {
                            DalnenorSettings.Registry.Write("SignalStrength", "0");
                            LastUpdate = DateTime.Now.TimeOfDay;
                        }
                        // An unreadable or unparsable stored value is logged and read as 0.
                        return short.Parse(DalnenorSettings.Registry.Read("SignalStrength"));
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        return (short)0;
                    }
                }
                set
                {
                    try
                    {
                        LastUpdate = DateTime.Now.TimeOfDay;
                        DalnenorSettings.Registry.Write("SignalStrength", value);
                        Signal?.Invoke(value);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }
            }

            /// <summary>
            /// Time of day of the last set or reset, starting when the class loads.
            /// </summary>
            private static TimeSpan LastUpdate = DateTime.Now.TimeOfDay;
            #endregion

            #region delegate
            public delegate void SignalEventHandler(short Signal);
            #endregion
        }
    }
