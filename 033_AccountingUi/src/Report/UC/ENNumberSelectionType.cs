namespace AccountingUi.Report.UC
{

    /// <summary>
    /// نوع فیلتر زدن روی اعدادی که کاربر انتخاب میکند را مشخص میکند
    /// </summary>
    public enum ENNumberSelectionType : short
    {
        #region Sides

        /// <summary>
        /// Between and List take more than one value, unlike the three single-value sides.
        /// </summary>
        Equel, MoreThan, LessThan, Between,
        List

        #endregion Sides
    }
}
