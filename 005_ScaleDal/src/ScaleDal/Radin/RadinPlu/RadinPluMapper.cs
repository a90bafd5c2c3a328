/*
 * Turns the PluWritableMemory a caller wants written to a scale into a RadinPlu ready for
 * sp_Plu_Insert. Only Name, Price, ProductId, Barcode and Unit are set. Memory is left for the
 * caller, and Tax stays at its default.
 */
using PacketParser.Mapping;
using PacketParser.Scale.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleDal.Radin.RadinPlu
{
    public class RadinPluMapper : IItemAsyncMapper<PluWritableMemory, RadinPlu>
    {
        public static RadinPluMapper Instance { get; private set; } = new RadinPluMapper();

        public Task<RadinPlu> MapAsync(string contextGuid, PluWritableMemory source, RadinPlu? destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new RadinPlu();
                }

                destination.Name = source.Name;
                destination.Price = source.Price;
                // ProductCode must be a decimal integer string: "0123" becomes 123. "A12" or a
                // null code throws, and the exception is logged and rethrown to
                // RadinPlu.SaveAsync.
                destination.ProductId = int.Parse(source.ProductCode);
                destination.Barcode = source.Barcode;

                // Only WeightInKilograms maps to Weight; every other type becomes Quantity, which
                // SendPluAsync sends as "A".
                if (source.Type == PluWritableMemory.EntityType.WeightInKilograms)
                {
                    destination.Unit = RadinUnitPlu.Weight;
                }
                else
                {
                    destination.Unit = RadinUnitPlu.Quantity;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<RadinPlu>> MapListAsync(string contextGuid, IEnumerable<PluWritableMemory> source, List<RadinPlu>? destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
