/*
 * Holds sales figures for one customer account in the Sell system, keyed by a tafsil guid. The
 * constructor starts SetTafsilGuidAsync without awaiting it, so TafsilGuid, DaysOFAccount and
 * TotalSum are filled in later. Code that reads them right after construction may see defaults.
 * CalcuteAsync loads the customer, counts the whole days since its Date, then sums factor orders
 * over that span; DayAvg divides that sum by the days. GetTafsilAsync caches a tafsil lookup, and
 * LastSale runs a stored procedure directly.
 */
using System;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.factor.Sell
{
    public class STRCustomerSale : IHasContext
    {
        public static int Count;

        private Guid _TafsilGuid;

        public STRCustomerSale(string contextGuid, Guid tafsilGuid)
        {
            ContextGuid = contextGuid;
            // This call is not awaited, so the work finishes after the constructor returns. Its
            // errors are only logged.
            SetTafsilGuidAsync(tafsilGuid);
        }

        public string ContextGuid { get; set; }
        public Guid TafsilGuid => _TafsilGuid;

        public Guid GetTafsilGuid()
        {
            return _TafsilGuid;
        }

        public async Task SetTafsilGuidAsync(Guid value, CancellationToken token = default)
        {
            try
            {
                // The cache is cleared first so that GetTafsilAsync fetches again for the new
                // guid.
                _strTafsil = null;
                // CalcuteAsync sets _TafsilGuid itself before it sums sales. If it fails, the guid
                // is reset to Empty here.
                if (await CalcuteAsync(value, token))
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
                Log.Error(ex, "");
            }
        }

        public double DaysOFAccount;

        public decimal TotalSum;

        public decimal DayAvg()
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // A DaysOFAccount of 0 throws on division and returns 0. This happens for a
                // customer whose Date is less than about half a day ago. For example, a TotalSum
                // of 3000 over 30 days gives 100.
                return TotalSum / (decimal)DaysOFAccount;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return 0;
            }
        }

        private async Task<bool> CalcuteAsync(Guid tafsilGuid, CancellationToken token = default)
        {
            using var _ = new JaegerMonitor();
            try
            {
                var cus = await CusBusiness.GetAsync(ContextGuid, EnSystem.Sell, tafsilGuid, token);
                if (cus == null)
                {
                    return false;
                }

                // Math.Round uses banker's rounding by default, so 10.5 days becomes 10 and 11.5
                // days becomes 12.
                DaysOFAccount = Math.Round(DateTime.Now.Subtract(cus.Date).TotalDays);
                // This must be set before the next line, because TotalSumOfSalesAsync reads the
                // guid through GetTafsilGuid.
                _TafsilGuid = tafsilGuid;
                TotalSum = await TotalSumOfSalesAsync(DaysOFAccount, token);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }


        public async Task<decimal> TotalSumOfSalesAsync(double day, CancellationToken token = default)
        {
            using var _ = new JaegerMonitor();
            try
            {
                // The start is today's midnight minus day days. For day 30, that is midnight 30
                // days ago, whatever the current time. A failure returns 0, which looks the same
                // as having no sales.
                return await OrderBusiness.TotalSumOfSalesAsync(ContextGuid, GetTafsilGuid(), DateTime.Now.Date.AddDays(-day), Document.Factor, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return 0;
            }
        }

        private TafsilBusiness _strTafsil;

        public async Task<TafsilBusiness?> GetTafsilAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                // Because of ??=, a null or failed fetch is tried again on the next call. A
                // non-null result stays cached until SetTafsilGuidAsync clears it.
                _strTafsil ??= await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Sell, TafsilGuid, tranName, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }

            // This is null if the fetch has failed every time so far.
            return _strTafsil;
        }

        public Guid LastSale()
        {
            using var _ = new JaegerMonitor();
            try
            {
                using var conGuid = new SqlConnection(ContextGuid.GetSqlConnectionString());
                using var cmdGuid = new SqlCommand("[AccSP_LastOrderForCustomerByType]", conGuid)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };
                cmdGuid.Parameters.Add("@TafsilGuid", System.Data.SqlDbType.UniqueIdentifier).Value = _TafsilGuid;
                // Document.Factor is passed as a SmallInt. It is the same order type that
                // TotalSumOfSalesAsync filters on.
                cmdGuid.Parameters.Add("@OrderType", System.Data.SqlDbType.SmallInt).Value = Document.Factor;
                conGuid.Open();
                var obj = cmdGuid.ExecuteScalar();
                // No row, a DBNull value and an exception all give Guid.Empty, so callers cannot
                // tell them apart.
                if (obj is not { } || obj == DBNull.Value)
                {
                    conGuid.Close();
                    return Guid.Empty;
                }

                var orderGuid = (Guid)obj;
                conGuid.Close();
                return orderGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return Guid.Empty;
            }
        }
    }

}
