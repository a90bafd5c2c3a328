using System;
using System.Dynamic;

namespace PacketParser.PosToPc.PardakhtTelvebexAndroid
{
    /// <summary>
    /// Request model for a Pardakht Telvebex Android terminal. All fields are strings, and number
    /// formats and padding follow the terminal protocol.
    /// </summary>
    public class PcPosPardakhtTelvebexAndroid
    {
        /// <summary>
        /// Magic value which identifying PCPOS which are belongs to pardakht telvebex company
        /// </summary>
        public string AndroidPosMessageHeader { get; set; }

        /// <summary>
        /// Type of Card reader POS, POS only receives this parametr and send response in case of success respose it returns "001" otherwise will return "-1"
        /// </summary>
        public string ECRType { get; set; }
        /// <summary>
        /// Amount requested by end user
        /// </summary>
        public string Amount { get; set; }
        /// <summary>
        /// Transaction type can be one of:
        /// "01" Bank sale,
        /// "02" Charity,
        /// "03" Bill payment,
        /// "04" Find card activity
        /// </summary>
        public string TransactionType { get; set; }

        /// <summary>
        /// Bill number that user has printed before
        /// </summary>
        public string BillNo { get; set; }

        /// <summary>
        /// Optional parameter returns additional responce from server
        /// </summary>
        public string AdditionalData { get; set; }

        /// <summary>
        /// Additional amount used for calculation of loyality point in HuaWei POS Terminals
        /// </summary>
        public string OriginalAmount { get; set; }

        /// <summary>
        /// waiting time for for swiping card, it is only valid in HuaWei pos terminals
        /// </summary>
        public string SwipeCardTimeOut { get; set; }
    }
}
