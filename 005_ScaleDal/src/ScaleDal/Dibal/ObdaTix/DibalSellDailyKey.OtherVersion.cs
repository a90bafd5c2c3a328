/*
 * Holds a key made of sale date, invoice number and scale IP, all set once by the constructor and
 * read-only after.
 */
namespace ScaleDal.Dibal.ObdaTix;

internal class DibalSellDailyKey
{
    public DibalSellDailyKey(string date, int factorNo, string scaleIp)
    {
        Date = date;
        FactorNo = factorNo;
        ScaleIp = scaleIp;
    }
    public string Date { get; }
    public int FactorNo { get; }
    public string ScaleIp { get; }
}
