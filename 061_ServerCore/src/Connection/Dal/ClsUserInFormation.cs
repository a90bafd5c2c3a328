/*
 * Filters user information by access: non-accounting connections get null, while accounting
 * connections get the input copied to a list, or null if the input is null.
 */
using PacketParser.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    public class ClsUserInFormation : IEntity<WebUserInformation>
    {
        public Task<List<WebUserInformation>> ApplyAccessAsync(IEnumerable<WebUserInformation> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
            {
                return Task.FromResult<List<WebUserInformation>>(null);
            }

            return Task.FromResult(lst?.ToList());
        }
    }
}
