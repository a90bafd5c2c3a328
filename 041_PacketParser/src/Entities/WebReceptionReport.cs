/*
 * Holds one row of the received-payment list. The row records who handed over the money, the
 * cashier, the amounts split by payment kind, a set of columns kept to match the document table,
 * display images, and sync and delivery state. It is a plain property bag with no logic.
 */
using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// لیست دریافت وجه
    /// </summary>
    public class WebReceptionReport
    {
        public Guid Guid { get; set; }

        public DateTime DateM { get; set; }

        public string Time { get; set; }

        public int Id2 { get; set; }
        /// <summary>
        /// تفصیلی که تحویل میدهد
        /// </summary>
        public Guid TafsilGuid { get; set; }

        public Guid TafsilGroupGuid { get; set; }
        public Guid MoeinGuid { get; set; }

        /// <summary>
        /// صدوقدار
        /// </summary>
        public Guid CashierGuid { get; set; }

        public string TafsilName { get; set; }
        /// <summary>
        /// شرح سند حسابداری
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// تحویلی نقدی
        /// </summary>
        public decimal SumNaghd { get; set; }
        /// <summary>
        /// تحویلی حواله
        /// </summary>
        public decimal SumHavale { get; set; }
        /// <summary>
        /// چک شناسا
        /// </summary>
        public decimal SumChequeSh { get; set; }
        /// <summary>
        /// چک مجازی
        /// </summary>
        public decimal SumChequeM { get; set; }
        /// <summary>
        /// تحویلی
        /// انتقالی
        /// </summary>
        public decimal SumEnteghal { get; set; }
        /// <summary>
        /// جمع 
        /// </summary>
        public decimal Sum { get; set; }

        #region ستون های سازگاری با جدول سند
        /// <summary>
        /// These columns mirror the document table. Here SanadSt is a short, not the SanadSt type
        /// that the order report uses.
        /// </summary>
        public bool IsChecked { get; set; }
        public int StatusId { get; set; }

        public ENSource Source { get; set; }
        public short SanadSt { get; set; }
        #endregion


        /// <summary>
        /// Raw image bytes for the source, the server status and the document status, one array of
        /// each per row; each stays null until it is filled.
        /// </summary>
        public byte[] SourceImage { get; set; }
        public byte[] ServerStatusImage { get; set; }
        public byte[] SanadStatusImage { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }

        public string HostRefrenced { get; set; }
        public int SanadNo { get; set; }
        public DateTime Modified { get; set; }

        public bool Status { get; set; }

        public string ContextGuid { get; set; }
        public bool IsTemp { get; set; }

        public int DeliveryId { get; set; }

        public string SendToServerStatus { get; set; }

        /// <summary>
        /// The setter is private, so only code inside this class can assign Type; everywhere else
        /// it is read-only.
        /// </summary>
        public EnKhazaneMaster Type { get; private set; }

        public string AndroidIme { get; set; }
        public DateTime? TransferDate { get; set; }
        public string CpuSerial { get; set; }
        public DateTime DateSabt { get; set; }
        public string HddSerial { get; set; }
        public short IdUser { get; set; }
        public string Ip { get; set; }
        public string LkSerial { get; set; }
        public decimal AfterAccount { get; set; }
        public decimal BeforeAccount { get; set; }
        public DependencyType DependencyType { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        /// <summary>
        /// Nullable, which allows a delivery status that has not been set.
        /// </summary>
        public bool? DeliveryStatus { get; set; }

        /// <summary>
        /// SumBankPos stands apart from the payment-kind sums above, and this class does not add it
        /// into any of them.
        /// </summary>
        public decimal SumBankPos { get; set; }
    }
}
