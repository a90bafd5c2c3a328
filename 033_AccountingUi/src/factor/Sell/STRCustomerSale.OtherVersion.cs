/*
 * Computes sales figures for one customer's detail account within a context. The constructor
 * starts an unawaited load that looks up the customer record, counts whole days since its date,
 * and sums sale orders from that many days back. DayAvg divides that sum by the day count.
 * GetTafsilAsync lazily caches the account entity, and LastSale reads the latest sale order's GUID
 * from a stored procedure. Until the load finishes, TotalSum, DaysOFAccount and the GUID can still
 * hold their initial values.
 */
using AccountingUi.factor;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Extensions;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace AccountingUi.factor.Sell;
public class STRCustomerSale : IHasContext
{
    public static int Count = 0;
    private Guid _TafsilGuid;
    public double DaysOFAccount = 0;
    public decimal TotalSum = 0;
    public string ContextGuid { get; set; }
    EntityCache.Business.Accounting.TafsilBusiness _strTafsil;

    public STRCustomerSale(string contextGuid, Guid tafsilGuid)
    {
        ContextGuid = contextGuid;
        // The returned task is discarded, so the constructor returns before loading finishes, and
        // failures inside it are only logged.
        _ = SetTafsilGuidAsync(tafsilGuid);
    }

    public Guid GetTafsilGuid()
    {
        return _TafsilGuid;
    }

    public async Task SetTafsilGuidAsync(Guid value)
    {
        try
        {
            _strTafsil = null;
            // CalcuteAsync already stores the GUID before summing; this line keeps it, or resets
            // it to Guid.Empty when the customer is missing or loading throws.
            if (await CalcuteAsync(value))
            {
                _TafsilGuid = value;
            }
            else
            {
                _TafsilGuid = Guid.Empty;
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public decimal DayAvg()
    {
        using JaegerMonitor monitor = new();
        try
        {
            // Decimal division by zero throws, so a customer created today (DaysOFAccount rounds
            // to 0) yields 0 through the catch; for example, 3000 over 30 days gives 100.
            return TotalSum / (decimal)DaysOFAccount;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            return 0;
        }
    }

    async Task<bool> CalcuteAsync(Guid tafsilGuid)
    {
        JaegerMonitor mo = new();
        try
        {
            var cus = await EntityCache.Business.CusBusiness.GetAsync(ContextGuid, EnSystem.Accounting, tafsilGuid);
            if (cus is null)
            {
                return false;
            }

            // Rounded to the nearest whole day, so 29.6 days becomes 30.
            DaysOFAccount = Math.Round(DateTime.Now.Subtract(cus.Date).TotalDays);
            // Set before the sum because TotalSumOfSalesAsync reads it through GetTafsilGuid.
            _TafsilGuid = tafsilGuid;
            TotalSum = await TotalSumOfSalesAsync(DaysOFAccount);
            return true;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            return false;
        }
        finally
        {
            mo?.Dispose();
        }
    }

    public async Task<decimal> TotalSumOfSalesAsync(double day)
    {
        using JaegerMonitor monitor = new();
        try
        {
            // The start date is today's midnight minus day days, so 30 covers sales from thirty
            // days before today onward.
            return await OrderBusiness.TotalSumOfSalesAsync(ContextGuid, GetTafsilGuid(), DateTime.Now.Date.AddDays(-day), Document.Sale);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            return default;
        }
    }

    public async Task<EntityCache.Business.Accounting.TafsilBusiness> GetTafsilAsync(string tranName = "")
    {
        try
        {
            // The first non-null result is cached until another GUID is set. A null result is
            // fetched again on the next call.
            _strTafsil ??= await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, GetTafsilGuid(), tranName);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
        return _strTafsil;
    }

    public Guid LastSale()
    {
        using JaegerMonitor monitor = new();
        try
        {
            using SqlConnection sqlCon = new(ContextGuid.GetSqlConnectionString());
            using SqlCommand sqlcom = new("[AccSP_LastOrderForCustomerByType]", sqlCon);
            sqlcom.CommandType = System.Data.CommandType.StoredProcedure;
            // Uses the stored GUID, which is Guid.Empty until a load succeeds.
            _ = sqlcom.Parameters.Add("@TafsilGuid", System.Data.SqlDbType.UniqueIdentifier).Value = _TafsilGuid;
            _ = sqlcom.Parameters.Add("@OrderType", System.Data.SqlDbType.SmallInt).Value = Document.Sale;

            sqlCon.Open();
            var res = sqlcom.ExecuteScalar();
            // ExecuteScalar returns null when there are no rows and DBNull.Value for a NULL
            // column; both mean no sale was found.
            if (res is null || res == DBNull.Value)
            {
                sqlCon.Close();
                return Guid.Empty;
            }

            var guid = (Guid)res;
            sqlCon.Close();
            return guid;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            return Guid.Empty;
        }
    }
}
