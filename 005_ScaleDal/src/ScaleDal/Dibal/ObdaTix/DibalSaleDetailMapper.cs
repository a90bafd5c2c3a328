/*
 * Maps a DibalSaleDetail from the scale into a FactorItemModel by copying its price, row sum,
 * amount and memory number as strings. MapListAsync hands whole lists to the shared
 * MapperUtilities helper and passes this mapper along.
 */
using PacketParser.Mapping;
using PacketParser.Scale.Entities;
using Serilog;

namespace ScaleDal.Dibal.ObdaTix;

public class DibalSaleDetailMapper : IItemAsyncMapper<DibalSaleDetail, FactorItemModel>
{
    /// <summary>
    /// The mapper keeps no state, so one shared instance serves all callers.
    /// </summary>
    public static DibalSaleDetailMapper Instance { get; private set; } = new DibalSaleDetailMapper();

    public Task<FactorItemModel> MapAsync(string contextGuid, DibalSaleDetail source,
        FactorItemModel destination = null, string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                // A null source gives a null result, even when the caller passed in a destination
                // object.
                destination = null;
                return Task.FromResult(destination);
            }
            if (destination == null) destination = new FactorItemModel();

            // Each numeric field is turned into a string with ToString, so the result follows the
            // current culture's number format.
            destination.UnitPriceOnScale = source.Price.ToString(); 
            destination.RowSumOnScale =source.RowSum.ToString();
            destination.WeightOrCount = source.Amount.ToString();
            destination.MemoryNumber = source.MemNo.ToString();
        }
        catch (Exception e)
        {
            // Exceptions are logged and then rethrown, so callers still see the failure.
            Log.Error(e,"");
            throw;
        }

        return Task.FromResult(destination);
    }

    public Task<List<FactorItemModel>> MapListAsync(string contextGuid, IEnumerable<DibalSaleDetail> source,
        List<FactorItemModel> destination = null, string tranName = "", CancellationToken token = default)
    {
        // Passes the source list, context, this mapper, the destination list and the transaction
        // name to the shared list helper.
        return MapperUtilities.MapListAsync<DibalSaleDetail, FactorItemModel>(source, contextGuid, this, destination, tranName, 20);
    }
}
