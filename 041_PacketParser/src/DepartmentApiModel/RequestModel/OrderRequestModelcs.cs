/*
 * Paged request that adds a readStatus filter, which defaults to ReadStatus.Both.
 */
using PacketParser.Entities;

namespace PacketParser.DepartmentApiModel.RequestModel
{
    public class OrderRequestModelcs : BaseRequestModel
    {
        public ReadStatus readStatus { get; set; } = ReadStatus.Both;
    }
}
