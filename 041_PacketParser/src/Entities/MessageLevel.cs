namespace PacketParser.Entities;

/// <summary>
/// Severity of a message shown to the user.
/// </summary>
public enum MessageLevel
{
    /// <summary>
    /// اطلاع 
    /// </summary>
    Information = 0,
    /// <summary>
    /// اخطار همراه با انجام عمل
    /// </summary>
    Warning = 1,
    /// <summary>
    /// خطا همراه با عدم انجام عمل 
    /// </summary>
    Error = 2,
    /// <summary>
    /// خطای دیتای ورودی
    /// </summary>
    InputDataValidationErrors = 3,

    /// <summary>
    /// PerformanceMonitor carries measurements, not a fault severity.
    /// </summary>
    PerformanceMonitor = 4

}
