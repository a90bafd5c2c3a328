using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

namespace EntityCache.Business
{
    /// <summary>
    /// Links one product to one attribute value, with the owning attribute kept alongside.
    /// </summary>
    public class ProductAttributeRelationBusiness : Serializable<ProductAttributeRelationBusiness>, IHasContext, IProductAttributeRelation
    {
        #region Ctor
        /// <summary>
        /// The only constructor, so a context key is always required when creating one.
        /// </summary>
        public ProductAttributeRelationBusiness(string contexGuid)
        {
            ContextGuid = contexGuid;
        }
        #endregion

        #region IHasContext
        public string ContextGuid { get; set; }
        #endregion

        #region Properties

        public Guid ProductGuid { get; set; }

        public Guid AttributeValueGuid { get; set; }

        /// <summary>
        /// Stored separately from AttributeValueGuid; the code does not check that the two agree.
        /// </summary>
        public Guid AttributeGuid { get; set; }

        #endregion

        #region Methods
        /// <summary>
        /// Loads all attribute links for a single product through the cache registered for
        /// contextGuid. An empty tranName is passed through unchanged to the repository.
        /// </summary>
        public static Task<IEnumerable<ProductAttributeRelationModel>> GetAllAsync(string contextGuid, Guid productGuid,
            CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.ProductAttributeRelationRepository
                .GetAllModelAsync(productGuid, token, tranName);
        #endregion
    }
}
