namespace PacketParser.PosToPc.PardakhtTelvebexAndroid
{
    /// <summary>
    /// Reply model from a Meldalix Saderat Android terminal. ResultCode "00" marks success. The
    /// length notes give the sizes the device sends.
    /// </summary>
    public class PcPosResponceMeldalixSaderatAndroid
    {
        /// <summary>
        /// AMOUNT
        /// </summary>
        /// <value>The amount.</value>
        public string Amount { get; set; }

        /// <summary>
        /// 32 bytes referring number returned by PSP
        /// </summary>
        /// <value>The refrence code.</value>
        public string RefrenceCode { get; set; }

        /// <summary>
        /// transaction result, 2 Bytes
        /// Status code "00"
        /// Other codes means transaction failed
        /// </summary>
        /// <value>The result code.</value>
        public string ResultCode { get; set; }

        /// <summary>
        /// description code
        /// </summary>
        /// <value>The result description.</value>
        public string ResultDescription { get; set; }

        /// <summary>
        /// Gets or sets the terminal no.
        /// </summary>
        /// <value>The terminal no.</value>
        public string TerminalNo { get; set; }

        /// <summary>
        /// Max 15 Bytes for merchant affairs
        /// </summary>
        /// <value>The acceptor code.</value>
        public string AcceptorCode { get; set; }

        /// <summary>
        /// 6 Digist transaction tracking number
        /// </summary>
        /// <value>The trace no.</value>
        public string TraceNo { get; set; }

        /// <summary>
        /// Max 22 Bytes consists of first 6 and last 4 digit for card pan
        /// You can mask your card as you desire
        /// </summary>
        /// <value>The masked pan.</value>
        public string MaskedPan { get; set; }
    }
}
