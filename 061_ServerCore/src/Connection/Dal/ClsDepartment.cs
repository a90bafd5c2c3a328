/*
 * Gives accounting-family connections the department list unchanged and every other connection
 * null, returned as an already completed task.
 */
using PacketParser.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    public class ClsDepartment : IEntity<WebDepartment>
    {
        #region Members

        /// <summary>
        /// پیاده سازی دسترسی های مخصوص به حسابها
        /// </summary>
        /// <param name="lst"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        public Task<List<WebDepartment>> ApplyAccessAsync(IEnumerable<WebDepartment> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return Task.FromResult((List<WebDepartment>)null);
            // A null input stays null; otherwise the items are copied into a new list.
            return Task.FromResult((lst != null ? lst.ToList() : null));
        }
        #endregion
    }
}
