namespace AccountingUi.Report.UC;

/// <summary>
/// مشخص میکند که عبارت در کجا جستجو شود
/// </summary>
public enum ENStringSearchPosition : short { Start, Finish, Contain, Match }
