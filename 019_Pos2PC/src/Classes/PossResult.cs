/*
 * Holds the fields of one terminal result, including connection settings, and derives a short
 * display text from its error flag, message and reference number.
 */
using System;

namespace Pos2PC.Classes
{
    public class PossResult
    {
        public DateTime DateM { get; set; }
        public string CardNumber { get; set; }
        public string SanadNo { get; set; }
        public string MerchantCode { get; set; }
        public string SequenceNumber { get; set; }
        public string RefrencedNumber { get; set; }
        public string TerminalCode { get; set; }
        public bool HasError { get; set; }
        public string Message { get; set; }
        public string SerialPortName_IP { get; set; }
        public long BaudRate_TCPPortNO { get; set; }

        public string FullDescription
        {
            get
            {
                // HasError takes priority, so Message is returned even when a reference number
                // exists. Otherwise a non-empty reference gets a fixed label prefix, and with
                // neither the result is an empty string, never null.
                if(HasError)
                {
                    return Message;
                }
                else if(!string.IsNullOrEmpty(RefrencedNumber))
                {
                     return "مرجع= " + RefrencedNumber;
                }
                
                return "";
            }
        }
    }


}
