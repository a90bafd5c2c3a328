namespace PacketParser.Scale.Entities
{
    /// <summary>
    /// Product content for writing to a PLU memory slot.
    /// </summary>
    public class PluWritableMemory
    {
        public string Name { get; set; }

        public int Price { get; set; }

        public string ProductCode { get; set; }

        public string Barcode { get; set; }

        public enum EntityType
        {
            Vazni,
            Tedadi,
            Shomareshi,
            // The weighed product under the names the scale data layers (005 ScaleDal) use.
            WeightingProduct = Vazni,
            WeightInKilograms = Vazni,
            کالای_با_فروش_وزنی = Vazni,
            // and under ScaleService's names: weighed, or sold by quantity.
            WEIGHTENED = Vazni,
            BY_QUANTITY = Tedadi
        }

        public EntityType Type { get; set; }
    }
}
