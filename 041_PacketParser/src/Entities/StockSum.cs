namespace PacketParser.ResponseObject.DataSetObject.Accounting
{
    /// <summary>
    /// A row of the stock balance that a stock report panel (033 SimpleStuffReceiptIssue3) binds to its grid.
    /// </summary>
    public class StockSum : Entities.ResponseObject
    {
    }
}
