/*
 * Paged request that adds an optional GroupGuid, declared as a public field rather than a
 * property.
 */
using System;

namespace PacketParser.DepartmentApiModel.RequestModel
{
    public class CustomerRequestModel:BaseRequestModel
    {
       public Guid? GroupGuid;
    }
}
