namespace PacketParser.DefaultsCoding
{
    /// <summary>
    /// Which default records a new financial year takes over from the old one; the constructor's
    /// argument sets every part at once.
    /// </summary>
    public class TransferDefault
    {
        public TransferDefault()
        {
        }

        public TransferDefault(bool all)
        {
            Hesabs = all;
            Hazine = all;
            PrdGroup = all;
            PrdVahed = all;
            CustGroup = all;
            CustTitle = all;
            Sandogh = all;
            FareOrderCredit = all;
            Depot = all;
            LocalsSettings = all;
            Bardasht = all;
            Customers = all;
            User = all;
            PriceLevel = all;
        }

        /// <summary>
        /// The chart of accounts (groups, kol, moein and tafsil accounts).
        /// </summary>
        public bool Hesabs { get; set; }

        /// <summary>
        /// Expense accounts.
        /// </summary>
        public bool Hazine { get; set; }

        /// <summary>
        /// Product groups.
        /// </summary>
        public bool PrdGroup { get; set; }

        /// <summary>
        /// Product units.
        /// </summary>
        public bool PrdVahed { get; set; }

        /// <summary>
        /// Customer groups.
        /// </summary>
        public bool CustGroup { get; set; }

        /// <summary>
        /// Customer titles.
        /// </summary>
        public bool CustTitle { get; set; }

        /// <summary>
        /// Cash boxes.
        /// </summary>
        public bool Sandogh { get; set; }

        /// <summary>
        /// Invoice fare/credit settings.
        /// </summary>
        public bool FareOrderCredit { get; set; }

        /// <summary>
        /// Depots.
        /// </summary>
        public bool Depot { get; set; }

        /// <summary>
        /// Local settings.
        /// </summary>
        public bool LocalsSettings { get; set; }

        /// <summary>
        /// Withdrawal accounts.
        /// </summary>
        public bool Bardasht { get; set; }

        /// <summary>
        /// Default customers.
        /// </summary>
        public bool Customers { get; set; }

        /// <summary>
        /// Default users and cashiers.
        /// </summary>
        public bool User { get; set; }

        /// <summary>
        /// Price levels.
        /// </summary>
        public bool PriceLevel { get; set; }
    }
}
