/*
 * Paged request that adds an optional GroupGuid, declared as a field rather than a property.
 */
using System;

namespace PacketParser.DepartmentApiModel.RequestModel
{
    public class ProductRequestModel:BaseRequestModel
    {
        public Guid? GroupGuid;
    }
}
