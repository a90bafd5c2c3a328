using System;

namespace PacketParser.Activation
{
    public class LKFailed
    {
        public long LKSerial { get; set; }
        public string Description { get; set; } = "";
        public DateTime DateEX { get; set; } = DateTime.Now;
        /// <summary>
        /// 0  lknot found
        /// 1 lk Systemkey is invalide
        /// 2 lk Networkkey is invalide,
        /// 3 lk DbGuid invalide
        /// 4 lk MinVersion low than excpeted
        /// 5 lk has some error in Num of user access,num of diposit,
        /// 6 its concerte to main db but other errors
        /// </summary>
        public short Status { get; set; }
    }
}
