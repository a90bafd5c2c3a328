/*
 * Builds a user's AccessLevel with one flag per eAccessFunctions value. The string overload parses
 * the text into a Guid and delegates to the Guid overload. That overload fetches the user through
 * the cached UserAccHelper lookup with its default 60-second window.
 */
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Entities;
using PacketParser.Access;
using Serilog;
using static PacketParser.Tools;

namespace SolraTix
{
    public partial class UserAccess
    {
        public static async Task<AccessLevel> GetAccessLevelAsync(string connectionString, string userGuid)
        {
            using (var monitor = new JaegerMonitor())
            {
                return await GetAccessLevelAsync(connectionString, new Guid(userGuid));
            }
        }
        public static async Task<AccessLevel> GetAccessLevelAsync(string connectionString, Guid userGuid)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new AccessLevel();

                var user = await UserAccHelper.GetAsync(connectionString, userGuid);

                // An unknown user or a failed lookup yields a fresh default AccessLevel on which
                // this code sets nothing.
                if (user is null)
                    return new AccessLevel();

                // Administrators get every function. Anyone else needs one awaited HasAccessAsync
                // call per function, made one after another and keyed by the enum member's name.
                foreach (var item in Enum.GetValues(typeof(eAccessFunctions)))
                {
                    if (user.IsAdmin)
                        ret.Set((eAccessFunctions)item, true);
                    else
                        ret.Set((eAccessFunctions)item, await HasAccessAsync(connectionString, userGuid, ((eAccessFunctions)item).ToString()));
                }
                return ret;
            }
        }
    }
}
