/*
 * Declares WebDepartment lookups by id, TafsilGuid, user name with password, or user name alone.
 * It also has a save and a call that returns the short department id for a user name inside a
 * ReturnedSaveFuncInfoWithValue.
 */
using PacketParser.Entities;
using Server.Core.Connection;

namespace Server.Core
{
    public interface IDalDepartment
    {
        Task<WebDepartment?> LoadDataAsync(short DepId);
        Task<WebDepartment?> LoadDataAsync(Guid tafsilGuid);
        Task<WebDepartment?> LoadDataAsync(string userName, string password);
        Task<WebDepartment?> GetAsync(string userName);
        Task<BusinessLayer.ReturnedSaveFuncInfoWithValue<short>> GetDepartmentIdAsync(string userName);
        Task<BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(WebDepartment item);
    }

}
