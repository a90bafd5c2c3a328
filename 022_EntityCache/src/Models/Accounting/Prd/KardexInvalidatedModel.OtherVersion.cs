/*
 * Names a product-and-depot pair, with its context Guid kept as a string.
 */
using System;

namespace EntityCache.Models.Accounting.Prd
{
    public class KardexInvalidatedModel
    {
        public Guid ProductGuid { get; set; }
        public Guid DepotGuid { get; set; }
        public string ContextGuid { get; set; }
    }
}
