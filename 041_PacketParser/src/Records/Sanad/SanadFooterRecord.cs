/*
 * Holds the names and decimal accounts of one footer line, paired by level: KolName with
 * KolAccount, MoeinName with MoeinAccount, and Tafsil1Name to Tafsil4Name with their matching
 * accounts, all as plain settable properties.
 */
namespace PacketParser.Records.Sanad;

public class SanadFooterRecord
{
    public string KolName { get; set; }
    public string MoeinName { get; set; }
    public string Tafsil1Name { get; set; }
    public string Tafsil2Name { get; set; }
    public string Tafsil3Name { get; set; }
    public string Tafsil4Name { get; set; }
    public decimal KolAccount { get; set; }
    public decimal MoeinAccount { get; set; }
    public decimal Tafsil1Account { get; set; }
    public decimal Tafsil2Account { get; set; }
    public decimal Tafsil3Account { get; set; }
    public decimal Tafsil4Account { get; set; }
}
