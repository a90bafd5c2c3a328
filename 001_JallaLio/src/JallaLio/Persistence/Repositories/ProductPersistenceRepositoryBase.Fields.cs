using System;
using EntityCache.Business;
using JallaLio.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Products;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// The mapper, the repositories of the product's relations and the constructor that the other pieces of this
    /// class use: the relation repositories share the product's context holder, so their saves join its transaction.
    /// </summary>
    public abstract partial class ProductPersistenceRepositoryBase
    {
        public override IItemAsyncMapper<Product, ProductBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<ProductBusiness, Product> MapToDatabase => Mapper;

        mapper Mapper { get; set; } = new mapper();

        readonly ProductAttributeRelationPersistenceRepository _relationRepo;
        readonly Accounting.ProductGroupRelationPersistenceRepository _groupRepo;
        readonly ProductPriceRelationPersistenceRepository _priceRepo;

        public bool IsDisposed { get; private set; }

        public ProductPersistenceRepositoryBase(ContextHolder dbContect) : base(dbContect)
        {
            _relationRepo = new ProductAttributeRelationPersistenceRepository(dbContect);
            _groupRepo = new Accounting.ProductGroupRelationPersistenceRepository(dbContect);
            _priceRepo = new ProductPriceRelationPersistenceRepository(dbContect);
        }
    }
}
