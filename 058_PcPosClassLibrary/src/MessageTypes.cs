namespace PcPosClassLibrary
{
    /// <summary>The requests MessagePcPos builds for the terminal (each with its class and type codes there).</summary>
    public enum MessageTypes
    {
        GeneralReport,
        Sale,
        PCCancel,
        Evoucher,
        BalanceEnquiry,
        BillPayment,
        Finish,
        Insurance,
        MultiPaymentSale,
        InqUniqInvNum,
        InqLastTran,
        InqSeqNum,
        InqDate,
        POSStatus,
    }

    /// <summary>What went wrong with a reply frame before its fields could be read.</summary>
    public enum errorTypes
    {
        /// <summary>The frame's fields did not arrive (fewer bytes than its header announced) or its digest does not match them.</summary>
        Payload = 1,
    }

    /// <summary>Where NetworkManager writes what it sends and receives (NetworkManager.logger).</summary>
    public delegate void WriteLog(string text);
}
