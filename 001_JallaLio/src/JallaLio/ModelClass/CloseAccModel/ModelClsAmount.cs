/*
 * Holds amounts for one account, identified by the long codes Kol, Moein and Taf, plus an int Hs,
 * with no behavior of its own.
 */
namespace JallaLio.ModelClass.CloseAccModel
{
    public class ModelClsAmount
    {
        public long Kol { get; set; }
        public long Moein { get; set; }
        public long Taf { get; set; }
        public long Bed { get; set; }
        public long Bedbs { get; set; }
        public long Besbd { get; set; }
        public long Bes { get; set; }
        public int Hs { get; set; }
        
    }
        
}
