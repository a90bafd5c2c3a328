    /*
     * Creating the engine runs one background task that calls Process.StartWebEngine, waits 30
     * minutes and logs any failure. The static members hold settings shared by every instance: a
     * delivery flag that is on by default, a port number and speed, and a Windows Forms timer.
     */
    using System;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Serilog;
    using EntityCache.Business.Accounting;

    namespace PayamakUi.Classes.GSM
    {
        public class GSM_Engine
        {
            #region properties
            public static Timer GSMCheckere = new Timer();

            public static bool Delivery { get; set; } = true;

            public static short PortNumber { set; get; } = 0;

            public static long PortSpeed
            {
                get; set;
            } = 0;
            #endregion

            #region constructor   
            public GSM_Engine()
            {
                // Not awaited, so the constructor returns at once.
                Task.Run(() => WebCheckere_Tick());
            }
            #endregion

            private static async Task<bool> WebCheckere_Tick()
            {
                try
                {
                    Process.StartWebEngine();
                    await Task.Delay(1800000);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return true;
            }

        }
    }
