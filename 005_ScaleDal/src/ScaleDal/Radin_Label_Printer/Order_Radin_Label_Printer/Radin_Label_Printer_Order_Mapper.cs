/*
 * Converts a Radin label-printer invoice into the same FactorModel shape that RadinOrderMapper
 * produces for scale receipts. The invoice lines are mapped through
 * Radin_Label_Printer_Order_DetaileMapper. MapListAsync maps a sequence through MapperUtilities,
 * with this instance as the per-item mapper. A failure is logged through Serilog and rethrown.
 */
using PacketParser.Mapping;
using PacketParser.Scale.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleDal.Radin_Label_Printer.Order_Radin_Label_Printer
{
    public class Radin_Label_Printer_Order_Mapper : IItemAsyncMapper<Radin_Label_Printer_Order, FactorModel>
    {
        public static Radin_Label_Printer_Order_Mapper Instance { private set; get; }
        = new Radin_Label_Printer_Order_Mapper();
        /// <summary>
        /// Returns null for a null source; otherwise fills the given destination or a new one.
        /// </summary>
        public async Task<FactorModel> MapAsync(string contextGuid, Radin_Label_Printer_Order source, FactorModel? destination = default, string tranName = "", CancellationToken token = default)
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

                destination.DiscountOnScale = source.InvoiceDiscountAmount.ToString();
                destination.SumTotalOnScale = source.TotalPrice.ToString();
                destination.TaxOnScale = source.TotalTax.ToString();
                destination.Number = source.InvoiceNo.ToString();
                destination.Date = Calendar.MiladiToShamsi(source.InvoiceDateTime);
                // Parts aren't zero-padded, so 14:07:00 gives "14:7:0".
                destination.Time = $"{source.InvoiceDateTime.Hour}:{source.InvoiceDateTime.Minute}:{source.InvoiceDateTime.Second}";
                destination.Cashier = source.UserName?.ToString();
                // The invoice's Id becomes MemoryNumber, a field RadinOrderMapper leaves unset.
                destination.MemoryNumber = source.Id.ToString();
                // ProductCount is the number of detail rows, counted by enumerating DetailList. A
                // null DetailList makes Count throw ArgumentNullException, which is logged and
                // rethrown.
                destination.ProductCount = source.DetailList.Count().ToString();
                // An explicit byte cast fills ScaleNo; this mapper doesn't set ScaleName.
                destination.ScaleNo = (byte)source.WorkstationNo;
                destination.DateM = source.InvoiceDateTime;
                destination.Items = await Radin_Label_Printer_Order_DetaileMapper.Instance.MapListAsync(contextGuid, source.DetailList);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return destination;
        }

        public Task<List<FactorModel>> MapListAsync(string contextGuid, IEnumerable<Radin_Label_Printer_Order> source, List<FactorModel>? destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
