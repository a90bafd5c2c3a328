/*
 * Plain property bag for a scale product with no behaviour. M_MemNO, M_Page and MemoryText have
 * private setters, so outside code can read them but not assign them.
 */
namespace ScaleDal_CSharp.Classes
{
    public class ScaleProduct
    {
        public string Name { get; set; }
        public short M_Code { get; set; }
        public short M_MemNO { get; private set; }
        public short M_Page { get; private set; }
        public string MemoryText { get; private set; }
        public decimal Price { get; set; }
        public bool Vazni { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal TotalWeight { get; set; }
        public string Calmenia_Code { get; set; }
        public string Calmenia_BarCode { get; set; }
    }
}
