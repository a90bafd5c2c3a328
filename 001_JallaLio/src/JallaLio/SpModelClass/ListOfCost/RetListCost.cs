/*
 * Holds one cost listing row: a date string, Kol and Moein codes, three Taf codes each with a
 * name, and Bed and Bes amounts. It also has Nvc, NameSanad, a BandNo and a RowGuid kept as a
 * string.
 */
namespace JallaLio.SpModelClass.ListOfCost
{
    public class RetListCost
    {
        public string DateSh { get; set; }
        public long Kol { get; set; }
        public long Moein { get; set; }
        public long Taf1 { get; set; }
        public long Taf2 { get; set; }
        public long Taf3 { get; set; }
        public string Taf1Name { get; set; }
        public string Taf2Name { get; set; }
        public string Taf3Name { get; set; }
        public decimal Bed { get; set; }
        public decimal Bes { get; set; }
        public string Nvc { get; set; }
        public string NameSanad { get; set; }
        public int BandNo { get; set; }
        public string RowGuid { get; set; }
    }
}
