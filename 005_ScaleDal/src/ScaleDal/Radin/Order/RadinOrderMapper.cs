/*
 * Converts a RadinOrder header and its lines into a FactorModel. MapAsync copies the header
 * totals, receipt number and time as strings, then maps DetailList through
 * RadinOrderDetaileMapper. MapListAsync applies this to a sequence through MapperUtilities. The
 * ScaleNo, DateM and Number written here are what RadinOrder.MarkAsReadAsync later sends back to
 * the database.
 */
using PacketParser.Mapping;
using PacketParser.Scale.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleDal.Radin.Order
{
    public class RadinOrderMapper : IItemAsyncMapper<RadinOrder, FactorModel>
    {
        public static RadinOrderMapper Instance { get; private set; } = new RadinOrderMapper();

        public async Task<FactorModel?> MapAsync(string contextGuid, RadinOrder source, FactorModel? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new FactorModel();
                }

                destination.DiscountOnScale = source.Discount_supercharge.ToString();
                destination.SumTotalOnScale = source.Total_amounts.ToString();
                // Taken from the header's byte Tax field, not from Total_tax.
                destination.TaxOnScale = source.Tax.ToString();
                destination.Number = source.Receipt_no.ToString();
                destination.Date = Calendar.MiladiToShamsi(source.Receipt_time);
                // Parts aren't zero-padded, so a receipt at 09:05:03 gives "9:5:3".
                destination.Time = $"{source.Receipt_time.Hour}:{source.Receipt_time.Minute}:{source.Receipt_time.Second}";
                // A null User_name leaves Cashier null, and the read of sales goes on.
                destination.Cashier = source.User_name?.ToString();
                destination.ProductCount = source.Total_items.ToString();
                // ScaleName and ScaleNo both come from Workstation_number, one as text and one as
                // the byte.
                destination.ScaleName = source.Workstation_number.ToString();
                destination.ScaleNo = source.Workstation_number;
                destination.DateM = source.Receipt_time;
                // DetailList goes to the detail mapper as it is, null or not; any failure there is
                // logged and rethrown here.
                destination.Items = await RadinOrderDetaileMapper.Instance.MapListAsync(contextGuid, source.DetailList);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return destination;
        }

        public Task<List<FactorModel>> MapListAsync(string contextGuid, IEnumerable<RadinOrder> source, List<FactorModel>? destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
