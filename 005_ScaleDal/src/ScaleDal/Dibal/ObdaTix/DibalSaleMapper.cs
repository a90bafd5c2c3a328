/*
 * Turns a DibalSale receipt from the scale into a FactorModel header with its item rows. It copies
 * the header fields and totals, looks up the scale's id from its IP in the database, and then maps
 * the details through DibalSaleDetailMapper. Each instance holds the connection string that the
 * lookup uses. Any failure is logged and rethrown.
 */
using PacketParser.Mapping;
using PacketParser.Scale.Entities;
using Serilog;
using ScaleDal_CSharp.Classes;

namespace ScaleDal.Dibal.ObdaTix;

public class DibalSaleMapper : IItemAsyncMapper<DibalSale, FactorModel>
{
    /// <summary>
    /// This is set once in the constructor and is used only for the ClsScaleInfo lookup inside
    /// MapAsync.
    /// </summary>
    private string _connectionString;

    /// <summary>
    /// This returns a new mapper on every call, not a cached one.
    /// </summary>
    public static DibalSaleMapper GetInstance(string conStr)
    {
        return new DibalSaleMapper(conStr);
    }

    public DibalSaleMapper(string conStr)
    {
        _connectionString = conStr;
    }

    public async Task<FactorModel> MapAsync(string contextGuid, DibalSale source,
        FactorModel destination, string tranName,
        CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                // A null source gives a null result, even when a destination object was passed in.
                destination = null;
                return destination;
            }

            if (destination == null) destination = new FactorModel();
            
            destination.MemoryNumber = source.ID.ToString();//شماره حافظه سطر در سیستم درواقع به سطر برمیگردد 
            destination.ProductCount = source.ProductCount.ToString();//تعدادکل 
            destination.Number = source.RecieptNo.ToString(); //شماره پیشفاکتور که میتواند تماهی فاکتور ها را رد ترازو مشخص کند
            // Adds up RowSum over all details, and uses 0 when Details is null; with rows of 1200
            // and 800 it stores "2000".
            destination.SumAghalmOnScale = (source.Details?.Sum(q => q.RowSum)??0).ToString();
            // Takes the token after the first space of ScaleDate as the time. If there is no
            // space, indexing [1] throws, and the catch logs and rethrows.
            destination.Time = source.ScaleDate.Split(" ")[1];
            destination.Date = source.ScaleDate;
            destination.SumTotalOnScale = source.TotalPrice.ToString();
            // Finds the scale's stored record by the IP in the sale. The result is checked before
            // its value is read.
            var getResult = ClsScaleInfo.LoadData(source.ScaleIp, _connectionString);
            getResult.throwExceptionIfError();
            // The stored ScaleId is narrowed to a byte for the model.
            destination.ScaleNo = (byte)getResult.value.ScaleId;

            // The item rows are always mapped into a new list, so any Items already on the
            // destination are replaced.
            destination.Items =
                await DibalSaleDetailMapper.Instance.MapListAsync(contextGuid, source.Details, null, "");
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }

        return destination;
    }

    public Task<List<FactorModel>> MapListAsync(string contextGuid, IEnumerable<DibalSale> source,
        List<FactorModel> destination = null, string tranName = "",
        CancellationToken token = default)
    {
        return MapperUtilities.MapListAsync<DibalSale, FactorModel>(source, contextGuid, this, destination, tranName, 20);
    }
}
