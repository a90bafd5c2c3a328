/*
 * Builds an invoice model from a scale sale. It copies the header fields as strings and totals the
 * detail row sums. It takes the time part from the scale date and looks up the scale's id by IP
 * through ClsScaleInfo, using the connection string given at construction. Last, it maps the
 * details through DibalSaleDetailMapper.Instance. Any failure is logged and rethrown, so a partly
 * filled destination is never returned normally.
 */
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using ScaleDal_CSharp.Classes;
using Serilog;

namespace ScaleDal.Dibal.ObdaTix;

public class DibalSaleMapper : IItemAsyncMapper<DibalSale, FactorModel>
{
    /// <summary>
    /// Used only for the scale-info lookup by IP inside MapAsync.
    /// </summary>
    private string _connectionString;

    /// <summary>
    /// Builds a fresh mapper on each call, bound to the given connection string.
    /// </summary>
    public static DibalSaleMapper GetInstance(string conStr) => new(conStr);

    public DibalSaleMapper(string conStr)
    {
        _connectionString = conStr;
    }

    public async Task<FactorModel> MapAsync(
        string contextGuid,
        DibalSale source,
        FactorModel destination,
        string tranName,
        CancellationToken token = default)
    {
        try
        {
            if (source is null)
            {
                destination = null;
                return destination;
            }

            destination ??= new FactorModel();

            destination.MemoryNumber = source.ID.ToString();
            destination.ProductCount = source.ProductCount.ToString();
            destination.Number = source.RecieptNo.ToString();

            // Totals the detail row sums and writes 0 when Details is null; for example, rows of
            // 1200 and 800 give "2000".
            destination.SumAghalmOnScale = (source.Details?.Sum(q => q.RowSum) ?? 0)
                .ToString();
            // Splits the scale date on a space and keeps the second piece: a value "d t" gives
            // Time "t". Date keeps the whole string.
            destination.Time = source.ScaleDate.Split(" ")[1];
            destination.Date = source.ScaleDate;
            destination.SumTotalOnScale = source.TotalPrice.ToString();


            ReturnedSaveFuncInfoWithValue<IScaleInfo> returnedInfo =
                ClsScaleInfo.LoadData(source.ScaleIp, _connectionString);
            // When the lookup reported errors this throws, so the catch below logs it and the
            // mapping ends without a result.
            returnedInfo.throwExceptionIfError();
            destination.ScaleNo = (byte)returnedInfo.value.ScaleId;

            // Only the context and the details are passed, so the detail mapper's default
            // destination, transaction name and token apply.
            destination.Items = await DibalSaleDetailMapper.Instance
                .MapListAsync(
                contextGuid,
                source.Details
                );
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
        return destination;
    }

    /// <summary>
    /// Each sale goes through MapAsync via the shared extension with a fixed argument of 20.
    /// </summary>
    public Task<List<FactorModel>> MapListAsync(
        string contextGuid,
        IEnumerable<DibalSale> source,
        List<FactorModel> destination = default,
        string tranName = "",
        CancellationToken token = default)
        => source.MapListAsync(contextGuid, this, destination, tranName, 20);
}
