/*
 * Holds a single per-user flag, AddToAnbarGardaniList, which defaults to false.
 */
namespace PacketParser.Settings.Accounting.UserSettings
{
    public class UserHesabyarSettings
    {
        public bool AddToAnbarGardaniList { get; set; }
    }
}
