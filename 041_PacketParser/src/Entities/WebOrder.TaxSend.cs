using System;

namespace PacketParser.Entities
{
    public partial class WebOrder
    {
        /// <summary>موضوع صورتحساب الکترونیکی که با آن به سامانه مودیان فرستاده می شود (اصلی، اصلاحی، ابطالی، برگشتی)</summary>
        public EnTaxInvoiceSubject TaxSubject { get; set; } = EnTaxInvoiceSubject.Sell;
        /// <summary>شماره مالیاتی صورتحساب مرجع، برای اصلاحی، ابطالی و برگشتی</summary>
        public string BaseTaxOrderId { get; set; } = "";
        /// <summary>تاریخ صورتحساب اصلاحی یا ابطالی</summary>
        public DateTime? TaxBillingDate { get; set; }

        /// <summary>
        /// Asks the server to send one invoice to the tax system under the tax client id of the
        /// sender; the answer comes back as TaxSendOrderResponse.
        /// </summary>
        public static Packet GenerateSendToTaxServiceRequest(string clientId, WebOrder order)
            => SinglePacket(new Tuple<string, WebOrder>(clientId ?? "", order), OrderActions.TaxSendOrderRequest);
    }
}
