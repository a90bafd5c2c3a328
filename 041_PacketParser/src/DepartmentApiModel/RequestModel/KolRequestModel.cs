/*
 * Paged request that adds nothing to the base paging and LastModified parameters.
 */
using PacketParser.Entities;

namespace PacketParser.DepartmentApiModel.RequestModel
{
    public class KolRequestModel : BaseRequestModel
    {

    }
}
