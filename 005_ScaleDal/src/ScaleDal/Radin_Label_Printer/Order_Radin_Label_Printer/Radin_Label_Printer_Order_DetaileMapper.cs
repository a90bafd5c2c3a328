/*
 * Converts one stored invoice line into a FactorItemModel and decides from the price arithmetic
 * whether the stored amount is a count or must be divided by 1000. MapAsync copies the price
 * fields as text, then recomputes the row sum both ways and keeps the first reading that lands
 * within 10 of the stored total. If neither reading fits, it throws. MapListAsync hands
 * collections to the shared MapperUtilities helper with this instance.
 */
using PacketParser;
using PacketParser.Mapping;
using PacketParser.Scale.Entities;
using ScaleDal.Radin_Label_Printer.Order_Radin_Label_Printer;
using ScaleDal.Radin_Label_Printer.Radin_Label_Printer_Plu;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleDal.Radin_Label_Printer.Order_Radin_Label_Printer
{
    public class Radin_Label_Printer_Order_DetaileMapper : IItemAsyncMapper<Radin_Label_Printer_OrderDetail, FactorItemModel>
    {
        /// <summary>
        /// Single shared instance; the class keeps no per-call state, so one instance serves every
        /// call.
        /// </summary>
        public static Radin_Label_Printer_Order_DetaileMapper Instance { get; private set; } = new Radin_Label_Printer_Order_DetaileMapper();
        public Task<FactorItemModel> MapAsync(string contextGuid, Radin_Label_Printer_OrderDetail source, FactorItemModel destination = null, string tranName = "", CancellationToken token = default)
        {
            #region MapAsync
            try
            {
                // A null source yields a completed task carrying null rather than an exception.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new FactorItemModel();
                }

                // The stored integer prices are kept verbatim as strings alongside the derived
                // WeightOrCount.
                destination.UnitPriceOnScale = source.UnitPrice.ToString();
                destination.RowSumOnScale = source.TotalPrice.ToString();
                destination.MemoryNumber = source.MemoryNumber;

                decimal am = Utilities.ParseToDecimal(source.Amount.ToString(), 0, 5);
                decimal up = Utilities.ParseToDecimal(source.UnitPrice.ToString());
                decimal tp = Utilities.ParseToDecimal(source.TotalPrice.ToString());
                decimal dis = Utilities.ParseToDecimal(source.Discount.ToString());

                // Example: am 3, up 5000, dis 0, tp 15000 gives calculateRowSum 15000 and a
                // difference of 0, so 3 is taken as a count. With am 1500, up 20000, tp 30000, the
                // first sum is 30000000, while the divided sum is 1.5 × 20000 = 30000, so
                // WeightOrCount becomes 1.5.
                decimal calculateRowSum = (Math.Round((am * up), 0)) - dis;
                decimal calculateRowSumByDev1000 = Math.Round((am / 1000 * up), 0) - dis;
                // Passes when the computed sum is no more than 10 above the stored total; the
                // count reading is tried first, so it wins whenever both would pass.
                if (calculateRowSum - tp <= 10)
                {
                    destination.WeightOrCount = source.Amount.ToString();
                }
                else if (calculateRowSumByDev1000 - tp <= 10)
                {
                    destination.WeightOrCount = (Utilities.ParseToDecimal(source.Amount.ToString(), 0, 5) / 1000).ToString();
                }
                else
                {
                    // The message holds both computed sums, the stored total and the source
                    // serialized as JSON; the catch below logs it and rethrows, so one unmatched
                    // line fails the mapping call.
                    throw new InvalidOperationException($"عدم توانایی در تشخیص نوع کالا(وزنی یا تعدادی) \r\n" +
                        $"calculateRowSum={calculateRowSum}\r\n" +
                        $"calculateRowSumByDev1000={calculateRowSumByDev1000}\r\n" +
                        $"source.TotalPrice:{source.TotalPrice}\r\n" +
                        $"data=>\r\n{Json.ToStringJson(source)}");

                }

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            #endregion
        }
        public Task<List<FactorItemModel>> MapListAsync(string contextGuid, IEnumerable<Radin_Label_Printer_OrderDetail> source, List<FactorItemModel> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Delegates to the shared list helper, passing this instance as the item mapper
            // together with the optional destination list and tran name.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }


    }
}
