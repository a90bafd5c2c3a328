/*
 * Treats LocalSettingBusiness items with the same Key as equal and hashes by Key; a null argument
 * throws NullReferenceException.
 */
using EntityCache.Business;
using System.Collections.Generic;

namespace EntityCache
{
    class LocalSettingComparer : IEqualityComparer<LocalSettingBusiness>
    {
        public bool Equals(LocalSettingBusiness x, LocalSettingBusiness y)
        {
            return x.Key == y.Key;
        }

        public int GetHashCode(LocalSettingBusiness obj)
        {
            return obj.Key.GetHashCode();
        }
    }
}
