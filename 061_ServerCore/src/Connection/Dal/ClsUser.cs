/*
 * Hands web user lists only to accounting-family connections; every other connection gets a null
 * result, not an empty list.
 */
using PacketParser.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    public class ClsUser : IEntity<WebUser>
    {
        public Task<List<WebUser>> ApplyAccessAsync(IEnumerable<WebUser> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
            {
                return Task.FromResult<List<WebUser>>(null);
            }

            // A null input also yields null.
            return Task.FromResult(lst?.ToList());
        }
    }
}
