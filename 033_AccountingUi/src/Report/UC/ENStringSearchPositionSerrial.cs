namespace AccountingUi.Report.UC;

/// <summary>
/// مشخص میکند که عبارت در کجا جستجو شود
/// </summary>
public enum ENStringSearchPositionSerrial : short
{
    /// <summary>
    /// Same member order as ENStringSearchPosition, so the values match.
    /// </summary>
    Start
    , Finish
    , Contain
    , Match
}
