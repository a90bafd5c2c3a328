/*
 * Compact department-user record that serializes through its Serializable base and offers a static
 * fetch of all such users. Date fields hold Gregorian values, and their Sh counterparts, converted
 * through Calendar.MiladiToCalture, are excluded from JSON. The fetch wraps
 * UserDepartmentClient.GetAllDepartmentUserAsync in a JaegerMonitor that is disposed when the
 * method ends. It reports errors inside the returned wrapper.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities.Interfaces.Department;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.Department
{
    public class WebUserDepartmentCompact : Serializable<WebUserDepartmentCompact>
    , IUserDepartmentCompact
    {
        public Guid Guid { get; set; }
        public int Id { get; set; }
        public string Name { get; set; } = "";

        public string Mob { get; set; } = "";
        /// <summary>
        /// A new instance defaults to expiring seven days after creation, with its registration and
        /// last login times set to the creation time.
        /// </summary>
        public DateTime ExpireDate { get; set; } = DateTime.Now.AddDays(7);
        public DateTime DateRegister { get; set; } = DateTime.Now;
        public DateTime LastLogin { get; set; } = DateTime.Now;
        public DateTime DepartmentExpireDate { get; set; }
        public string UserFullName { get; set; }
        public ENSource Type { get; set; }//نوع سیستم مشتری
        public short DepId { get; set; }//شماره دپارتمان مشتری در وب سرویس حسابداری جزئی




        [JsonIgnore]
        public string LastLoginSh => Calendar.MiladiToCalture(LastLogin);
        [JsonIgnore]
        public string ExpireDateSh => Calendar.MiladiToCalture(ExpireDate);
        [JsonIgnore]
        public string DateRegisterSh => Calendar.MiladiToCalture(DateRegister);
        [JsonIgnore]
        public string DepartmentExpireDateSh => Calendar.MiladiToCalture(DepartmentExpireDate);
        public static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<List<WebUserDepartmentCompact>>>> GetAllWebUserDepartmentCompactAsync(string depUser, string depPass, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<WebResponse<List<WebUserDepartmentCompact>>>();
            try
            {
                // The token is checked only once, before the call; a token that is already
                // cancelled yields an error result without contacting the client.
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                var rslt = await UserDepartmentClient.GetAllDepartmentUserAsync(depUser, depPass, token);
                // The client result is passed to AddReturnedValue and its value is copied
                // separately into ret.value, so ret carries both.
                ret.AddReturnedValue(rslt);
                ret.value = rslt.value;
            }
            catch (Exception ex)
            {
                // On an exception the error is logged and recorded in ret before it is returned.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
