/*
 * Paged request carrying a readStatus value initialised to ReadStatus.Both.
 */
using PacketParser.Entities;

namespace PacketParser.DepartmentApiModel.RequestModel
{
    public class RecptionRequestModelcs : BaseRequestModel
    {
        public ReadStatus readStatus { get; set; } = ReadStatus.Both;
    }
}
