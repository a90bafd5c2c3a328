/*
 * Paged request with a readStatus filter that starts at ReadStatus.Both.
 */
using PacketParser.Entities;

namespace PacketParser.DepartmentApiModel.RequestModel
{
    public class PaymentRequestModelcs : BaseRequestModel
    {
        public ReadStatus readStatus { get; set; } = ReadStatus.Both;
    }
}
