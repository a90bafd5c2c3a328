using System.Collections.Generic;
using System.Threading.Tasks;
using Server.Core.Connection;

namespace Server.Core
{
    // Used for determining the role of connected connection in getAll and attain the content with syncing information
    public interface IEntity<T>
    {
        Task<List<T>> ApplyAccessAsync(IEnumerable<T> lst, IClsConnectionData connection);
    }
}
