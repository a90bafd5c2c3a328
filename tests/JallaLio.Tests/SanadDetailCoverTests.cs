using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core;
using JallaLio.Persistence.Aggregator;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;
using Xunit;

namespace JallaLio.Tests
{
    /// <summary>
    /// A stored voucher line read back through the repository keeps its document type, so saving
    /// it again writes the type it had (RemoveArticlesAsync filters lines by that type).
    /// </summary>
    public class SanadDetailCoverTests
    {
        [Fact]
        public async Task A_loaded_line_keeps_its_document_type()
        {
            var web = new WebContextHolder();
            var holders = new List<IDatabaseManager>();
            foreach (var config in new[] { EnCacheConfig.Accounting, EnCacheConfig.Global })
                holders.Add(new ContextHolder(config, ModelTests.ConnectionString, web));
            var aggregator = new PersistenceAggregatorAccountingVersion6(ModelTests.ConnectionString, web);
            aggregator.SetAggregator(holders);
            var repository = aggregator.ViewSanadDetailCover;
            var fromDatabase = (IItemAsyncMapper<ViewSanadDetailCover, ViewSanadDetailCoverBusiness>)
                repository.GetType().GetProperty("MapFromDatabase").GetValue(repository);

            var row = new ViewSanadDetailCover { Guid = Guid.NewGuid(), AsGuid = Guid.NewGuid(), AsTypeDocument = Document.Cheque };
            var loaded = await fromDatabase.MapAsync("test", row);

            Assert.Equal(Document.Cheque, loaded.AsTypeDocument);
        }
    }
}
