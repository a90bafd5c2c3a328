/*
 * Carries the credit as a string, paired with a ResponseResult message.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.EventArgs.Sms
{
    public class GaltemexGetCreditResponse
    {
        public string Credit { get; set; }
        public ResponseResult Message { get; set; }
    }
}
