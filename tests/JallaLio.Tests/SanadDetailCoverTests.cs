using System;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Sanad;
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
            var fromDatabase = RepositoryMappingTests.Mapper<IItemAsyncMapper<ViewSanadDetailCover, ViewSanadDetailCoverBusiness>>(
                RepositoryMappingTests.Aggregator().ViewSanadDetailCover, "MapFromDatabase");

            var row = new ViewSanadDetailCover { Guid = Guid.NewGuid(), AsGuid = Guid.NewGuid(), AsTypeDocument = Document.Cheque };
            var loaded = await fromDatabase.MapAsync("test", row);

            Assert.Equal(Document.Cheque, loaded.AsTypeDocument);
        }
    }
}
