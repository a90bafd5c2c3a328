using System;
using EntityCache.Business.Accounting.Tolid.Summary;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// The production summary saves a production record for every line in ListTolidDet, so a line
    /// the user removed must be gone from it.
    /// </summary>
    public class TolidSummaryTests
    {
        [Fact]
        public void ARemovedLineLeavesTheList()
        {
            var summary = new TolidSummaryBusiness(Guid.NewGuid().ToString());
            var kept = new TolidSummaryDetailBusiness(summary.ContextGuid) { Guid = Guid.NewGuid() };
            var removed = new TolidSummaryDetailBusiness(summary.ContextGuid) { Guid = Guid.NewGuid() };
            summary.AddToDetList(kept);
            summary.AddToDetList(removed);

            summary.RemoveFromListDet(removed.Guid);

            Assert.Equal(new[] { kept }, summary.ListTolidDet);
        }
    }
}
