using System;
using System.Threading.Tasks;
using JallaLio.AssistanceClasses;
using PacketParser.Entities;
using Xunit;

namespace JallaLio.Tests
{
    /// <summary>
    /// A saved query (the SQL-query window's OK) whose first save fails, here because no SQL Server
    /// answers: the window saves the same object again.
    /// </summary>
    public class SqlQueryTests
    {
        [Fact]
        public async Task A_new_query_whose_save_fails_stays_new_for_the_retry()
        {
            var query = new SqlQuery((PacketParser.DalInterfaces.ISettingRepo)null, ModelTests.ConnectionString, ENSource.Test) { Title = "t", Query = "select 1" };

            var ret = await query.SaveAsync(ModelTests.ConnectionString);

            Assert.True(ret.HasError);
            // Still without a key, so the retry inserts instead of updating a row that was never written.
            Assert.Equal(Guid.Empty, query.Guid);
        }
    }
}
