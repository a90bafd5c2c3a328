/*
 * Builds a Radin_Label_Printer_Plu from a PluWritableMemory by copying name, price and barcode,
 * parsing the product code into an integer id, and picking weight or quantity units from the
 * entity type. Memory and Tax are not set here; SendAsync assigns Memory afterwards. MapListAsync
 * passes collections to the shared MapperUtilities helper with this instance.
 */
using PacketParser.Mapping;
using PacketParser.Scale.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleDal.Radin_Label_Printer.Radin_Label_Printer_Plu
{
    public class Radin_Label_Printer_Plu_Mapper : IItemAsyncMapper<PluWritableMemory, Radin_Label_Printer_Plu>
    {
        public static Radin_Label_Printer_Plu_Mapper Instance { get; private set; } = new Radin_Label_Printer_Plu_Mapper();

        public Task<Radin_Label_Printer_Plu> MapAsync(string contextGuid, PluWritableMemory source, Radin_Label_Printer_Plu destination = null, string tranName = "", CancellationToken token = default)
        {
            #region MapAsync
            try
            {
                // A null source gives a task carrying null, which SaveAsync treats as nothing to
                // send.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new Radin_Label_Printer_Plu();
                }

                destination.Name = source.Name;
                destination.Price = source.Price;
                // int.Parse throws for a null, empty, non-numeric or out-of-range code; the catch
                // logs and rethrows, and SaveAsync then records the error in its result.
                destination.ProductId = int.Parse(source.ProductCode);
                destination.Barcode = source.Barcode;

                // Only the weight-sale entity type maps to Weight; every other type becomes
                // Quantity.
                if (source.Type == PluWritableMemory.EntityType.کالای_با_فروش_وزنی)
                {
                    destination.Unit = Radin_Label_Printer_UnitPlu.Weight;
                }
                else
                {
                    destination.Unit = Radin_Label_Printer_UnitPlu.Quantity;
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
        public Task<List<Radin_Label_Printer_Plu>> MapListAsync(string contextGuid, IEnumerable<PluWritableMemory> source, List<Radin_Label_Printer_Plu> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
