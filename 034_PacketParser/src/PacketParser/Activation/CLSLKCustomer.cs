/*
 * Holds one static SMS entry point for a customer record, with its body wrapped in a monitoring
 * scope and in error logging.
 */
using System;
using System.Timers;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PacketParser.Activation
{
    public class CLSLKCustomer
    {

        public static void SendSMS(WebCus customer)
        {
            using var _ = new JaegerMonitor();
            try
            {
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }
    }
}
