/*
 * Implicit numbering makes None 0 and the five sell reports 1 to 5.
 */
namespace ScaleUi_CSharp.Forms.Sell;

public enum ReportType : short
{
    None,

    RPTSell_Daily,

    FRMRPTSell_Sum,

    RPTSell_Daily_Tafsil,

    FRMRPTSell_Sum_Daily,

    RPT_AccRegisteredFactor
}
