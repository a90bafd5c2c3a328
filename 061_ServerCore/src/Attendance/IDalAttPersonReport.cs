/*
 * Contract for attendance person records: saving takes a WebAttPersonForPostToApi, while reading
 * by Guid returns a WebAttPerson, a different type.
 */
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Attendance;
using System;

namespace Server.Core.Attendance
{
    public interface IDalAttPersonReport
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(WebAttPersonForPostToApi item, short depId);
        Task<ReturnedSaveFuncInfoWithValue<WebAttPerson>> GetAsync(short depId, Guid guid);
    }
}
