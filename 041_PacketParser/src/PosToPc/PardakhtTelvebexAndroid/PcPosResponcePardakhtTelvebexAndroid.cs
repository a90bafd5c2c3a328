namespace PacketParser.PosToPc.PardakhtTelvebexAndroid
{
    /// <summary>
    /// Reply model from a Pardakht Telvebex Android terminal. Success is read from Status, whose
    /// values differ between smart and non-smart devices.
    /// </summary>
    public class PcPosResponcePardakhtTelvebexAndroid
    {
        /// <summary>
        /// Status returned for Transaction:
        /// "OK" For Smart POS,
        /// "1" Or "2" For Unsmart POS,
        /// "Error" Or "-1" Or "-7" For Cancels Transaction
        /// </summary>
        /// <value>The Status of Transaction</value>
        public string Status { set; get; }

        /// <summary>
        /// Terminal identifier as sent by the device.
        /// </summary>
        public string TerminalID { get; set; }

        public string Stan { get; set; }

        /// <summary>
        /// Invoice number or Reference number
        /// </summary>
        public string RRn { get; set; }

        public string ResponceCode { get; set; }

        public string CustomerCardNO { get; set; }

        public string TransactionDateTime { get; set; }

        public string Description { get; set; }
    }
}
