/*
 * Holds the numeric codes that ClsTaxPersonInfo writes for nationality, country, job category and
 * employment type. Each enum is backed by short, so casting a member gives its code.
 */
namespace TimeAttendanceDAL.Tax_and_insurace
{
    public class TaxEnums
    {
        public enum EnMelliatType : short
        {
            Irani = 1,
            Khareji = 2
        }
        /// <summary>
        /// Only three countries are defined. LoadPersonInfo sets both country fields to Iran, which
        /// is written as 103.
        /// </summary>
        public enum EnCountry : short
        {
            Otrish = 1,
            Afghanestan = 14,
            Iran = 103
        }

        public enum EnRaste : short
        {
            AmuzeshiFarhangi = 1,
            EdiriMali = 2,
            HeiatElmi = 3,
            OmoorEjtemaei = 4,
            AnbarDari = 5,
            BazarYabi = 6,
            BehdashtDarman = 7,
            Tahghighat = 8
        }

        public enum EnEstekhdamType : short
        {
            Gharardadi = 1,
            Sherkati = 2,
            Rasmi = 3,
            Peymani = 4,
            Mamur = 5,
            Karmozdi = 6,
            KharidKhedmat = 7,
            Saati = 8,
            RoozMozd = 9,
            RasmiAzmayeshi = 10,
            RasmiFasli = 11,
            Sayer = 12

        }
    }
}
