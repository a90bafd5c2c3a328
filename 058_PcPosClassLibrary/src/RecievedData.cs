namespace PcPosClassLibrary
{
    /// <summary>
    /// One reply of the terminal as its callers read it (Pos2PC's Melbeza wrapper).
    /// </summary>
    public class RecievedData
    {
        public bool HasError { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; } = "";
        public string CardNumber { get; set; } = "";
        public string MerchantCode { get; set; } = "";
        public string SequenceNumber { get; set; } = "";
        public string ReferenceNumber { get; set; } = "";
        public string TerminalCode { get; set; } = "";
    }

    public delegate void DataRecievedEventHandler(object sender, DataRecievedArgs e);
}
