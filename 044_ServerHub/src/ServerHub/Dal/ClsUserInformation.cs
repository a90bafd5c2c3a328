/*
 * Filters web user information by connection: accounting-family connections get the list back
 * unchanged, and every other connection gets null instead of data.
 */
using Server.Core;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;
using Server.Core.Connection;

namespace ServerHub.Dal
{
    public class ClsUserInFormation : IEntity<WebUserInformation>
    {

        public async Task<IEnumerable<WebUserInformation>> ApplyAccessAsync(IEnumerable<WebUserInformation> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;
            return lst;
        }
    }
}
