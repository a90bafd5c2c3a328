/*
 * Builds a list of report records that fail validation, for showing as errors. The static loader
 * fetches every record for a context, validates each one in turn against the given system, and
 * wraps each record with its validation result in a view object. Only the records whose result has
 * an error are kept. Cancellation and exceptions come back inside the returned result object
 * rather than being thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Threading;
using PacketParser.BusinessLayer;
using EntityCache.Business.Report;
using PacketParser.Entities;

namespace AccountingUi.Moghayerat.SanadError
{
    /// <summary>
    /// Read-only pairing of a record with its validation outcome; the display properties all read
    /// through these two objects.
    /// </summary>
    public class SanadStatusReportErrorView
    {
        public EntityCache.Business.Report.SanadStatusReportBusiness Item { get; private set; }
        public ReturnedSaveFuncInfo RetunedSavedValue { get; private set; }
        public Guid Guid => Item.Guid;
        public string AsTypeForDisplay => Item.AsTypeName;
        public bool HasError => RetunedSavedValue.HasError;
        public string Name => Item.Name;
        public string ErrorMessage => RetunedSavedValue.GetErrorMessage();

        public SanadStatusReportErrorView(EntityCache.Business.Report.SanadStatusReportBusiness item, ReturnedSaveFuncInfo retunedSavedValue)
        {
            try
            {
                Item = item;
                RetunedSavedValue = retunedSavedValue;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public async static Task<ReturnedSaveFuncInfoWithValue<List<SanadStatusReportErrorView>>> GetAllErrorViewAsync(string contextGuid, EnSystem system, CancellationToken token)
        {
            using (var monitor = new JaegerMonitor(nameof(GetAllErrorViewAsync)))
            {
                var res = new ReturnedSaveFuncInfoWithValue<List<SanadStatusReportErrorView>>();
                var lst = new List<SanadStatusReportErrorView>();

                try
                {
                    // A null or empty result skips the loop, so the value becomes an empty list.
                    var items = await SanadStatusReportBusiness.GetAllAsync(contextGuid, null, null, true, token);
                    if (items != null && items.Any())
                    {
                        foreach (var item in items)
                        {
                            if (token.IsCancellationRequested)
                            {
                                // Returns before the value is assigned, so views collected so far
                                // are dropped.
                                return res.AddErrorTokenIsCancelled("token is Cancelled!","CancellationToken", nameof(GetAllErrorViewAsync));
                            }

                            var itm = item;
                            // Validations are awaited one after another, in the order the records
                            // came back.
                            var itemErr = new SanadStatusReportErrorView(itm, await item.CheckValidationAsync(system, token));
                            if (itemErr.HasError)
                            {
                                lst.Add(itemErr);
                            }
                        }
                    }

                    res.value = lst;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    // The exception is recorded in the result, and the value is left unassigned.
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }

    }
}
