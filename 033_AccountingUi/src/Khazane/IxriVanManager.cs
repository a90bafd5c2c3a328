namespace AccountingUi
{
    /// <summary>
    /// The program's own limits that the treasury windows check against.
    /// </summary>
    public static class IxriVanManager
    {
        /// <summary>
        /// The lowest balance a bank account may be left with by a card-reader entry when the card-reader setting
        /// ChBalanceBeforePay is on (frmHavale); no setting holds another limit, so the balance may not go below zero.
        /// </summary>
        public static decimal MinimAmountBankBalance => 0;
    }
}
