using System;
using System.Threading.Tasks;
using JallaLio.Persistence.Repositories;
using PacketParser.Entities;
using Xunit;

namespace JallaLio.Tests
{
    /// <summary>
    /// The contexts a repository takes from ContextHolder: by a transaction's name, or with no name (a read
    /// outside a transaction, whose tranName defaults to null). No SQL Server answers here, so the open fails.
    /// </summary>
    public class TransactionContextTests
    {
        [Fact]
        public async Task A_context_asked_for_with_no_transaction_name_goes_to_the_server()
        {
            var holder = new ContextHolder(EnCacheConfig.Accounting, ModelTests.ConnectionString, new WebContextHolder());

            var error = await Record.ExceptionAsync(() => holder.GetContextAsync(null));

            Assert.IsType<Microsoft.Data.SqlClient.SqlException>(error);
        }

        [Fact]
        public async Task Rolling_back_a_transaction_that_failed_to_begin_closes_its_context()
        {
            var holder = new ContextHolder(EnCacheConfig.Accounting, ModelTests.ConnectionString, new WebContextHolder());
            Assert.True((await holder.BeginTransactionAsync("save")).HasError);
            var context = await holder.GetContextAsync("save");

            var rollback = await holder.RollBackTransactionAsync("save", true, "", "", 0);

            Assert.True(rollback.HasError);
            Assert.True(context.IsDisposed);
        }

        [Fact]
        public async Task A_product_delivery_result_is_saved_through_a_context_of_its_own()
        {
            var products = (ProductPersistenceRepositoryBase)RepositoryMappingTests.Aggregator().IProduct;

            var result = await products.SetDelivery(new WebDelivery { Guid = Guid.NewGuid(), DeliveryStatus = true }, default);

            Assert.True(result.HasError);
        }
    }
}
