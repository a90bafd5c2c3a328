/*
 * Adds thirteen more repository slots to the aggregate: four virtual ones that a subclass can
 * redirect, and nine plain auto-properties that hold whatever a caller assigns.
 */
namespace EntityCache.Core
{
    /// <summary>
    /// Repositories JallaLio's persistence aggregators (BaseAggregator and its editions) fill; the editions
    /// override the virtual ones with the Version5 or Version6 repositories of their schema.
    /// </summary>
    public partial class AggregateSqlRepository
    {
        /// <summary>
        /// GardeshTafsil's getter falls back to whatever this property returns, including an
        /// override's value, whenever its own field is unset. A repository placed here therefore
        /// serves both names.
        /// </summary>
        public virtual global::EntityCache.Core.Repository.IGardeshTafsilRepository IGardeshTafil { get; set; }
        public virtual global::EntityCache.Core.Repository.ISanad_DetRepository ISanadDet { get; set; }
        public virtual global::EntityCache.Core.Repository.IOrderDetailRepository IOrderDetail { get; set; }
        public virtual global::EntityCache.Core.Repository.IAbadDetRepository IABAD { get; set; }
        /// <summary>
        /// Non-virtual from here down, so a subclass can only assign these, not override them.
        /// </summary>
        public global::EntityCache.Core.Repository.Accounting.IPrdSerialDetailRepository IPrdSerialDetail { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IResidStatusRepository IResidStatusRepository { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IReportGeneratorDetRepository ReportGeneratorDet { get; set; }
        public global::EntityCache.Core.Repository.Global.IMenuItemRepository MenuItem { get; set; }
        public global::EntityCache.Core.Repository.Accounting.TozieList.ITozieListDetailRepository TozieListDetail { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Tolid.ITolidSummaryDetailRepository TolidSummaryDetail { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Coding.IAccountLogRepository AccountLog { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Factor.ISanadStatusLogRepository SanadStatusLog { get; set; }
        public global::EntityCache.Core.Repository.Customer.ICustomerGroupRelationRepository CustomerGroupRelation { get; set; }
    }
}
