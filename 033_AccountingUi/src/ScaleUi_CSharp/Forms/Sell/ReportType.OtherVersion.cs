/*
 * Sell report kinds as short values, with None at 0 and five reports numbered 1 to 5.
 */
namespace ScaleUi_CSharp.Forms.Sell
{
    public enum ReportType : short
    {
        None = 0,
        RPTSell_Daily = 1,
        FRMRPTSell_Sum = 2,
        RPTSell_Daily_Tafsil = 3,
        FRMRPTSell_Sum_Daily = 4,
        RPT_AccRegisteredFactor = 5
    }
}
