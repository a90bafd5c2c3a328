/*
 * Font sizes One to Seven map to 0 to 6, one below their names, and NA is 7.
 */
namespace AccountingUi.SiteManagement
{
    public enum FontSize
    {
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3,
        Five = 4,
        Six = 5,
        Seven = 6,
        NA = 7
    }
}
