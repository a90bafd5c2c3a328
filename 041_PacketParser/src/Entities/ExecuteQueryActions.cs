using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Steps of a query that a web client has the accounting side run (see WebExecuteQuery).
    /// </summary>
    public enum ExecuteQueryActions
    {
        [PersianName("نامشخص")]
        Unknown,
        [PersianName("درخواست اجرای کوئری")]
        QueryRequest,
        [PersianName("پاسخ اجرای کوئری")]
        QueryResponse
    }
}
