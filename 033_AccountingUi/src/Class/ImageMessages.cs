namespace AccountingUi.Class
{
    /// <summary>
    /// Icon code that a result page carries into frmParentAggregator (frmDocumentReview.ShowErrorForm).
    /// </summary>
    public enum ImageMessages : short
    {
        Info = 1,
        Success = 2
    }
}
