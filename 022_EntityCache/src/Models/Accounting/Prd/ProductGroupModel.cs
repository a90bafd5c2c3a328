using EntityCache.Business;
using System.Collections;
using System.Collections.Generic;

namespace EntityCache.Models.Accounting.Prd
{
    /// <summary>
    /// The product groups that PrdGroupBusiness.GetAllAsync found for a filter.
    /// </summary>
    public class ProductGroupModel : IEnumerable<PrdGroupBusiness>
    {
        public List<PrdGroupBusiness> List { get; set; } = new List<PrdGroupBusiness>();
        public IEnumerator<PrdGroupBusiness> GetEnumerator() => (List ?? new List<PrdGroupBusiness>()).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
