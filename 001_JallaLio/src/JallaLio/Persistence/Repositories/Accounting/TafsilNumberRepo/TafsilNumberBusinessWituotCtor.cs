/*
 * Subclass giving the tafsil number business type a parameterless constructor that passes an empty
 * string to the base.
 */
using EntityCache.Business.Accounting;
using Newtonsoft.Json;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilNumberRepo
{
    public class TafsilNumberBusinessWituotCtor : TafsilNumberBusiness
    {
        public TafsilNumberBusinessWituotCtor() : base("")
        {

        }
    }
}
