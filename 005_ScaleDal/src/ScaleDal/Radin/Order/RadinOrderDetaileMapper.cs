/*
 * Converts one Radin receipt line into a FactorItemModel. Sequences of lines go through
 * MapperUtilities, with this instance as the per-item mapper. RadinOrderMapper uses the shared
 * Instance to map each receipt's lines.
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
    public class RadinOrderDetaileMapper : IItemAsyncMapper<RadinOrderDetail, FactorItemModel>
    {
        public static RadinOrderDetaileMapper Instance { get; private set; } = new RadinOrderDetaileMapper();

        /// <summary>
        /// Returns a null result for a null source. Otherwise it fills the given destination, or a
        /// new one, and writes only four fields, all as strings.
        /// </summary>
        public Task<FactorItemModel?> MapAsync(string contextGuid, RadinOrderDetail source, FactorItemModel? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new FactorItemModel();
                }
                // Weight_quantity is in thousandths: 1250 becomes 1.25 and 500 becomes 0.5.
                // Decimal division keeps the fraction that integer division would drop, and
                // ToString uses the current culture's decimal separator.
                destination.WeightOrCount = ((decimal)source.Weight_quantity / 1000).ToString();
                destination.UnitPriceOnScale = source.Price.ToString();
                destination.RowSumOnScale = source.Total_price.ToString();
                // A null Product_id leaves ProductCode null and mapping of the
                // whole receipt continues.
                destination.ProductCode = source.Product_id?.ToString();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<FactorItemModel>> MapListAsync(string contextGuid, IEnumerable<RadinOrderDetail> source, List<FactorItemModel>? destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
