/*
 * Turns one scale sale detail into an invoice item by writing its price, row sum, amount and
 * memory number as strings. The list method hands each element to the shared MapListAsync
 * extension with this mapper. The static Instance lets other mappers reuse one object instead of
 * building their own.
 */
using PacketParser.Mapping;
using PacketParser.Scale.Entities;
using Serilog;

namespace ScaleDal.Dibal.ObdaTix;

public class DibalSaleDetailMapper : IItemAsyncMapper<DibalSaleDetail, FactorItemModel>
{
    public DibalSaleDetailMapper()
    {
    }

    public static DibalSaleDetailMapper Instance { get; private set; } = new DibalSaleDetailMapper();

    public Task<FactorItemModel> MapAsync(
        string contextGuid,
        DibalSaleDetail source,
        FactorItemModel destination = null,
        string tranName = "",
        CancellationToken token = default)
    {
        try
        {
            // A null detail maps to a null item rather than an empty one, so list results can
            // contain nulls.
            if (source is null)
            {
                destination = null;
                return Task.FromResult(destination);
            }

            // A destination passed in by the caller is filled in place; only when none is given is
            // a new item created.
            destination ??= new FactorItemModel();

            destination.UnitPriceOnScale = source.Price.ToString();
            destination.RowSumOnScale = source.RowSum.ToString();
            destination.WeightOrCount = source.Amount.ToString();
            destination.MemoryNumber = source.MemNo.ToString();
        }
        catch (Exception e)
        {
            // The error is logged with an empty message and rethrown, so the caller still sees the
            // failure.
            Log.Error(e, "");
            throw;
        }
        return Task.FromResult(destination);
    }

    /// <summary>
    /// The cancellation token is not passed on, and the fixed argument 20 goes to the extension.
    /// </summary>
    public Task<List<FactorItemModel>> MapListAsync(
        string contextGuid,
        IEnumerable<DibalSaleDetail> source,
        List<FactorItemModel> destination = default,
        string tranName = "",
        CancellationToken token = default)
        => source.MapListAsync(contextGuid, this, destination, tranName, 20);
}
