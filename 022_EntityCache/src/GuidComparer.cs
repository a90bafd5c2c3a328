using PacketParser.Entities.Interfaces;
using System.Collections.Generic;

namespace EntityCache
{
    class GuidComparer<T> : IEqualityComparer<T> where T : IHasGuid
    {
    }
}
