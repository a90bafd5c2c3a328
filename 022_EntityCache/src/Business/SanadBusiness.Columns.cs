using PacketParser.Entities;
using System;

namespace EntityCache.Business
{
    /// <summary>
    /// The voucher header columns read by the SQL loader of the server's voucher repository
    /// (SanadPersistanceRepository.LoadDataAsync): date parts, cheque data, the co-signer
    /// (Hamsan) sums and the send state, held as read.
    /// </summary>
    public partial class SanadBusiness
    {
        public int SanadId { get; set; }
        public short Sal { get; set; }
        public short Mah { get; set; }
        public short Roz { get; set; }
        public string Hour { get; set; }
        public string DateSH { get; set; }
        public string DateCheckSh { get; set; }
        public DateTime DateCheckM { get; set; }
        public short DateCheckType { get; set; }
        public short DateCheckSystem { get; set; }
        public short Flag { get; private set; }
        public short ShouldSend { get; private set; }
        public short InfoKind { get; set; }
        public short SanadMode { get; set; }
        public short CodeSal { get; set; }
        public bool IsSendMessageToKasbokar { get; set; }
        public string UserName { get; set; }
        public byte HamsanMode { get; set; }
        public decimal HamsanBedehkar { get; set; }
        public decimal HamsanBestankar { get; set; }
        public decimal HamsanMandeh { get; set; }
        public byte CheckType { get; set; }
        public string CheckName { get; set; }
        public string CheckNo { get; set; }
        public DateTime CheckDate { get; set; }
        public string Shomareh { get; set; }
        public string BillNo { get; set; }
        public string FishVariz { get; set; }

        public void SetUserGuid(Guid userGuid) => UserGuid = userGuid;
        public void SetFlag(short flag) => Flag = flag;

        /// <summary>
        /// The row's send flag and the server's receive state, as stored together.
        /// </summary>
        public void SetClientStatus(short shouldSend, ServerStatusForClient serverStatus)
        {
            ShouldSend = shouldSend;
            ServerStatus = serverStatus;
        }
    }
}
