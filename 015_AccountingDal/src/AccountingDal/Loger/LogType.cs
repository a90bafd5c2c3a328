/*
 * Operation kinds for logging; None is 0, so default(LogType) is None.
 */
namespace AccountingDal.Loger
{
    public enum LogType
    {
        None = 0,
        Add = 1,
        Edit = 2,
        Delete = 3,
        Report = 4,
    }
}
