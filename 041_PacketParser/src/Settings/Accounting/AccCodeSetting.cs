/*
 * Groups the coding settings for each accounting area into one object: sales, purchases, both
 * return kinds, both check kinds, bank activity, Tolid, Zayeat, Amani in and out, and Permanent.
 * Each property is created by its initializer, so a new instance has no null section. The public
 * setters can still replace a section or set it to null.
 */
using PacketParser.Settings.Accounting.AccCoding;

namespace PacketParser.Settings.Accounting
{
    public class AccCodeSetting
    {
        public SellCodingSettings SellCoding { set; get; }= new SellCodingSettings();
        public BuyCodingSettings BuyCoding { set; get; } = new BuyCodingSettings();


        public BackSellCodingSettings BackSellCoding { set; get; } = new BackSellCodingSettings();
        public BackBuyCodingSettings BackBuyCoding { set; get; } = new BackBuyCodingSettings();

        public CheckMCodingSettings CheckMCoding { set; get; } = new CheckMCodingSettings();
        public CheckSHCodingSettings CheckSHCoding { set; get; } = new CheckSHCodingSettings();

        public BankActivityCodingSetting BankActivityCoding { set; get; } = new BankActivityCodingSetting();

        public TolidCodingSetting TolidCoding { set; get; } = new TolidCodingSetting();
        public ZayeatCodingSettings ZayeatCoding { set; get; } = new ZayeatCodingSettings();
        public AmaniKhorojCodingSettings AmaniKhorojCoding { set; get; } = new AmaniKhorojCodingSettings();
        public AmaniVorodCodingSettings AmaniVorodCoding { set; get; } = new AmaniVorodCodingSettings();
        public PermanentCodingSettings Permanent { set; get; } = new PermanentCodingSettings();

    }
}
