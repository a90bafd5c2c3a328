/*
 * Launches the web engine on a background task when constructed.
 */
using System;
using System.Threading.Tasks;
using Serilog;

namespace PayamakUi.Classes.Web
{
    class WebEngine
    {
        public WebEngine()
        {
            Task.Run(() => WebCheckere_Tick());
        }
        /// <summary>
        /// Runs once: it starts the engine, waits 30 minutes (30×60×1000 ms) and returns; the
        /// constructor discards the result.
        /// </summary>
        private static async Task<bool> WebCheckere_Tick()
        {
            try
            {
                PayamakUi.Classes.Process.StartWebEngine();
                await Task.Delay(30 * 60 * 1000);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return true;
        }
    }
}
