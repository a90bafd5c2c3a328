namespace Pos2PC
{
    /// <summary>
    /// The Mellat terminal (POS_PC) as FRMPos reads its reply (read as SamanKishPOS's); no window starts a sale on it.
    /// </summary>
    public class MellatPOS
    {
        public bool HasError => ErrorMessage.Length > 0;
        public string CardNumber { get; } = "";
        public string MerchantCode { get; } = "";
        public string SequenceNumber { get; } = "";
        public string ReferenceNumber { get; } = "";
        public string TerminalCode { get; } = "";
        public string ErrorMessage { get; } = "";
    }
}
