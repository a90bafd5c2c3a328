/*
 * Carries a Kol account's name and code with Debit and Credit amounts, a SanadNo and a date
 * string.
 */
namespace JallaLio.ModelClass
{
    public class SanadDetRoznameKolModel
    {
        public string KolName { get; set; }
        public long CodeKol { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public int SanadNo { get; set; }
        public string Datesh { get; set; }
    }
}
