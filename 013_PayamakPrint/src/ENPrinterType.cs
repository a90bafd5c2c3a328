/*
 * Lists the paper formats a report can be printed to.
 */
namespace PayamakPrint
{
    public enum ENPrinterType
    {
        AllA4Printers,
        AllA5Printers,
        RecieptPrinter8cm
    }
}
