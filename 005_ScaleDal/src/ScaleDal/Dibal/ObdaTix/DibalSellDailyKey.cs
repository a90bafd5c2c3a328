namespace ScaleDal.Dibal.ObdaTix;

/// <summary>
/// Groups a receipt date, a factor number and a scale IP into one read-only value.
/// </summary>
internal class DibalSellDailyKey
{
    public string Date { get; }
    public int FactorNo { get; }
    public string ScaleIp { get; }

    public DibalSellDailyKey(string date, int factorNo, string scaleIp)
    {
        Date = date;
        FactorNo = factorNo;
        ScaleIp = scaleIp;
    }
}
