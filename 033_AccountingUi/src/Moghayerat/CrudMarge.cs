namespace AccountingUi
{
    /// <summary>
    /// Codes of the result windows the main window hands to frmParentAggregator (Item2 of each entry), beyond the
    /// check numbers 1 to 32 that the data rebuild uses.
    /// </summary>
    public enum CrudMarge : short
    {
        /// <summary>The success window shown when the account check passes.</summary>
        AccountValidation = 100
    }
}
