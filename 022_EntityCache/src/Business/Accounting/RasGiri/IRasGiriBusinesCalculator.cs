/*
 * Declares calculations that return decimal totals from a percent, or from amounts with a repeat
 * count, and one that returns an integer day count.
 */
namespace EntityCache.Business.Accounting.RasGiri
{
    public interface IRasGiriBusinesCalculator
    {
        decimal CalcTotalSoodCalculator(decimal Percent);

        int CalCulateRasDaysCalculator();
        decimal CalcTotalSood_AghsatCalculator(decimal Totalcurrency, decimal Percent, decimal Price, int repeat);
    }
}
