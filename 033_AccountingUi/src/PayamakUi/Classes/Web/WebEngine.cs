/*
 * Constructing an instance starts an endless loop that calls WebSMS.StartSend every thirty
 * minutes, each time with a fresh 60-second cancellation token, and logs failures without
 * stopping.
 */
using EntityCache;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace PayamakUi.Classes.Web
{
    class WebEngine
    {
        public WebEngine()
        {
            // The returned task is not awaited, so the constructor returns at the first await
            // while the loop keeps running.
            WebCheckere_Tick();
        }

        private static async Task<bool> WebCheckere_Tick()
        {
            while (true)
            {
                try
                {
                    await WebSMS.StartSend(new CancellationTokenSource(60000).Token);
                }
                catch (Exception exp)
                {
                    Log.Error(exp, "");
                }

                // The delay is outside try, so a failed send still waits the full thirty minutes
                // before the next attempt.
                await Task.Delay(30 * 60 * 1000);
            }
        }
    }
}
