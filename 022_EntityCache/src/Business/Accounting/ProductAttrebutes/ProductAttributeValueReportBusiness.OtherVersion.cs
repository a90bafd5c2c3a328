/*
 * Flattened view of an attribute value together with its attribute's name, for listing and
 * selection. GetMasterAsync loads the parent attribute by MasterGuid within the same context.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.ProductAttrebutes
{
    public class ProductAttributeValueReportBusiness
    {
        #region Properties
        public Guid ValueGuid { get; set; }
        public Guid MasterGuid { get; set; }
        public string Value { get; set; }
        public string AttributeName { get; set; }
        public bool IsChecked { get; set; }
        /// <summary>
        /// For example, AttributeName "Color" and Value "Red" give "Color - Red".
        /// </summary>
        public string NameForDisplay => AttributeName + " - " + Value;
        public string ContextGuid { get; set; }
        #endregion

        #region Inplicit
        public ProductAttributeValueReportBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region Method
        public Task<ProductAttributeBusiness> GetMasterAsync(CancellationToken token = default, string tranName = "") => ProductAttributeBusiness.GetAsync(ContextGuid, MasterGuid, token, tranName);
        #endregion
    }
}
