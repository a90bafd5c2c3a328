/*
 * Keeps at most one background thread alive, which loops forever and sleeps one minute per pass.
 * STConnectionNet starts the thread only when no live thread is stored in the static field.
 * STConnectionNet_ is the loop that the thread runs.
 */
using PacketParser.Entities;
using System;
using System.Threading;


namespace AccountingDal.Web
{
    public class InternetConnection
    {
        public bool Connect { get; set; }
        static Thread _t_STConnectionNet;
        public static void STConnectionNet()
        {
            using var monitor = new JaegerMonitor(nameof(STConnectionNet));
            try
            {
                // A stored thread that is still running makes repeated calls return at once, so
                // they do not stack up loops.
                if (_t_STConnectionNet != null && _t_STConnectionNet.IsAlive)
                    return;
                _t_STConnectionNet = new Thread(STConnectionNet_);
                // As a background thread it does not keep the process alive on shutdown.
                _t_STConnectionNet.IsBackground = true;
                _t_STConnectionNet.Start();
            }
            catch (Exception x)
            {
                WebErrorLog.ErrorLogInstance.StartLog(x);
            }
        }
        public static void STConnectionNet_()
        {
            using var monitor = new JaegerMonitor(nameof(STConnectionNet_));
            try
            {
                while (true)
                {

                    try
                    {
                    }
                    finally
                    {
                        // The sleep sits in finally, so every pass waits 60000 ms, which is one
                        // minute, even if the body throws.
                        Thread.Sleep(60000);
                    }

                }
            }
            catch (Exception x)
            {
                WebErrorLog.ErrorLogInstance.StartLog(x);
            }
        }
    }
}
