namespace PacketParser.Entities
{
    /// <summary>
    /// Error codes the PC-POS classes put in PosResult.ResponseCode when the failure is on the PC
    /// side. Kept clear of the bank answers (0 to 114, "0"/"00" being success) and of the codes
    /// 461 to 530 that PcPosBelrotor maps terminal and switch answers to.
    /// </summary>
    public enum EnPcPosErrorCode : int
    {
        /// <summary>
        /// The port (serial or network) could not be opened or read.
        /// </summary>
        ReadPortError = 531
    }
}
