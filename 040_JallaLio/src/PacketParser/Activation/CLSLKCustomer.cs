/*
 * Declares CLSLKCustomer with one static method, SendSMS, which takes a WebCus and runs inside a
 * JaegerMonitor scope.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;

namespace PacketParser.Activation
{
    public class CLSLKCustomer
    {
        public static void SendSMS(WebCus customer)
        {
            using var monitor = new JaegerMonitor();
        }

    }
}
