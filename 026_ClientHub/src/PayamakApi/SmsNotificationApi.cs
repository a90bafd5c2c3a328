/*
 * Holds the base address and success reporter for SMS notification calls. It declares
 * DataRecieved, an async event whose handlers receive a BaseSmsNotification and return a Task.
 */
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Payamak.Entities;
using System;
using System.Threading.Tasks;

namespace ClientHub.PayamakApi
{
    public class SmsNotificationApi : ISmsNotificationService
    {
        /// <summary>
        /// The constructor always overwrites this initializer.
        /// </summary>
        private readonly string baseAddress = "https://localhost:7596/";
        private readonly ISuccessReporter reporter;

        public event Func<BaseSmsNotification, Task> DataRecieved;

        public SmsNotificationApi(string baseAddress, ISuccessReporter reporter)
        {
            this.baseAddress = baseAddress;
            this.reporter = reporter;
        }
    }
}
