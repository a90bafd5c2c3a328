/*
 * Contract for user records: saving with caller information; loading by credentials, by id or by
 * tax client id; listing by source; and setters for device, database, PC serial and login values
 * keyed by user id.
 */
using PacketParser.Entities;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using System.Collections.Generic;
using System;

namespace Server.Core
{

    public interface IDalUser
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(short DepId, WebUser user, string callerInfo);
        Task<WebUser> LoadDataAsync(string Username, string Password);
        Task<IEnumerable<WebUser>> GetAllAsync(ENSource source);
        Task<ReturnedSaveFuncInfo> SetAndroidImeAsync(int Id, long AndroidIme);

        Task<ReturnedSaveFuncInfo> SetDBGuidAsync(int Id, Guid guid);
        Task<WebUser> LoadDataAsync(int userId);
        /// <summary>
        /// This takes a short id, while the other setters take an int, so an int user id must be
        /// cast before calling it.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SetPcSerialAsync(short id, string cpuSerial);
        Task<ReturnedSaveFuncInfo> SetLastLoginAsync(int id, DateTime now);
        Task<WebUser> LoadDataByTaxClientIdAsync(string taxClientId);
        Task<WebUser> GetByUserOfDepartmentAsync(int depId, ENSource source);
    }
}
