/*
 * Represents one link between a product and an attribute value, together with its context. Static
 * helpers read these links through the context's cache repository. They also copy a variation
 * product's attribute values into a master product as relations, either saving the master
 * immediately or leaving the change for its next save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PacketParser.BusinessLayer;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

namespace EntityCache.Business
{
    public class ProductAttributeRelationBusiness : Serializable<ProductAttributeRelationBusiness>, IHasContext, IProductAttributeRelation
    {
        #region Ctor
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

        public Guid AttributeGuid { get; set; }

        #endregion

        #region Methods
        /// <summary>
        /// Resolves the cache for contextGuid on every call and returns the repository's models for
        /// one product. The token and tranName are passed through unchanged.
        /// </summary>
        public static Task<IEnumerable<ProductAttributeRelationModel>> GetAllAsync(string contextGuid, Guid productGuid,
            CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.ProductAttributeRelationRepository
                .GetAllModelAsync(productGuid, token, tranName);

        /// <summary>
        /// Gives the variation productGuid its relations in the master product masterGuid when the
        /// master holds none for it yet: one per attribute value stored for the variation. With save the
        /// master is stored at once; otherwise the relations go with its next save.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CreateForProductAsync(string contextGuid, Guid masterGuid, Guid productGuid,
            bool save, CancellationToken token = default)
        {
            // The early exits below return this empty result, so "nothing to do" looks like
            // success to the caller.
            var ret = new ReturnedSaveFuncInfo();
            var master = await ProductBusiness.GetAsync(contextGuid, masterGuid, token);
            // A missing master stops the method. When the master's relation list is null, the ??
            // false treats it as holding none.
            if (master == null || (master.AttributeRelations?.Any(q => q.ProductGuid == productGuid) ?? false))
                return ret;
            // Drops empty guids and duplicates, and turns a null result into an empty list. For
            // example, the values A, Guid.Empty, A become just A.
            var values = (await GetAllAsync(contextGuid, productGuid, token))?.Select(q => q.AttributeValueGuid)
                .Where(q => q != Guid.Empty).Distinct().ToList() ?? new List<Guid>();
            if (values.Count == 0) return ret;
            await master.AddAttributeRelationGuidListAsync(values, productGuid, false, token);
            if (save)
                ret.AddReturnedValue(await master.SaveAsync(false, "", "", 60000, token, EnSystem.Accounting, true));
            return ret;
        }
        #endregion
    }
}
