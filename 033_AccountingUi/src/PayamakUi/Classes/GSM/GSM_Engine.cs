/*
 * Constructing an instance starts one background send through WebSMS.StartSend, then waits thirty
 * minutes before that task completes. Errors are logged, not rethrown. Static properties hold
 * delivery and port settings shared by every instance.
 */
using EntityCache;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PayamakUi.Classes.Web;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using Timer = System.Windows.Forms.Timer;

namespace PayamakUi.Classes.GSM
{
    public class GSM_Engine
    {
        public static Timer GSMCheckere = new Timer();
        public GSM_Engine()
        {
            Task.Run(() =>
            {
                return WebCheckere_Tick();
            });
        }

        private static async Task<bool> WebCheckere_Tick()
        {
            try
            {
                // A default CancellationToken can never be cancelled, so this send runs with no
                // time limit.
                await WebSMS.StartSend(default(CancellationToken));

                await Task.Delay(30 * 60 * 1000);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }

            return true;
        }

        public static bool Delivery { get; set; } = true;

        public static short PortNumber { get; set; } = 0;

        public static long PortSpeed { get; set; } = 0;
    }
}
