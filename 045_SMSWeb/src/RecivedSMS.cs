/*
 * Holds one received message: sender number, receiving number, text and timestamp, each a plain
 * get/set over a backing field, plus a read-only DateSh string derived from Date.
 */
using System;

namespace SMSWeb
{
    public class RecivedSMS
    {
        private string senderNumber = "";
        private string recivedNumber = "";
        private string message = "";
        /// <summary>
        /// The DateTime.Now default is always replaced, because the constructor assigns Date from
        /// dateM.
        /// </summary>
        private DateTime date = DateTime.Now;
        /// <summary>
        /// Null arguments are stored as given, replacing the empty-string field defaults.
        /// </summary>
        public RecivedSMS(string senderNumber, string recivedNumber, string message, DateTime dateM)
        {
            SenderNumber = senderNumber;
            RecivedNumber = recivedNumber;
            Message = message;
            Date = dateM;
        }
        public string DateSh
        {
            // This is recomputed on every read, so a later change to Date also changes DateSh.
            get { return PacketParser.Calendar.MiladiToShamsi(Date); }
        }
        public string SenderNumber
        {
            get
            {
                return senderNumber;
            }

            set
            {
                senderNumber = value;
            }
        }

        public string RecivedNumber
        {
            get
            {
                return recivedNumber;
            }

            set
            {
                recivedNumber = value;
            }
        }

        public string Message
        {
            get
            {
                return message;
            }

            set
            {
                message = value;
            }
        }

        public DateTime Date
        {
            get
            {
                return date;
            }

            set
            {
                date = value;
            }
        }
    }
}
