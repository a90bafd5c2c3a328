/*
 * Carries one row of a tax order log report: the old and new tax states, the subject, the send and
 * delivery dates, the tax identifiers, error details, the order totals and the account party.
 * Display properties turn enums into text with Utilities.GetDisplay and dates into text with
 * Calendar.MiladiToShamsi.
 */
using PacketParser;
using PacketParser.Entities;
using System;

namespace EntityCache.Business.OrderDepot
{
    public class TaxOrderLogReportBusiness
    {
        public Guid Guid { get; set; }
        public Guid OrderGuid { get; set; }

        public EnTaxResult OldState { get; set; }
        public string ActionForDisplay => PacketParser.Utilities.GetDisplay(OldState);
        public EnTaxResult? NewState { get; set; }

        public string TaxResultForDisplay
        {
            get
            {
                var t = "";
                // A null NewState and a NewState equal to the enum's default value both give an
                // empty string.
                if (NewState.GetValueOrDefault() != default(EnTaxResult))
                {
                    t = PacketParser.Utilities.GetDisplay(NewState.Value);
                }
                return t;
            }
        }

        public EnTaxInvoiceSubject Subject { get; set; }
        public string SubjectForDisplay => PacketParser.Utilities.GetDisplay(Subject);

        public DateTime? TaxSendDate { get; set; }
        public string TaxSendDateSh => Calendar.MiladiToShamsi(TaxSendDate);
        /// <summary>
        /// Hour and minute are not zero-padded, so 09:05 shows as "9:5"; a null date gives an empty
        /// string.
        /// </summary>
        public string TaxSendDateTime => TaxSendDate.HasValue ? $"{TaxSendDate.Value.Hour}:{TaxSendDate.Value.Minute}" : "";

        public string TaxRefrenceNumber { get; set; }

        public DateTime? TaxDeliveryDate { get; set; }
        public string DeliveryDateSh => Calendar.MiladiToShamsi(TaxDeliveryDate);
        /// <summary>
        /// Same format as TaxSendDateTime: no zero padding, and an empty string when
        /// TaxDeliveryDate is null.
        /// </summary>
        public string DeliveryDateTime => TaxDeliveryDate.HasValue ? $"{TaxDeliveryDate.Value.Hour}:{TaxDeliveryDate.Value.Minute}" : "";

        public string TaxResultErrorCode { get; set; }
        public string TaxResultMessage { get; set; }
        public string TaxUid { get; set; }
        public string TaxOrderId { get; set; }

        public DateTime InsertDate { get; set; }
        public string InsertDateSh => Calendar.MiladiToShamsi(InsertDate);

        public decimal TotalSum { get; set; }
        public decimal Discount { get; set; }
        public decimal Tax { get; set; }

        public DateTime OrderDate { get; set; }
        public string OrderDateSh => Calendar.MiladiToShamsi(OrderDate);

        public Guid TafsilGuid { get; set; }
        public string TafsilName { get; set; }


        public int Id2 { get; set; }
        public string BaseTaxOrderId { get; set; }
        public short Ordinal { get; set; }
    }
}
