namespace JALLEDEX.Assistance
{
    using PacketParser;
    using PacketParser.Entities;
    /// <summary>
    /// Represents a class for accounting package.
    /// </summary>
    public class AccountingPackageClass
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        /// <value>
        /// The level.
        /// </value>
        public Level_Accounting Level { get; set; }
        /// <summary>
        /// Gets or sets the special facilities.
        /// </summary>
        /// <value>
        /// The special facilities.
        /// </value>
        public EnLK_SpecialFacilities? SpecialFacilities { get; set; }
        /// <summary>
        /// Gets a value indicating whether this instance has special cheque.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has special cheque; otherwise, <c>false</c>.
        /// </value>
        public bool HasSpecialCheque => (SpecialFacilities ?? EnLK_SpecialFacilities.Nothing).HasFlag(EnLK_SpecialFacilities.Cheque);
        /// <summary>
        /// Gets a value indicating whether this instance has special quest.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has special quest; otherwise, <c>false</c>.
        /// </value>
        public bool HasSpecialQest => (SpecialFacilities ?? EnLK_SpecialFacilities.Nothing).HasFlag(EnLK_SpecialFacilities.Aghsat);
        /// <summary>
        /// Gets a value indicating whether this instance has special accounting.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has special accounting; otherwise, <c>false</c>.
        /// </value>
        public bool HasSpecialAccounting => (SpecialFacilities ?? EnLK_SpecialFacilities.Nothing).HasFlag(EnLK_SpecialFacilities.AdvancedFinance);
        /// <summary>
        /// Gets a value indicating whether this instance has special depot.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has special depot; otherwise, <c>false</c>.
        /// </value>
        public bool HasSpecialDepot => (SpecialFacilities ?? EnLK_SpecialFacilities.Nothing).HasFlag(EnLK_SpecialFacilities.Depot);
        /// <summary>
        /// Gets a value indicating whether this instance has special service.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has special service; otherwise, <c>false</c>.
        /// </value>
        public bool HasSpecialService => (SpecialFacilities ?? EnLK_SpecialFacilities.Nothing).HasFlag(EnLK_SpecialFacilities.Service);
        /// <summary>
        /// Gets a value indicating whether this instance has special tax.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has special tax; otherwise, <c>false</c>.
        /// </value>
        public bool HasSpecialTax => (SpecialFacilities ?? EnLK_SpecialFacilities.Nothing).HasFlag(EnLK_SpecialFacilities.Tax);
        #endregion
    }
}
