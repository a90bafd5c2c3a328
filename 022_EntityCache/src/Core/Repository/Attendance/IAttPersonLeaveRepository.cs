/*
 * Contract for AttPersonLeaveBusiness records, built on ISyncRepository<AttPersonLeaveBusiness>,
 * declaring no members beyond those it inherits.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Attendance;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Attendance
{
    public interface IAttPersonLeaveRepository : ISyncRepository<AttPersonLeaveBusiness>
    {
    }
}
